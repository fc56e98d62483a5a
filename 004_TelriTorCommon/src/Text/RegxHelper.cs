using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TelriTor.Common.Text
{
    /// <summary>
    /// Regular-expression helpers the library calls by pattern text. A match that is required and
    /// not found throws MatchException.
    /// </summary>
    public static class RegxHelper
    {

        /// <summary>
        /// A-Z, a-z, 0-9 and _ only, not starting with a digit (e.g. "Orders_1").
        /// </summary>
        public static bool IsValidIdentifier(string name)
        {
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$");
        }

        private static Regex Create(string pattern, bool ignoreCase)
        {
            RegexOptions options = RegexOptions.CultureInvariant;
            if (ignoreCase)
                options |= RegexOptions.IgnoreCase;
            return new Regex(pattern, options);
        }

        public static bool IsMatch(string input, string pattern)
        {
            return Create(pattern, false).IsMatch(input);
        }

        public static bool IsMatchCaseInsensetive(string input, string pattern)
        {
            return Create(pattern, true).IsMatch(input);
        }

        public static string Replace(string input, string pattern, string replacement, bool ignoreCase = false)
        {
            return Create(pattern, ignoreCase).Replace(input, replacement);
        }

        /// <summary>
        /// All matches; the case is ignored unless ignoreCase is false.
        /// </summary>
        public static MatchCollection GetRegxMatchAll(string input, string pattern, bool ignoreCase = true)
        {
            return Create(pattern, ignoreCase).Matches(input);
        }

        /// <summary>
        /// The match at matchIndex (every match when it is negative), each as the group at
        /// groupIndex (the whole match when it is negative), joined by separator. No match gives
        /// null, or throws when throwIfNotFound.
        /// </summary>
        public static string GetRegxMatch(string input, string pattern, bool ignoreCase, int matchIndex, int groupIndex,
            string separator, bool throwIfNotFound)
        {
            MatchCollection matches = GetRegxMatchAll(input, pattern, ignoreCase);
            List<string> values = new List<string>();
            for (int i = 0; i < matches.Count; i++)
            {
                if (matchIndex >= 0 && i != matchIndex)
                    continue;
                Match m = matches[i];
                values.Add(groupIndex >= 0 ? m.Groups[groupIndex].Value : m.Value);
            }

            if (values.Count == 0)
            {
                if (throwIfNotFound)
                    throw new MatchException("No match found for expression [" + pattern + "]");
                return null;
            }
            return string.Join(separator, values.ToArray());
        }

        /// <summary>
        /// The first match of expression in text, or every match joined by separator when
        /// firstMatchOnly is false. The case counts.
        /// </summary>
        public static string GetRegxMatchExtended(string text, string expression, bool throwIfNotFound,
            string separator = "\r\n", bool firstMatchOnly = true)
        {
            return GetRegxMatch(text, expression, false, firstMatchOnly ? 0 : -1, -1, separator, throwIfNotFound);
        }

        /// <summary>
        /// As the other GetRegxMatch; with singleLine "." matches line breaks too.
        /// </summary>
        public static string GetRegxMatch(string input, string pattern, bool ignoreCase, int matchIndex, int groupIndex,
            string separator, bool throwIfNotFound, bool singleLine)
        {
            return GetRegxMatch(input, singleLine ? "(?s)" + pattern : pattern, ignoreCase, matchIndex, groupIndex, separator, throwIfNotFound);
        }

        /// <summary>
        /// The table after FROM in a query; FROMs of sub-queries in brackets are skipped. Null when
        /// there is none.
        /// </summary>
        public static string GetTableNameFromQuery(string query)
        {
            string outer = query ?? "", prev;
            do
            {
                prev = outer;
                outer = Regex.Replace(outer, @"\([^()]*\)", "");
            } while (outer != prev);
            return GetRegxMatch(outer, @"\bFROM\s+([\w\.]+)", true, 0, 1, "", false);
        }
    }
}
