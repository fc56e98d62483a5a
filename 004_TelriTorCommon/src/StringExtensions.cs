/*
 * String helpers for marker-based replacement, substring extraction, case-insensitive replacement,
 * character stripping, counting, escape handling, lenient boolean parsing and word wrapping.
 * ReplaceBetweenAll drives the private ReplaceBetween with a rising instance number until it
 * reports no replacement; the public ReplaceBetween calls the same method and drops that flag.
 * FlowWords does the wrapping and relies on IndexOfNot, IndexOfNotRev and LastIndexOfNot to skip
 * separators and find word starts, while Flow and the two-argument FlowWords only choose its
 * separators. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.Common.Util;

namespace TelriTor.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// Ordinal search where only the first hit changes: "a-b-c".ReplaceFirst("-", "+") gives
        /// "a+b-c". An absent search string returns text unchanged.
        /// </summary>
        public static string ReplaceFirst(this string text, string search, string replace)
        {
            var pos = text.IndexOf(search, StringComparison.Ordinal);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        public static string[] SplitWithTrim(this string s, string delim = ",")
        {
            // Whitespace-only entries are dropped after the split, in addition to passing
            // RemoveEmptyEntries to it.
            return CryptUtil.SplitByChar(s, delim, StringSplitOptions.RemoveEmptyEntries)
                .Where(x => !string.IsNullOrWhiteSpace(x)).ToArray();
        }

        /// <summary>
        /// Lazily yields the text between delimiters and each delimiter as its own one-character
        /// string, skipping empty runs. For example, "a+(b)" with '+', '(' and ')' gives "a", "+",
        /// "(", "b", ")".
        /// </summary>
        public static IEnumerable<string> SplitAndKeep(this string s, char[] delims)
        {
            int start = 0, index;

            while ((index = s.IndexOfAny(delims, start)) != -1)
            {
                if (index - start > 0)
                    yield return s.Substring(start, index - start); // Yield, don't write directly

                yield return s.Substring(index, 1); // Yield the delimiter

                start = index + 1;
            }

            if (start < s.Length)
            {
                yield return s.Substring(start); // Yield the last part
            }
        }

        public static string ReplaceBetweenAll(this string s, string startStr, string endStr, string newText,bool keepStartEnd = true,bool useLastEnd=false)
        {
            bool keepReplacing = true;
            int instance = 0;
            // Each pass asks for the next occurrence by instance. The loop ends on the first pass
            // that finds no start or end marker, so a string without markers comes back unchanged
            // after one pass.
            while (keepReplacing)
            {
                bool replaced = false;
                s = s.ReplaceBetween(startStr, endStr, newText, keepStartEnd,useLastEnd,instance, out replaced);
                keepReplacing = replaced;
                instance++;
            }

            return s;
        }
        public static string ReplaceBetween(this string s, string startStr, string endStr, string newText,bool keepStartEnd = true,bool useLastEnd=false,int instance = 0)
        {
            bool replaced;
            // Same replacement without reporting whether anything matched; a missing marker just
            // returns s unchanged.
            return s.ReplaceBetween(startStr, endStr, newText, keepStartEnd,useLastEnd,instance, out replaced);
        }

        /// <summary>
        /// replaced is false only when no start or end marker is found for the requested instance.
        /// The start marker is searched from the beginning, and the end marker is searched
        /// independently of it, then again after the start marker if it would precede it.
        /// </summary>
        private static string ReplaceBetween(this string s, string startStr, string endStr, string newText, bool keepStartEnd,bool useLastEnd, int instance,out bool replaced)
        {
            replaced = true;
            int startIndex = s.IndexOf(startStr, StringComparison.Ordinal);
            // Step added to the last hit before searching again. It is 1 when markers are kept, so
            // instance 2 moves past the first two start markers. Otherwise it is 0, so every
            // search lands on the first remaining start marker, which in ReplaceBetweenAll is the
            // next pair because earlier passes removed theirs.
            int startStrLen = keepStartEnd ? 1 : 0;
            if (instance > 0 && startIndex >= 0) //find next match after instance occurance
            {
                for (int i = 0; startIndex >= 0 && i < instance; i++)
                {
                    startIndex = s.IndexOf(startStr, startIndex + startStrLen, StringComparison.Ordinal);
                }
            }

            if (startIndex < 0)
            {
                replaced = false;
                return s;
            }

            int endIndex=-1;
            // *** Fix to support start (keeptext<tag>valuetoreplace</tag>keeptext) - scenario
            if (useLastEnd)
            {
                // Taking the last end marker lets the span run to the final closing marker: in
                // "a<t>b</t>c</t>", everything from "<t>" up to the last "</t>" is replaced.
                endIndex = s.LastIndexOf(endStr, StringComparison.Ordinal);
            }
            else
            {
                endIndex = s.IndexOf(endStr, StringComparison.Ordinal);
            }

            if (instance > 0 && endIndex > 0) //find next match after instance occurance
            {
                for (int i = 0; endIndex > 0 && i < instance; i++)
                {
                    if (useLastEnd)
                    {
                        endIndex = s.LastIndexOf(endStr, endIndex + startStrLen, StringComparison.Ordinal);
                    }
                    else
                    {
                        endIndex = s.IndexOf(endStr, endIndex + startStrLen, StringComparison.Ordinal);
                    }
                }
            }

            // An end marker found before the start marker ends would give a negative span, so the
            // search restarts after the start marker. In "</t>a<t>b</t>", the "</t>" at 0 lies
            // before 8 (start 5 plus 3), so the one at 9 is used.
            if (endIndex >= 0 && endIndex < startIndex + startStr.Length)
            {
                endIndex = s.IndexOf(endStr, startIndex + startStr.Length, StringComparison.Ordinal);
            }

            if (startIndex < 0 || endIndex < 0)
            {
                replaced = false;
                return s;
            }

            string results = String.Empty;
            if (startIndex > 0)
            {
                results = s.Substring(0, startIndex);
            }

            string endText = s.Substring(endIndex + endStr.Length);

            // With keepStartEnd, "x<t>old</t>y" and "new" give "x<t>new</t>y"; without it, they
            // give "xnewy".
            if (keepStartEnd)
            {
                return results + startStr + newText + endStr + endText;
            }
            else
            {
                return results + newText + endText;
            }


        }

        /// <summary>
        /// Uses the first a and the last b, so "[a][b]".Between("[", "]") gives "a][b". A missing
        /// marker, or markers that meet or overlap, give "". These IndexOf calls take no
        /// StringComparison, so they compare by the current culture.
        /// </summary>
        public static string Between(this string value, string a, string b)
        {
            int posA = value.IndexOf(a);
            int posB = value.LastIndexOf(b);
            if (posA == -1)
            {
                return "";
            }
            if (posB == -1)
            {
                return "";
            }
            int adjustedPosA = posA + a.Length;
            if (adjustedPosA >= posB)
            {
                return "";
            }
            return value.Substring(adjustedPosA, posB - adjustedPosA);
        }

        /// <summary>
        /// Text before the first a; the result is "" when a is absent, not the whole string.
        /// </summary>
        public static string Before(this string value, string a)
        {
            int posA = value.IndexOf(a);
            if (posA == -1)
            {
                return "";
            }
            return value.Substring(0, posA);
        }

        /// <summary>
        /// Text after the last a, so "a.b.c".After(".") gives "c". The result is "" when a is
        /// absent or ends the string.
        /// </summary>
        public static string After(this string value, string a)
        {
            int posA = value.LastIndexOf(a);
            if (posA == -1)
            {
                return "";
            }
            int adjustedPosA = posA + a.Length;
            if (adjustedPosA >= value.Length)
            {
                return "";
            }
            return value.Substring(adjustedPosA);
        }
        
        /// <summary>
        /// oldValue is used as a regular expression, not literal text, so '.' or '(' keep their
        /// regex meaning and newValue may hold substitutions such as $1. occur is set to 1 whether
        /// or not anything matched.
        /// </summary>
        public static string ReplaceCaseInsensitive(this string str, string oldValue, string newValue, out int occur)
        {
            Regex regex = new Regex(oldValue, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
            occur = 1;//We don't know how many ... but I know its found
            return regex.Replace(str, newValue);
        }

        /// <summary>
        /// Literal, culture-invariant, case-insensitive replace that counts hits. Each next search
        /// starts after the inserted text, so a newValue that contains oldValue is not matched
        /// again; "aAa" with "a" to "b" gives "bbb" and occur 3.
        /// </summary>
        public static string ReplaceCaseInsensitive_old(this string str, string oldValue, string newValue, out int occur)
        {
            int prevIdx = 0;
            String ret = str;
            occur = 0;//Count how many replaced

            // find the first occurrence of old value
            int foundIdx = ret.IndexOf(oldValue, StringComparison.InvariantCultureIgnoreCase);

            while (foundIdx > -1)
            {

                occur++;
                // remove the old value
                ret = ret.Remove(foundIdx, oldValue.Length);

                // insert the new value 
                ret = ret.Insert(foundIdx, newValue);


                // setup prevIdx for next Aggregate (will be index for
                // added whitespace)
                prevIdx = foundIdx + newValue.Length;

                // find next occurrence of old value, starting at index of
                // old prevIdx for next replace.
                foundIdx = ret.IndexOf(oldValue, prevIdx, StringComparison.InvariantCultureIgnoreCase);
            }

            // return the modified string
            return ret;
        }

        /// <summary>
        /// Regex-based overload that drops the count.
        /// </summary>
        public static string ReplaceCaseInsensitive(this string str, string oldValue, string newValue)
        {
            int tmp = 0;
            return ReplaceCaseInsensitive(str, oldValue, newValue, out tmp);
        }

        /// <summary>
        /// Strips carriage returns, line feeds, tabs and spaces anywhere in the string.
        /// </summary>
        public static string RemoveChars(this string input)
        {
            return RemoveChars(input, new char[] { '\r', '\n', '\t', ' ' });
        }
        /// <summary>
        /// Characters before startIdx are copied untouched, and startIdx must not exceed
        /// input.Length or that copy reads past the end. Each later listed char is dropped or, with
        /// replaceChar, replaced by the whole replacementChar string; "a b\tc" with space and tab
        /// gives "a_b_c".
        /// </summary>
        public static string RemoveChars(this string input, char[] chars, int startIdx = 0, bool replaceChar = false, string replacementChar = "_")
        {
            if (input == null) return input;

            var sb = new StringBuilder(input.Length);

            var charSet = new HashSet<char>(chars);

            if (startIdx > 0)
            {
                for (int i = 0; i < startIdx; i++)
                {
                    sb.Append(input[i]);
                }
            }

            for (int i = startIdx; i < input.Length; i++)
            {
                char c = input[i];
                if (!charSet.Contains(c))
                {
                    sb.Append(c);
                }
                else
                {
                    if (replaceChar) sb.Append(replacementChar);
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Counts non-overlapping hits because the search resumes after each match, so "aaaa" holds
        /// "aa" twice. An empty or null value gives 0 instead of looping.
        /// </summary>
        public static int Occurrences(this string input, string value, StringComparison stringComparisonType = StringComparison.Ordinal)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            int count = 0;
            int idx = 0;
            while ((idx = input.IndexOf(value, idx, stringComparisonType)) != -1)
            {
                idx += value.Length;
                count++;
            }

            return count;
        }

        /// <summary>
        /// True when the char at index follows an odd run of backslashes, e.g. the quote in \" but
        /// not in \\".
        /// </summary>
        public static bool IsEscapedCharAtIndex(this string input, int index)
        {
            bool escaped = false;
            // Walks left from index and flips the flag for each backslash, stopping at the first
            // other char or the string start; index 0 is never escaped.
            for (int j = index - 1; j >= 0 && input[j] == '\\'; --j)
                escaped = !escaped;
            return escaped;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True for an absolute http, https or ftp address (see WebUtil.IsUri).
        /// </summary>
        public static bool IsUri(this string value)
        {
            return WebUtil.IsUri(value);
        }

        /// <summary>
        /// True for "true", "1", "yes" and "on" in any case and with surrounding blanks; false
        /// for anything else, null included.
        /// </summary>
        public static bool ParseBoolEx(this string value)
        {
            switch ((value ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "true":
                case "1":
                case "yes":
                case "on":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Turns the escapes \xHHHH (four hex digits, the form CommonUtil.ToHex gives, e.g.
        /// \x002C for a comma) back into their characters.
        /// </summary>
        public static string ReplaceCustomEscapeSeq(this string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf("\\x", StringComparison.OrdinalIgnoreCase) < 0) return text;
            // Four hex digits give at most 0xFFFF, which always fits in a char. Text without "\x"
            // is returned before the regex runs.
            return Regex.Replace(text, @"\\[xX]([0-9A-Fa-f]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }

        /// <summary>
        /// Counts exact matches of one char; a null input throws on the foreach.
        /// </summary>
        public static int Occurrences(this string input, char value)
        {
            int count = 0;
            foreach (char c in input)
            {
                if (c == value) count++;
            }
            return count;
        }

        /// <summary>
        /// Without separators every char counts as inside a word, so breaks fall at the width
        /// limit: "abcdefghij" with 4 gives "abcd", "efgh", "ij".
        /// </summary>
        public static IEnumerable<string> Flow(this string text, int maxChars)
        {
            return FlowWords(text, maxChars, null, false);
        }

        /// <summary>
        /// Wraps at spaces and tabs.
        /// </summary>
        public static IEnumerable<string> FlowWords(this string text, int maxChars)
        {
            return FlowWords(text, maxChars, new[] { ' ', '\t' }, false);
        }

        /// <summary>
        /// Yields lines of about maxChars characters, breaking at separators and dropping separator
        /// runs at line ends and starts. trimLines also applies Trim, which removes any whitespace,
        /// not just separators. Null text yields nothing.
        /// </summary>
        public static IEnumerable<string> FlowWords(this string text, int maxChars, char[] separators, bool trimLines = false)
        {
            if (text == null) yield break;
            if (separators == null) separators = new char[0];
            text = text.Replace(A.af.aew(115914), A.af.aew(20082)).Replace(A.af.aew(115874), A.af.aew(20082));

            // start marks the first char of the line being built; leading separators are skipped
            // here and after each break.
            var start = IndexOfNot(text, 0, separators);
            for (var i = start; i < text.Length; ++i)
            {
                if ((i - start) >= maxChars)
                {
                    // Once the line spans maxChars chars, a break is taken; if i is a separator,
                    // the line ends there without its trailing separators.
                    if (separators.Contains(text[i]))
                    {
                        var txt = text.Substring(start, IndexOfNotRev(text, start, i, separators) - start);
                        if (txt.Length > 0)
                        {
                            if (trimLines)
                                yield return txt.Trim();
                            else
                                yield return txt;
                        }
                    }
                    else
                    {
                        // i is inside a word, so idx becomes the start of that word and the break
                        // moves back in front of it.
                        var idx = LastIndexOfNot(text, start, i, separators);
                        // The word began the line and is longer than maxChars, so it is cut hard
                        // at i.
                        if (idx == start)
                        {
                            var txt = text.Substring(start, i - start);
                            if (txt.Length > 0)
                            {
                                if (trimLines)
                                    yield return txt.Trim();
                                else
                                    yield return txt;
                            }
                        }
                        else
                        {
                            // Trace: "the quick brown" with 10 reaches i = 10 on 'b'. idx is 10,
                            // so the line becomes "the quick" without the trailing blank, and
                            // start moves to 10.
                            i = idx;
                            var txt = text.Substring(start, IndexOfNotRev(text, start, i, separators) - start);
                            if (txt.Length > 0)
                            {
                                if (trimLines)
                                    yield return txt.Trim();
                                else
                                    yield return txt;
                            }
                        }
                    }
                    // Skips separators so the next line starts on a word.
                    start = IndexOfNot(text, i, separators);
                }
            }
            // Whatever follows the last break is yielded without trailing separators ("brown" in
            // the trace above). An empty or all-separator text yields nothing here.
            if (start != text.Length)
            {
                var idx = text.Length - 1;
                var endIdx = LastIndexOfNot(text, start, idx, separators);
                if (endIdx == start)
                {
                    var txt = text.Substring(start);
                    if (txt.Length > 0)
                    {
                        if (trimLines)
                            yield return txt.Trim();
                        else
                            yield return txt;
                    }
                }
                else
                {
                    var txt = text.Substring(start, IndexOfNotRev(text, start, endIdx, separators) - start);
                    if (txt.Length > 0)
                    {
                        if (trimLines)
                            yield return txt.Trim();
                        else
                            yield return txt;
                    }
                }
            }
        }

        /// <summary>
        /// First index from i onward that is not a separator, or a.Length if there is none.
        /// </summary>
        static int IndexOfNot(string a, int i, char[] separators)
        {
            while (i < a.Length && separators.Contains(a[i])) i++;
            return i;
        }

        /// <summary>
        /// Moves the exclusive end j left over separators, never past i, giving the point where a
        /// line's text stops.
        /// </summary>
        static int IndexOfNotRev(string a, int i, int j, char[] separators)
        {
            while (j > i && separators.Contains(a[j - 1])) j--;
            return j;
        }

        /// <summary>
        /// Finds the start of the word that holds j. It returns j + 1 when j is the last char or a
        /// separator right after a word; otherwise it walks left to the first char after a
        /// separator, not below i.
        /// </summary>
        static int LastIndexOfNot(string a, int i, int j, char[] separators)
        {
            if (j == (a.Length - 1) || (separators.Contains(a[j]) && !separators.Contains(a[j - 1])))
                return j + 1;

            while (j > i && !separators.Contains(a[j - 1]))
                j--;

            return j;
        }
    }
}
