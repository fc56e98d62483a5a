using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.Common
{
    /// <summary>
    /// Text helpers, chiefly placeholder replacement.
    /// Variable placeholders: {{Namespace::Name}} or {{Namespace::Name,format}} (e.g.
    /// {{User::FileName}}, {{System::StartTime,yyyyMMdd}}); the value is read through the caller's
    /// variable reader and a format applies to dates and numbers.
    /// Direct placeholders: &lt;&lt;value,FUN_NAME&gt;&gt; apply a function to the value (e.g.
    /// &lt;&lt;user:pass,FUN_BASE64ENC&gt;&gt;); &lt;&lt;value&gt;&gt; or &lt;&lt;value,&gt;&gt; give the value itself.
    /// </summary>
    public static partial class StringHelper
    {
        /// <summary>ISO date/time with milliseconds, as relaxed extended JSON writes UTC dates.</summary>
        public const string DateTimeFormatWithMilliSecPrecision = "yyyy-MM-ddTHH:mm:ss.fffZ";
        /// <summary>
        /// Response text that marks a page past the last one when paging by URL.
        /// </summary>
        public const string DEFAULT_ERROR_PHRASES = "not found";

        /// <summary>
        /// Evaluates a simple condition over named values: "Name=Value", "Name!=Value", or "Name"
        /// (true when the value is set and is not "false"); several joined by "&&" must all hold.
        /// Names and values compare ignoring case. A name not among values gives defValIf404.
        /// debugMode writes each test to the trace.
        /// </summary>
        public static bool SimpleConditionEval(string condition, List<ListItem> values, bool defValIf404 = true, bool debugMode = false)
        {
            foreach (string part in condition.Split(new[] { "&&" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string expr = part.Trim();
                string name = expr, expected = null;
                bool negate = false;
                int i = expr.IndexOf("!=", StringComparison.Ordinal);
                if (i > 0) { negate = true; name = expr.Substring(0, i); expected = expr.Substring(i + 2); }
                else if ((i = expr.IndexOf('=')) > 0) { name = expr.Substring(0, i); expected = expr.Substring(i + 1); }
                name = name.Trim();
                ListItem item = values.Find(v => string.Equals(v.Text, name, StringComparison.OrdinalIgnoreCase));
                bool ok;
                if (item == null)
                    ok = defValIf404;
                else
                {
                    string actual = Convert.ToString(item.Value, CultureInfo.InvariantCulture) ?? "";
                    ok = expected == null
                        ? actual.Length > 0 && !actual.Equals("false", StringComparison.OrdinalIgnoreCase)
                        : string.Equals(actual, expected.Trim().Trim('\'', '"'), StringComparison.OrdinalIgnoreCase) != negate;
                }
                if (debugMode) System.Diagnostics.Trace.WriteLine("Condition " + expr + " => " + ok);
                if (!ok) return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces each span from startText to the next endText: with parameterizedText when it is
        /// given (e.g. "?", so a query naming parent columns can be described without values),
        /// else with the value readVariable gives for the name inside. replaceDirect then applies
        /// the direct placeholders.
        /// </summary>
        public static string ReplacePlaceHolders(Func<string, object> readVariable, Action<string> fireInformation, string parseVar,
            DateTimeConversionArg dateTimeArg, string startText, string endText, string parameterizedText, bool replaceDirect)
        {
            if (string.IsNullOrEmpty(parseVar) || string.IsNullOrEmpty(startText) || string.IsNullOrEmpty(endText)) return parseVar;
            var sb = new StringBuilder();
            int pos = 0;
            while (true)
            {
                int s = parseVar.IndexOf(startText, pos, StringComparison.Ordinal);
                int e = s < 0 ? -1 : parseVar.IndexOf(endText, s + startText.Length, StringComparison.Ordinal);
                if (s < 0 || e < 0) break;
                sb.Append(parseVar, pos, s - pos);
                string name = parseVar.Substring(s + startText.Length, e - s - startText.Length);
                sb.Append(parameterizedText ?? Convert.ToString(readVariable == null ? null : readVariable(name), CultureInfo.InvariantCulture));
                pos = e + endText.Length;
            }
            sb.Append(parseVar, pos, parseVar.Length - pos);
            string result = sb.ToString();
            return replaceDirect ? ReplacePlaceHoldersDirectOnly(result, dateTimeArg) : result;
        }

        private const string PLACEHOLDER_START = "{{";
        private const string PLACEHOLDER_END = "}}";
        private const string DIRECT_START = "<<";
        private const string FUNCTION_PREFIX = "FUN_";

        /// <summary>
        /// Qualified variable name, with an optional format after the first comma.
        /// </summary>
        private static readonly Regex VariableBody = new Regex(@"^\s*(?<name>\$?\w+::[^,\r\n]+?)\s*(,(?<format>.*))?$", RegexOptions.Singleline);

        private static readonly Regex DirectPlaceholder = new Regex("<<(?<body>.*?)>>", RegexOptions.Singleline);

        /// <summary>
        /// The ANSI code page new string columns get (see SsisCommonUtil.GetDefaultCodePage).
        /// </summary>
        public static int GetDefaultCodePage()
        {
            return SsisCommonUtil.GetDefaultCodePage();
        }

        /// <summary>
        /// The text after the last separator (with the separator when includeSeparator is set);
        /// the whole text when it has none.
        /// </summary>
        public static string GetLastPart(string text, char[] separators, bool includeSeparator)
        {
            if (string.IsNullOrEmpty(text)) return text;
            int i = text.LastIndexOfAny(separators);
            if (i < 0) return text;
            return includeSeparator ? text.Substring(i) : text.Substring(i + 1);
        }

        public static string GetLastPart(string text, char separator, bool includeSeparator)
        {
            return GetLastPart(text, new[] { separator }, includeSeparator);
        }

        /// <summary>
        /// The text before the first separator, e.g. "Field (Type)" gives "Field " ("Field" with
        /// trim); the whole text when it has none.
        /// </summary>
        public static string GetFirstPart(string text, char separator, bool trim)
        {
            if (string.IsNullOrEmpty(text)) return text;
            int i = text.IndexOf(separator);
            string part = i < 0 ? text : text.Substring(0, i);
            return trim ? part.Trim() : part;
        }

        /// <summary>
        /// The trimmed item at index of a list split by separator; null past its end.
        /// </summary>
        public static string GetItemFromCsv(string csv, int index, string separator)
        {
            if (csv == null) return null;
            string[] items = csv.Split(new[] { separator }, StringSplitOptions.None);
            return index < items.Length ? items[index].Trim() : null;
        }

        /// <summary>
        /// Short upper-case date formats (DD, MM, MON, YY, YYYY, HH, HH12, HH24, MI, SS, MS, US)
        /// as the archive path placeholders use them; null for any other format.
        /// </summary>
        public static string GetSpecialDateFormat(DateTime dt, string format)
        {
            string netFormat;
            switch (format)
            {
                case "DD": netFormat = "dd"; break;
                case "MM": netFormat = "MM"; break;
                case "MON": netFormat = "MMM"; break;
                case "YY": netFormat = "yy"; break;
                case "YYYY": netFormat = "yyyy"; break;
                case "HH":
                case "HH24": netFormat = "HH"; break;
                case "HH12": netFormat = "hh"; break;
                case "MI": netFormat = "mm"; break;
                case "SS": netFormat = "ss"; break;
                case "MS": netFormat = "fff"; break;
                case "US": netFormat = "ffffff"; break;
                default: return null;
            }
            return dt.ToString(netFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Upper-cases the first letter of each word and lower-cases the rest.
        /// </summary>
        public static string ProperCase(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
        }

        /// <summary>
        /// Replaces each key of escapeSeq found in text by its value.
        /// </summary>
        public static string ReplaceCustomEscapeSeq(string text, Dictionary<string, string> escapeSeq)
        {
            if (string.IsNullOrEmpty(text) || escapeSeq == null) return text;
            foreach (var kv in escapeSeq)
            {
                if (!string.IsNullOrEmpty(kv.Key))
                    text = text.Replace(kv.Key, kv.Value);
            }
            return text;
        }

        /// <summary>
        /// Replaces searchFor by replaceWith. A searchFor ending in --regex (or --regex-cs) is a
        /// case-sensitive regular expression, ending in --regex-ic a case-insensitive one, and
        /// replaceWith may then use $1 or ${name}; otherwise the text is matched as it is.
        /// </summary>
        public static string SearchReplaceText(string text, string searchFor, string replaceWith)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(searchFor)) return text;
            replaceWith = replaceWith ?? string.Empty;

            if (searchFor.EndsWith(FileHelper.REGEX_SUFFIX_IC, StringComparison.Ordinal))
                return Regex.Replace(text, searchFor.Substring(0, searchFor.Length - FileHelper.REGEX_SUFFIX_IC.Length), replaceWith, RegexOptions.IgnoreCase);
            if (searchFor.EndsWith(FileHelper.REGEX_SUFFIX_CS, StringComparison.Ordinal))
                return Regex.Replace(text, searchFor.Substring(0, searchFor.Length - FileHelper.REGEX_SUFFIX_CS.Length), replaceWith);
            if (searchFor.EndsWith(FileHelper.REGEX_SUFFIX, StringComparison.Ordinal))
                return Regex.Replace(text, searchFor.Substring(0, searchFor.Length - FileHelper.REGEX_SUFFIX.Length), replaceWith);

            return text.Replace(searchFor, replaceWith);
        }

        /// <summary>
        /// Appends text to sb (and a new line with appendNewLine). When the line (lineLength wide)
        /// does not fit in maxWidth, the text is wrapped at spaces into lines shorter than maxWidth,
        /// each after the first starting with indent; a longer word is cut only with breakLongWords.
        /// </summary>
        public static void ReflowWordAndAppend(string text, StringBuilder sb, int lineLength, int maxWidth, string indent, bool breakLongWords, bool appendNewLine)
        {
            text = text ?? string.Empty;
            indent = indent ?? string.Empty;
            int width = maxWidth - 1;

            if (maxWidth <= 0 || (lineLength < maxWidth && text.Length < maxWidth) || width <= indent.Length)
            {
                sb.Append(text);
                if (appendNewLine) sb.AppendLine();
                return;
            }

            var lines = new List<string>();
            string line = "";
            foreach (string word in text.Split(' '))
            {
                string prefix = lines.Count == 0 ? "" : indent;
                string w = word;
                while (breakLongWords && (prefix + w).Length > width)
                {
                    if (line.Length > 0) { lines.Add(line); line = ""; prefix = indent; }
                    int take = width - prefix.Length;
                    lines.Add(prefix + w.Substring(0, take));
                    w = w.Substring(take);
                    prefix = indent;
                }
                if (line.Length == 0)
                    line = prefix + w;
                else if (line.Length + 1 + w.Length <= width)
                    line += " " + w;
                else
                {
                    lines.Add(line);
                    line = indent + w;
                }
            }
            lines.Add(line);

            sb.Append(string.Join(Environment.NewLine, lines.ConvertAll(l => l.TrimEnd()).ToArray()));
            if (appendNewLine) sb.AppendLine();
        }

        /// <summary>
        /// Applies only the direct placeholders (no variables are read).
        /// </summary>
        public static string ReplacePlaceHolders(string parseVar)
        {
            return ReplacePlaceHolders(null, null, parseVar);
        }

        /// <summary>
        /// Replaces variable placeholders with the values readVariable returns for their names,
        /// then (with replaceDirect) the direct placeholders.
        /// Placeholders are recognised between {{ and }}, between the regular expressions
        /// startPattern and endPattern (matched as plain text when one is no valid regular
        /// expression, e.g. "[LIST_VARS:"), and between the literal texts startText and endText (each
        /// pair only when both parts are given). A name must be qualified (Namespace::Name).
        /// Values: a date or number with a format is formatted with it (dates also take the
        /// formats of ToStringInvariant); a date without one goes through dateTimeArg when given;
        /// anything else is written invariantly.
        /// canReplace, when given, picks the names that may be replaced. A name with no value
        /// (null) stays as it is with keepUnresolved, else it becomes empty. An error reading a
        /// value is thrown with throwOnError, else reported through fireInformation and the
        /// placeholder kept.
        /// </summary>
        public static string ReplacePlaceHolders(Func<string, object> readVariable, Action<string> fireInformation = null, string parseVar = null,
            DateTimeConversionArg dateTimeArg = null, string startPattern = null, string endPattern = null, string startText = null, string endText = null,
            bool replaceDirect = true, Func<string, bool> canReplace = null, bool keepUnresolved = true, bool throwOnError = true)
        {
            if (string.IsNullOrEmpty(parseVar)) return parseVar;

            if (readVariable != null)
            {
                var markers = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>(Regex.Escape(PLACEHOLDER_START), Regex.Escape(PLACEHOLDER_END))
                };
                if (!string.IsNullOrEmpty(startPattern) && !string.IsNullOrEmpty(endPattern))
                    markers.Add(new KeyValuePair<string, string>(AsPattern(startPattern), AsPattern(endPattern)));
                if (!string.IsNullOrEmpty(startText) && !string.IsNullOrEmpty(endText))
                    markers.Add(new KeyValuePair<string, string>(Regex.Escape(startText), Regex.Escape(endText)));

                foreach (var marker in markers)
                {
                    var regex = new Regex(marker.Key + "(?<body>.*?)" + marker.Value, RegexOptions.Singleline);
                    parseVar = regex.Replace(parseVar, m => ReplaceVariable(m, readVariable, fireInformation, dateTimeArg, canReplace, keepUnresolved, throwOnError));
                }
            }

            if (replaceDirect)
                parseVar = ReplacePlaceHoldersDirectOnly(parseVar, dateTimeArg);

            return parseVar;
        }

        private static string AsPattern(string marker)
        {
            try
            {
                new Regex(marker);
                return marker;
            }
            catch (ArgumentException)
            {
                return Regex.Escape(marker);
            }
        }

        private static string ReplaceVariable(Match m, Func<string, object> readVariable, Action<string> fireInformation, DateTimeConversionArg dateTimeArg,
            Func<string, bool> canReplace, bool keepUnresolved, bool throwOnError)
        {
            Match body = VariableBody.Match(m.Groups["body"].Value);
            if (!body.Success) return m.Value;

            string name = body.Groups["name"].Value;
            string format = body.Groups["format"].Success ? body.Groups["format"].Value.Trim() : null;
            if (canReplace != null && !canReplace(name)) return m.Value;

            object value;
            try
            {
                value = readVariable(name);
            }
            catch (Exception ex)
            {
                if (throwOnError) throw;
                fireInformation?.Invoke("Placeholder " + m.Value + " was not replaced: " + ex.Message);
                return m.Value;
            }

            if (value == null || value is DBNull)
                return keepUnresolved ? m.Value : string.Empty;

            return FormatValue(value, format, dateTimeArg);
        }

        private static string FormatValue(object value, string format, DateTimeConversionArg dateTimeArg)
        {
            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                if (!string.IsNullOrEmpty(format)) return dt.ToStringInvariant(format);
                if (dateTimeArg != null)
                {
                    return DataHelper.ConvertDateTimeToString(new DateTimeConversionArg
                    {
                        Input = dt,
                        Mode = dateTimeArg.Mode,
                        UtcFormat = dateTimeArg.UtcFormat,
                        LocalFormat = dateTimeArg.LocalFormat,
                        ISOFormat = dateTimeArg.ISOFormat
                    });
                }
            }

            var formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(format))
                return formattable.ToString(format, CultureInfo.InvariantCulture);

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Applies the direct placeholders &lt;&lt;value,FUN_NAME&gt;&gt; (see the class summary). Known
        /// functions: FUN_BASE64ENC, FUN_BASE64DEC (UTF-8 text), FUN_URLENC, FUN_URLDEC (RFC 3986); a
        /// placeholder naming another function stays as it is. Dates are not produced here, so dateTimeArg is not needed.
        /// </summary>
        public static string ReplacePlaceHoldersDirectOnly(string text, DateTimeConversionArg dateTimeArg = null)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains(DIRECT_START)) return text;

            return DirectPlaceholder.Replace(text, m =>
            {
                string body = m.Groups["body"].Value;
                string value = body;
                string function = null;

                int comma = body.LastIndexOf(',');
                if (comma >= 0)
                {
                    string last = body.Substring(comma + 1).Trim();
                    if (last.Length == 0 || last.StartsWith(FUNCTION_PREFIX, StringComparison.OrdinalIgnoreCase))
                    {
                        value = body.Substring(0, comma);
                        function = last;
                    }
                }

                if (string.IsNullOrEmpty(function)) return value;
                string result = ApplyFunction(function.ToUpperInvariant(), value);
                return result ?? m.Value;
            });
        }

        private static string ApplyFunction(string function, string value)
        {
            switch (function)
            {
                case "FUN_BASE64ENC": return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
                case "FUN_BASE64DEC": return Encoding.UTF8.GetString(Convert.FromBase64String(value.Trim()));
                case "FUN_URLENC": return Uri.EscapeDataString(value);
                case "FUN_URLDEC": return Uri.UnescapeDataString(value);
            }
            return null;
        }

        /// <summary>
        /// A reader over the text.
        /// </summary>
        public static System.IO.TextReader GenerateStreamReaderFromString(string text)
        {
            return new System.IO.StringReader(text ?? "");
        }

        /// <summary>
        /// The text with the prefix in front unless it starts with it already; null stays null.
        /// </summary>
        /// <summary>
        /// The values that are not empty, in their order.
        /// </summary>
        public static string[] ToArray(params string[] values)
        {
            return Array.FindAll(values, v => !string.IsNullOrEmpty(v));
        }

        public static string EnsureStartWith(string text, string prefix)
        {
            if (text == null || text.StartsWith(prefix, StringComparison.Ordinal)) return text;
            return prefix + text;
        }
    }
}
