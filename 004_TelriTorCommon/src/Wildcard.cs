/*
 * A Regex built from a shell-style pattern: the text is escaped, * becomes .*, ? becomes a single
 * character, and the result is anchored. For example, "*.txt" gives "^.*\.txt$". With isRegX true
 * the pattern is used as a regex unchanged.
 */
using System;
using System.Text.RegularExpressions;

namespace TelriTor.Common
{
    public class Wildcard : Regex
    {
        public Wildcard(string pattern) : base(WildcardToRegex(pattern)) { }
        public Wildcard(string pattern, RegexOptions options, bool isRegX) : base(WildcardToRegex(pattern, isRegX), options) { }

        public static String WildcardToRegex(String pattern, bool isRegx = false)
        {
            if (isRegx) return pattern;
            return "^" + Regex.Escape(pattern).
            Replace(@"\*", ".*").
            Replace(@"\?", ".") + "$";
        }
    }
}
