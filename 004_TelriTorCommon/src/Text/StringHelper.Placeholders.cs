using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TelriTor.Common.Data;

namespace TelriTor.Common
{
    /// <summary>
    /// The value and column placeholders the PowerPack helpers (SsisHelper) and components work
    /// with. Value placeholders: &lt;#=Namespace::Name#&gt; or &lt;#=Namespace::Name:action#&gt;, the
    /// action being a format (e.g. &lt;#=System::StartTime:yyyy-MM-dd#&gt;) or a named action such as
    /// tohtmltable. Column placeholders: &lt;%ColumnName%&gt; (DataExportHelper.REGEX_PATTERN_COL).
    /// </summary>
    public static partial class StringHelper
    {
        private const string VALUE_PH_START = "<#=";
        private const string VALUE_PH_END = "#>";

        private static readonly Regex ValuePlaceholder = new Regex("<#=(?<body>.+?)#>", RegexOptions.Singleline);

        // A placeholder given back by a value can have lost its "<" (for example after encoding).
        private static readonly Regex ValuePlaceholderLoose = new Regex("<?#=(?<body>.+?)#>", RegexOptions.Singleline);

        /// <summary>
        /// The value placeholders in the text, each once: the variable name and the full placeholder
        /// text. With includeWithoutStart, "#=Name#&gt;" without the leading "&lt;" is found too.
        /// </summary>
        public static ICollection<KeyValuePair<string, string>> GetValuePlaceHolders(string text, bool includeWithoutStart = false)
        {
            var ret = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(text)) return ret;
            foreach (Match m in (includeWithoutStart ? ValuePlaceholderLoose : ValuePlaceholder).Matches(text))
            {
                string action;
                var name = SplitPlaceholderBody(m.Groups["body"].Value, out action);
                if (!ret.Any(x => x.Value == m.Value))
                    ret.Add(new KeyValuePair<string, string>(name, m.Value));
            }
            return ret;
        }

        /// <summary>
        /// Splits a placeholder found by GetValuePlaceHolders: name, the full text (pattern), the
        /// action after the name, and the part that closes the name (":action", or empty).
        /// </summary>
        public static void GetPlaceholderParts(KeyValuePair<string, string> placeholder, out string name, out string pattern, out string action, out string closing, string startText, string endText)
        {
            pattern = placeholder.Value;
            string body = pattern;
            int start = body.IndexOf(startText, StringComparison.Ordinal);
            if (start >= 0)
                body = body.Substring(start + startText.Length);
            else if (body.StartsWith(startText.Substring(1), StringComparison.Ordinal))
                body = body.Substring(startText.Length - 1);
            if (body.EndsWith(endText, StringComparison.Ordinal))
                body = body.Substring(0, body.Length - endText.Length);

            name = SplitPlaceholderBody(body, out action);
            closing = body.Substring(name.Length);
        }

        // "User::Name:action" -> "User::Name" and "action"; the namespace separator "::" is kept.
        private static string SplitPlaceholderBody(string body, out string action)
        {
            int sep = body.IndexOf("::", StringComparison.Ordinal);
            int colon = body.IndexOf(':', sep < 0 ? 0 : sep + 2);
            if (colon < 0)
            {
                action = "";
                return body.Trim();
            }
            action = body.Substring(colon + 1);
            return body.Substring(0, colon).Trim();
        }

        /// <summary>
        /// Applies a placeholder's action to its value: a format (dates and numbers) gives changeTo
        /// the formatted value; a named action (tohtmltable..., FUN_...) or no action leaves changeTo
        /// as it is. Returns the text to replace (the pattern).
        /// </summary>
        public static string ApplyPlaceholderFormat(string action, string pattern, string closing, object value, ref string changeTo,
            DateTimeConversionArg dateTimeArg = null, string[] parameters = null, bool defValUsedForNull = false, Action<string> fireDebugMessage = null)
        {
            if (string.IsNullOrEmpty(action) || defValUsedForNull) return pattern;
            var act = action.Trim();
            if (act.StartsWith("tohtmltable", StringComparison.OrdinalIgnoreCase) || act.StartsWith("FUN_", StringComparison.OrdinalIgnoreCase))
                return pattern;

            var formattable = value as IFormattable;
            if (formattable != null && !(value is Enum))
            {
                changeTo = value is DateTime ? ((DateTime)value).ToStringInvariant(act) : formattable.ToString(act, CultureInfo.InvariantCulture);
                fireDebugMessage?.Invoke("Placeholder " + pattern + " formatted with '" + act + "'");
            }
            return pattern;
        }

        /// <summary>
        /// Whether the text holds a column placeholder (&lt;%ColumnName%&gt;).
        /// </summary>
        public static bool ContainsColumnPlaceholder(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, DataExportHelper.REGEX_PATTERN_COL);
        }

        /// <summary>
        /// The column placeholders in the text, in order (a repeated one once).
        /// </summary>
        public static List<ColumnPlaceholder> GetColumnPlaceholderList(string text)
        {
            var ret = new List<ColumnPlaceholder>();
            if (string.IsNullOrEmpty(text)) return ret;
            foreach (Match m in Regex.Matches(text, DataExportHelper.REGEX_PATTERN_COL))
            {
                if (ret.Any(x => x.Text == m.Value)) continue;
                var name = m.Groups[1].Value;
                ret.Add(new ColumnPlaceholder { Text = m.Value, Name = name, NameAndPara = name, Parameters = new string[0] });
            }
            return ret;
        }

        /// <summary>
        /// The placeholder of an input column (its name; columns of one name share it).
        /// </summary>
        public static string GetColumnPlaceholder(string columnName, string lineageId)
        {
            return "<%" + columnName + "%>";
        }
    }
}
