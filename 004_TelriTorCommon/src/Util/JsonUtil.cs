using System;
using System.Web.Script.Serialization;
using System.Text;
using System.Linq;

namespace TelriTor.Common.Util
{
    /// <summary>
    /// Provides simple functions to work with Json (serialize and deserialize)
    /// All functions use JavaScriptSerializer
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>
        /// Prettyify json string
        /// </summary>
        /// <param name="str">Json string</param>
        /// <returns>Pretty formatted JSON string</returns>
        public static string FormatJsonV2(string str)
        {
            

            // START indent JSON string
            StringBuilder indentedStr = new StringBuilder();
            int depth = 0;

            bool IsValueQuoted = false;
            for (int i = 0; i < str.Length; i++)
            {
                char currChar = str[i];
                switch (currChar)
                {
                    case '"':
                        indentedStr.Append(currChar);

                        bool IsEscaped = false;
                        // Counts the run of backslashes right before this quote; an odd count
                        // means the quote is escaped and stays inside the string, e.g. \\" ends it
                        // but \" does not.
                        for (int j = i - 1; j >= 0 && str[j] == '\\'; --j)
                            IsEscaped = !IsEscaped;
                        if (!IsEscaped)
                            IsValueQuoted = !IsValueQuoted;
                        break;
                    case '[':
                    case '{':
                        indentedStr.Append(currChar);
                        // Brackets inside a quoted value are copied as-is, without a line break or
                        // change of depth.
                        if (IsValueQuoted) break;

                        indentedStr.AppendLine();
                        Enumerable.Range(0, ++depth).ForEach(item => indentedStr.Append("\t"));
                        break;
                    case ']':
                    case '}':
                        if (!IsValueQuoted)
                        {
                            indentedStr.AppendLine();
                            // Depth is decremented with no floor here, so more closers than
                            // openers would give a negative count for Enumerable.Range.
                            Enumerable.Range(0, --depth).ForEach(item => indentedStr.Append("\t"));
                        }
                        indentedStr.Append(currChar);
                        break;
                    case ',':
                        indentedStr.Append(currChar);
                        if (IsValueQuoted) break;
                        indentedStr.AppendLine();
                        Enumerable.Range(0, depth).ForEach(item => indentedStr.Append("\t"));

                        break;
                    case ':':
                        indentedStr.Append(currChar);
                        if (IsValueQuoted) break;
                        indentedStr.Append(" ");
                        break;
                    default:
                        indentedStr.Append(currChar);
                        break;
                }
            }
            // END indent JSON string


            return indentedStr.ToString();
        }


        /// <summary>
        /// Prettyify json string
        /// </summary>
        /// <param name="input">Json string</param>
        /// <returns>Pretty formatted JSON string</returns>
        public static string FormatJson(string input)
        {
            // Tries JsonFormater first, then FormatJsonV2, and finally returns the input
            // unchanged, so a formatting failure never reaches the caller.
            try
            {
                return JsonFormater(input);
                
            }
            catch (Exception)
            {
                try
                {
                    return FormatJsonV2(input); //'Old Buggy method
                }
                catch (Exception)
                {

                    return input;
                }
            }
        }

        private const string dau = "    "; //Default Indent
        /// <summary>
        /// Public and mutable, so a change here affects every later JsonFormater call in the
        /// process.
        /// </summary>
        public static string Indent = dau;
        private static string JsonFormater(string a)
        {
            // Holds the quote character that opened the current string, or null outside strings; a
            // string closes only on the same kind of quote.
            char? quoteMarkIsStart = null;
            // Capacity is twice the input length because line breaks and indents make the output
            // larger than the input.
            StringBuilder b = new StringBuilder(a.Length * 2);
            int c = 0;
            for (int i = 0; i < a.Length; i++)
            {
                char d = a[i];
                switch (d)
                {
                    case '{':
                    case '[':
                        b.Append(d);
                        if (!quoteMarkIsStart.HasValue)
                        {
                            b.AppendLine();
                            Enumerable.Range(0, ++c).ForEach(e => b.Append(Indent));
                        }
                        break;
                    case '}':
                    case ']':
                        if (quoteMarkIsStart.HasValue)
                        {
                            b.Append(d);
                        }
                        else
                        {
                            b.AppendLine();
                            // Depth never drops below zero here, so unbalanced closers only lose
                            // indentation instead of throwing.
                            if (c > 0)
                                Enumerable.Range(0, --c).ForEach(e => { b.Append(Indent); });
                            b.Append(d);
                        }
                        break;
                    case '"':
                        b.Append(d);
                        if (quoteMarkIsStart.HasValue)
                        {
                            // A double quote ends the string only if it is not escaped; the escape
                            // test is IsEscapedCharAtIndex on the source text.
                            if (quoteMarkIsStart == '"' && !a.IsEscapedCharAtIndex(i))
                                quoteMarkIsStart = null;
                        }
                        else
                            quoteMarkIsStart = d;
                        break;
                    case '\'':
                        b.Append(d);
                        if (quoteMarkIsStart.HasValue)
                        {
                            // Single-quoted strings are closed by the next single quote, with no
                            // escape check.
                            if (quoteMarkIsStart == '\'')
                                quoteMarkIsStart = null;
                        }
                        else
                            quoteMarkIsStart = d;
                        break;

                    case ',':
                        b.Append(d);
                        if (!quoteMarkIsStart.HasValue)
                        {
                            b.AppendLine();
                            Enumerable.Range(0, c).ForEach(e => b.Append(Indent));
                        }
                        break;
                    case ':':
                        // Outside strings the colon is followed by a space, so "a":1 becomes "a": 1.
                        if (!quoteMarkIsStart.HasValue)
                            b.Append(d).Append(" ");
                        else
                            b.Append(d);
                        break;

                    default:
                        // Whitespace outside strings is dropped so that the indentation added here
                        // is the only layout; whitespace inside strings is kept.
                        if (quoteMarkIsStart.HasValue || !char.IsWhiteSpace(d))
                            b.Append(d);
                        break;
                }
            }
            return b.ToString();
        }



        /// <summary>
        /// Decode JSON Encoded Text. It Does so by de-serializing and StringValue Text again.
        /// For eg: Special Chars like Line break will be encoded to lb and can be decoded back using this method
        /// </summary>
        /// <param name="value">Encoded Text</param>
        /// <returns>OrignialText</returns>
        public static string JsonDecode(string value)
        {
            // Puts the value inside a one-property JSON object, so the serializer undoes the
            // escapes; the value must already be escaped, because a bare quote would end the
            // string early.
            string txt = "{" + '"' + "Value" + '"' + ":" + '"' + value + '"' + "}";
            return DeserializeFromString<KeyValueDataSaveWraper>(txt).Value;
        }
        
        /// <summary>
        /// Encode special chars. It does so by serializing and stringifying text again
        /// Eg:- Line Breaks will be encoded with lb;
        /// </summary>
        /// <param name="value">Orignal Text</param>
        /// <returns>Encoded Text</returns>
        public static string JsonEncode(string value)
        {
            // Stays null until a character needs escaping, so an input with nothing to escape is
            // returned as the same instance.
            StringBuilder sb = null;

            if (String.IsNullOrEmpty(value))
                return String.Empty;

            int startIndex = 0;
            int count = 0;

            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];

                // Every character handled by the switch below first flushes the pending run of
                // plain characters, because sb can only be used after this block.
                if (c == '\r' || c == '\t' || c == '\"' || c == '\'' || c == '\\' || c == '\n' || c == '\b' || c == '\f' || c < ' ')
                {

                    if (sb == null)
                        sb = new StringBuilder(value.Length + 5);

                    if (count > 0)
                        sb.Append(value, startIndex, count);

                    // The plain-character run restarts after the escaped character; count then
                    // grows only for characters that are copied unchanged.
                    startIndex = i + 1;
                    count = 0;
                }

                switch (c)
                {
                    case '\r':
                        sb.Append(@"\r");
                        break;
                    case '\t':
                        sb.Append(@"\t");
                        break;
                    case '\"':
                        sb.Append("\\\"");
                        break;
                    case '\\':
                        sb.Append(@"\\");
                        break;
                    case '\n':
                        sb.Append(@"\n");
                        break;
                    case '\b':
                        sb.Append(@"\b");
                        break;
                    case '\f':
                        sb.Append(@"\f");
                        break;
                    case '\'':
                        AppendCharAsUnicode(sb,c);
                        break;
                    default:
                        if (c < ' ')
                            AppendCharAsUnicode(sb, c);
                        else
                            count++;
                        break;
                }
            }

            if (sb == null)
                return value;

            // Flushes the last run of plain characters that followed the final escaped one.
            if (count > 0)
                sb.Append(value, startIndex, count);

            return sb.ToString();
        }

        /// <summary>
        /// Procuduces invalide json char like \0 if we just append ' symbol in stringbuilder
        /// <see cref="JsonEncode"/>
        /// </summary>
        /// <param name="output">Output StringBuilder</param>
        /// <param name="c">Char forwhich json encoding (eg unicode) need to be done</param>
        private static void AppendCharAsUnicode(StringBuilder output, char c)
        {
            output.Append("\\u");
            // Four lowercase hex digits, using the invariant culture so the format does not depend
            // on the current culture.
            output.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,"{0:x4}", (int)c);
        }

        /// <summary>
        /// Serializes object to string using JavaScriptSerializer
        /// </summary>
        /// <param name="dataObj">Object to seriailzer</param>
        /// <param name="prettyPrint">True if need to prettify the resulting json</param>
        /// <returns></returns>
        public static string SerializeToString(object dataObj, bool prettyPrint=false)
        {
            // MaxJsonLength is raised to int.MaxValue in every method here, so large payloads are
            // not rejected by the serializer's default limit.
            string s= new JavaScriptSerializer() { MaxJsonLength = int.MaxValue }.Serialize(dataObj);
            return prettyPrint ? FormatJson(s) : s;
        }

        /// <summary>
        /// Serializes object to string and writes to a json file
        /// </summary>
        /// <param name="dataObj">Object to serialize</param>
        /// <param name="file">File path to output json serialized data</param>
        public static void SerializeToFile(object dataObj, string file)
        {
            JavaScriptSerializer es = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
            System.IO.File.WriteAllText(file, es.Serialize(dataObj));
        }

        /// <summary>
        /// De-serializes string to specified type
        /// </summary>
        /// <typeparam name="T">Type to convert string to</typeparam>
        /// <param name="data">String to be de-serialized with type T</param>
        /// <returns></returns>
        public static T DeserializeFromString<T>(string data)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };            

            T deserializedResult = (T)serializer.Deserialize<T>(data);

            return deserializedResult;
        }

        /// <summary>
        /// De-serializes string (read from json file) into a Type T
        /// </summary>
        /// <typeparam name="T">Type to de-serialize contents to</typeparam>
        /// <param name="file">Json file to read</param>
        /// <returns></returns>
        public static T DeserializeFromFile<T>(string file)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };

            T deserializedResult = (T)serializer.Deserialize<T>(System.IO.File.ReadAllText(file));

            return deserializedResult;
        }
        /// <summary>
        /// Used in JsonDecode
        /// </summary>
        private class KeyValueDataSaveWraper
        {
        #region Default
        
            private string value;
 
            public string Value
            {
                get { return this.value; }
                set { this.value = value; }
            }
 
        #endregion
        }

    }

}
