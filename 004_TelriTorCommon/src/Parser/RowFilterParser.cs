/*
 * Turns a textual row filter into a list of RowFilterCondition objects whose comparison values are
 * already typed. Parse splits the text on ';' and on the word OR outside quotes, matches each
 * piece against one pattern to get a left side, an operator and a right side, and classifies each
 * side as a column or a static literal. The operator decides how the right side is prepared: a
 * string list for IN, a typed pair for Between, a compiled pattern for regx2, a string for
 * contains-style operators, and a date, bool, number or string for the rest. The static helpers
 * share only the compiled pattern and the list of exact date formats. The two small provider
 * classes route a property name to an entity or provider lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TelriTor.Common.NoSql;
using TelriTor.Common.Web;

namespace TelriTor.Common.Parser
{
    /// <summary>
    /// Holds one parsed comparison. Parse always fills LeftSide, RightSide, Operator and IsOrGroup.
    /// The other flags and expected values are set only by the branch for the operator, and each
    /// branch picks at most one of the date, numeric, boolean and string types.
    /// </summary>
    public sealed class RowFilterCondition
    {
        /// <summary>
        /// Parse sets this only when the left side is a column, so a literal left side such as 5 in
        /// "5 &lt; Count" leaves it null.
        /// </summary>
        public string Property { get; set; } // null or empty = expression against row object
        public MatchOperator Operator { get; set; }
        public object Value { get; set; } // For IN/NOT IN, this will be List<string>. For Between, object[] {min,max}. For RegX, string.

        /// <summary>
        /// Set for every piece next to an OR in the input, including the piece before the first OR;
        /// a ';' ends the group.
        /// </summary>
        public bool IsOrGroup { get; set; }     // True if this condition belongs to an OR group
        public bool IsString;
        public bool IsNumeric;
        public bool IsBoolean;
        public bool IsDate;
        public bool IsBetween;
        public bool IsIn;
        public bool IsStringLike; // startswith/endswith/contains
        public string StringValue;
        public string[] InValues;
        public bool IgnoreCase;
        /// <summary>
        /// Built once at parse time for regx2 and not regx2, always case-insensitive and
        /// culture-invariant.
        /// </summary>
        public Regex CompiledRegex;
        public decimal? ExpectedNumber;
        /// <summary>
        /// The second expected values are filled only by Between and hold its upper operand.
        /// </summary>
        public decimal? ExpectedNumber2;
        public bool? ExpectedBool;
        public DateTime? ExpectedDate;
        public DateTime? ExpectedDate2;

        public ComparisonSide LeftSide { get; set; }
        public ComparisonSide RightSide { get; set; }

        public override string ToString() => $"{Property} {Operator} {Value ?? "null"}";
    }

    /// <summary>
    /// Adapts an INoSQLEntity to IPropertyValueProvider by passing each requested name to the
    /// entity's GetValueSafe.
    /// </summary>
    public class NoSQLEntityValueProvider : IPropertyValueProvider
    {
        private readonly INoSQLEntity _entity;

        public NoSQLEntityValueProvider(INoSQLEntity entity)
        {
            _entity = entity;
        }

        public object GetValue(string propertyName)
        {
            return _entity.GetValueSafe(propertyName);
        }
    }

    /// <summary>
    /// Resolves a property name through the provider it was given and does no evaluation of its
    /// own.
    /// </summary>
    public class ExpressionProcessor
    {
        private readonly IPropertyValueProvider _provider;

        public ExpressionProcessor(IPropertyValueProvider provider)
        {
            _provider = provider;
        }

        public object Evaluate(string propertyName)
        {
            return _provider.GetValue(propertyName);
        }
    }

    public class RowFilterParser
    {
        /// <summary>
        /// Group 1 captures a bracketed left side, group 2 a bare left side taken lazily and free
        /// of &lt; &gt; ! =, group 3 the operator and group 4 the rest. A bare left side cannot
        /// contain a comparison character, so for "a&gt;=5" group 2 stops at "a" and the
        /// alternation reaches "&gt;=". Word operators need word boundaries, so a column such as
        /// "min" is not split at "in".
        /// </summary>
        private static readonly Regex _rx = new Regex(
            @"^\s*(?:\[([^\]]+)\]|([^<>!=]+?))\s*(=|!=|<>|>=|<=|>|<|\bnot\s+like\b|\blike\b|\bcontains\b|\bnot\s+startswith\b|\bstartswith\b|\bnot\s+endswith\b|\bendswith\b|\bnot\s+in\b|\bin\b|\bbetween\b|\bregx2\b|\bnot\s+regx2\b|\brinq-\b|\bnot\s+rinq-\b)\s*(.*)\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Exact forms tried before any looser parse: ISO timestamps with an optional fraction and
        /// either Z or an offset, and a plain date. Parsed results are adjusted to UTC.
        /// </summary>
        private static readonly string[] _fmts =
        {
            "yyyy-MM-ddTHH:mm:ss.FFFFFFFZ", "yyyy-MM-ddTHH:mm:ssZ", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK",
            "yyyy-MM-ddTHH:mm:ssK",
            "yyyy-MM-dd"
        };

        /// <summary>
        /// Decides whether an unbracketed token names a column rather than a literal. Quoted text,
        /// the words null, true and false, decimals and exact dates count as literals. Anything
        /// else is a column only if it starts with a letter or underscore and continues with
        /// letters, digits, underscores, dots, whitespace or parentheses. So in "Name = Bob" the
        /// right side is the column Bob, and text must be quoted to be compared as a string.
        /// </summary>
        private static bool IsLikelyColumnName(string token)
        {
            if (string.IsNullOrWhiteSpace(token)) return false;
            string t = token.Trim();

            if (t.StartsWith("[") && t.EndsWith("]")) return true;

            // Obvious literals
            if ((t.StartsWith("'") && t.EndsWith("'")) || (t.StartsWith("\"") && t.EndsWith("\"")))
                return false;
            if (string.Equals(t, "null", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(t, "true", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(t, "false", StringComparison.OrdinalIgnoreCase))
                return false;
            // NumberStyles.Any also accepts group separators and signs, so "1,000" counts as a
            // number here.
            if (decimal.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out _)) return false;
            DateTime dt;
            if (DateTime.TryParseExact(t, _fmts, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt)) return false;

            // Valid identifier pattern: letter/underscore start; then letters/digits/underscore/dot/space/()?
            return Regex.IsMatch(t, @"^[A-Za-z_][A-Za-z0-9_.\s\(\)]*$");
        }

        /// <summary>
        /// Classifies one side of a comparison. A non-empty [..] is always a column, even [123];
        /// then comes a likely column name, and otherwise the literal from ParseLiteral becomes a
        /// static value. Tokens such as "(1,2)" or "1#5" fail every literal test and stay static
        /// strings, which the IN and Between branches re-read from the raw text.
        /// </summary>
        private static ComparisonSide CreateSide(string token, bool isLeft)
        {
            if (string.IsNullOrWhiteSpace(token))
                throw new Exception($"Invalid {(isLeft ? "left" : "right")} side expression");

            string s = token.Trim();

            // [Col]
            if (s.Length >= 2 && s[0] == '[' && s[s.Length - 1] == ']')
            {
                // An empty "[]" falls through to IsLikelyColumnName, which accepts any bracketed
                // token, so it becomes a column named "[]".
                string inner = s.Substring(1, s.Length - 2).Trim();
                if (!string.IsNullOrEmpty(inner))
                    return new ComparisonSide { Type = ComparisonSideType.Column, ColumnName = inner };
            }

            // Bare identifier on either side is a column
            if (IsLikelyColumnName(s))
                return new ComparisonSide { Type = ComparisonSideType.Column, ColumnName = s };

            object literal = ParseLiteral(s);
            return new ComparisonSide { Type = ComparisonSideType.Static, StaticValue = literal };
        }

        /// <summary>
        /// Returns an empty list for null or whitespace input, and otherwise one condition per
        /// non-empty piece in input order. A piece that fails the pattern, names an unsupported
        /// operator or breaks an operator's right-side rule throws, so no partial list is returned.
        /// </summary>
        public static List<RowFilterCondition> Parse(string filter)
        {
            var list = new List<RowFilterCondition>();
            if (string.IsNullOrWhiteSpace(filter)) return list;

            var rawConditions = SplitConditionsRespectingParens(filter);
            int i = 0;
            while (i < rawConditions.Count)
            {
                string tok = rawConditions[i].Item1.Trim();
                bool isOr = rawConditions[i].Item2;

                // Empty pieces come from adjacent separators such as ";;" or a leading OR, and
                // they are skipped without error.
                if (string.IsNullOrEmpty(tok))
                {
                    i++;
                    continue;
                }

                var m = _rx.Match(tok);
                if (!m.Success) throw new Exception($"Invalid filter expression near: {tok}");

                // Preserve the raw text of each side (keeping [] if it was bracketed)
                string leftRaw = m.Groups[1].Value.Trim();
                // Re-wrapping a bracketed name keeps CreateSide from reading it as a literal, so
                // [123] or [true] stay columns.
                if (string.IsNullOrEmpty(leftRaw)) leftRaw = m.Groups[2].Value.Trim();
                else leftRaw = "[" + leftRaw + "]";

                string opText = m.Groups[3].Value.Trim();
                // Group 4 can end in spaces that the pattern's trailing \s* did not take, hence
                // the trim.
                string rightRaw = m.Groups[4].Value.Trim();

                // Only operators known to ToMatchOperator pass here. The pattern also accepts
                // "not startswith", "not endswith" and "rinq-", but these reach the exception in
                // ToMatchOperator.
                var op = ToMatchOperator(opText);

                // Build sides
                var left = CreateSide(leftRaw, true);
                var right = CreateSide(rightRaw, false);

                var cond = new RowFilterCondition
                {
                    LeftSide = left,
                    RightSide = right,
                    Property = left.Type == ComparisonSideType.Column ? left.ColumnName : null,
                    Operator = op,
                    IsOrGroup = isOr,
                    IgnoreCase = true,
                    Value = right.Type == ComparisonSideType.Static ? right.StaticValue : rightRaw
                };

                // This check runs before the operator branches, so a null right side is accepted
                // with any operator, including IN and Between, and the condition carries no type
                // flags.
                if (right.Type == ComparisonSideType.Static && right.StaticValue is null)
                {
                    // allow: PropOrExpr =  [AuthResponse]=null
                    Add(list, cond);
                    i++;
                    continue;
                }
                if (op == MatchOperator.In || op == MatchOperator.NotIn)
                {
                    if (right.Type != ComparisonSideType.Static)
                        throw new Exception("IN/NOT IN operator requires a literal list. Found: " + tok);
                    cond.IsIn = true;
                    cond.IsString = true;
                    // For "Status in ('A', 'B')" this yields A and B; unquoted items such as in
                    // (1, 2) come back as the strings 1 and 2, not numbers.
                    cond.InValues = ParseInList(rightRaw);
                    cond.Value = new List<string>(cond.InValues);
                    Add(list, cond);
                }
                else if (op == MatchOperator.Between)
                {
                    if (right.Type != ComparisonSideType.Static)
                        throw new Exception("Between operator requires two static values. Found: " + tok);
                    cond.IsBetween = true;
                    // The right text is split on every '#' and must give exactly two parts, so
                    // "Age between 18#65" yields the operands 18 and 65.
                    string[] parts = rightRaw.Split('#');
                    if (parts.Length != 2) throw new Exception("Between expects value1#value2. Found: " + tok);

                    object v1 = ParseLiteral(parts[0].Trim());
                    object v2 = ParseLiteral(parts[1].Trim());

                    // Type precedence: DateTime > Number > String
                    DateTime dt1, dt2;
                    // Both operands must convert for the date or the numeric form. For 18 and 65
                    // the date test fails because decimals are never dates, but both convert to
                    // decimals, giving IsNumeric with ExpectedNumber 18 and ExpectedNumber2 65.
                    if (TryToDateTime(v1, out dt1) && TryToDateTime(v2, out dt2))
                    {
                        cond.IsDate = true;
                        cond.ExpectedDate = NormalizeDateTime(dt1);
                        cond.ExpectedDate2 = NormalizeDateTime(dt2);
                        cond.Value = new object[] { v1, v2 };
                    }
                    else
                    {
                        decimal n1;
                        if (TryToDecimal(v1, out n1))
                        {
                            decimal n2;
                            if (TryToDecimal(v2, out n2))
                            {
                                cond.IsNumeric = true;
                                cond.ExpectedNumber = n1;
                                cond.ExpectedNumber2 = n2;
                                cond.Value = new object[] { v1, v2 };
                            }
                            else
                            {
                                // Fall back to string if second operand isn't numeric
                                cond.IsString = true;
                                // Only the lower operand becomes StringValue; both parsed operands
                                // stay in Value.
                                cond.StringValue = Convert.ToString(v1, CultureInfo.InvariantCulture);
                                cond.Value = new object[] { v1, v2 };
                            }
                        }
                        else
                        {
                            cond.IsString = true;
                            cond.StringValue = Convert.ToString(v1, CultureInfo.InvariantCulture);
                            cond.Value = new object[] { v1, v2 };
                        }
                    }

                    Add(list, cond);
                }
                else if (op == MatchOperator.RegX || op == MatchOperator.NotRegX)
                {
                    if (right.Type != ComparisonSideType.Static)
                        throw new Exception("RegX operator requires string literal pattern. Found: " + tok);

                    cond.IsString = true;
                    cond.IsStringLike = true;
                    // The pattern is re-read from the raw right text, so its outer quotes are
                    // removed and doubled quotes collapsed before compiling.
                    string pattern = ParseStringLiteral(rightRaw);
                    cond.StringValue = pattern;
                    cond.Value = pattern;
                    var opts = RegexOptions.Compiled | RegexOptions.CultureInvariant;
                    if (cond.IgnoreCase) opts |= RegexOptions.IgnoreCase;
                    // An invalid pattern makes the Regex constructor throw here, during parsing
                    // rather than when rows are matched.
                    cond.CompiledRegex = new Regex(pattern, opts);
                    Add(list, cond);
                }
                else if (op == MatchOperator.Contains || op == MatchOperator.NotContains ||
                         op == MatchOperator.StartsWith || op == MatchOperator.EndsWith)
                {
                    if (right.Type != ComparisonSideType.Static)
                        throw new Exception("String operators require static string literal. Found: " + tok);
                    cond.IsString = true;
                    cond.IsStringLike = true;
                    // For 'it''s' the stored text is it's; unquoted static text such as a number
                    // is kept as written.
                    cond.StringValue = ParseStringLiteral(rightRaw);
                    cond.Value = cond.StringValue;
                    Add(list, cond);
                }
                else
                {
                    // Equality/inequality/relational: at least one side may be a column.
                    if (right.Type == ComparisonSideType.Static)
                    {
                        object rightValue = right.StaticValue;
                        DateTime dt;
                        if (TryToDateTime(rightValue, out dt))
                        {
                            cond.IsDate = true;
                            cond.ExpectedDate = NormalizeDateTime(dt);
                            cond.Value = cond.ExpectedDate;
                        }
                        else
                        {
                            bool b;
                            // A decimal never passes TryToBool, so "Flag = 1" becomes a numeric
                            // comparison, not a boolean one.
                            if (TryToBool(rightValue, out b))
                            {
                                cond.IsBoolean = true;
                                cond.ExpectedBool = b;
                                cond.Value = b;
                            }
                            else
                            {
                                decimal num;
                                if (TryToDecimal(rightValue, out num))
                                {
                                    cond.IsNumeric = true;
                                    cond.ExpectedNumber = num;
                                    cond.Value = num;
                                }
                                else
                                {
                                    cond.IsString = true;
                                    cond.StringValue = Convert.ToString(rightValue, CultureInfo.InvariantCulture);
                                    cond.Value = cond.StringValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Column on the right side → flag so evaluator uses right.ColumnName
                        cond.Value = right.ColumnName;
                    }

                    Add(list, cond);
                }

                i++;
            }

            return list;
        }

        private static void Add(List<RowFilterCondition> list, RowFilterCondition c)
        {
            list.Add(c);
        }

        /// <summary>
        /// Splits on ';' and on the word OR (any case) with whitespace or a string edge on both
        /// sides. Both are ignored inside single or double quotes. A doubled quote is skipped as an
        /// escape, so quote state does not flip. Each item carries true when an OR stands before or
        /// after it. For example "a=1 OR b=2;c=3" gives (a=1,true), (b=2,true), (c=3,false).
        /// </summary>
        private static List<Tuple<string, bool>> SplitConditionsRespectingParens(string s)
        {
            var parts = new List<Tuple<string, bool>>();
            int start = 0;
            bool inSingleQuote = false;
            bool inDoubleQuote = false;
            // Records whether the piece now being collected began right after an OR.
            bool nextIsOr = false;

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                // Handle single quotes
                if (c == '\'' && !inDoubleQuote)
                {
                    // Check for escaped quote: '' means literal '
                    if (i + 1 < s.Length && s[i + 1] == '\'')
                    {
                        // A doubled quote is stepped over as a pair, so quote state does not
                        // change; outside quotes this also means an empty literal '' leaves the
                        // state unchanged.
                        i++; // skip next quote
                        continue;
                    }

                    inSingleQuote = !inSingleQuote;
                }
                // Handle double quotes
                else if (c == '"' && !inSingleQuote)
                {
                    // Check for escaped quote: "" means literal "
                    if (i + 1 < s.Length && s[i + 1] == '"')
                    {
                        i++; // skip next quote
                        continue;
                    }

                    inDoubleQuote = !inDoubleQuote;
                }

                // Separators count only outside both kinds of quote, so a ';' or OR inside 'a;b'
                // or "x OR y" stays part of the value.
                if (inSingleQuote || inDoubleQuote) continue;

                if (c == ';')
                {
                    parts.Add(new Tuple<string, bool>(s.Substring(start, i - start), nextIsOr));
                    start = i + 1;
                    nextIsOr = false;
                }
                else if (c == 'O' || c == 'o')
                {
                    // OR must stand alone: "a=1 OR b=2" splits, but in "COLOR=1" the O before R
                    // follows an L, so nothing happens.
                    if (i + 1 < s.Length && (s[i + 1] == 'R' || s[i + 1] == 'r'))
                    {
                        bool precededBySpace = (i == 0 || char.IsWhiteSpace(s[i - 1]));
                        bool followedBySpace = ((i + 2) >= s.Length || char.IsWhiteSpace(s[i + 2]));

                        if (precededBySpace && followedBySpace)
                        {
                            parts.Add(new Tuple<string, bool>(s.Substring(start, i - start), true));
                            // The scan jumps past the OR and any following whitespace. The
                            // decrement offsets the loop's increment so the next piece's first
                            // character is still examined, including a quote that must toggle
                            // state.
                            i += 2; // Skip the 'OR'
                            while (i < s.Length && char.IsWhiteSpace(s[i])) i++; // Skip whitespace
                            start = i;
                            nextIsOr = true;
                            i--; // Adjust for loop increment
                        }
                    }
                }
            }

            // Only a non-empty remainder is added, so a trailing ';' or OR produces no empty last
            // piece.
            if (start < s.Length)
                parts.Add(new Tuple<string, bool>(s.Substring(start), nextIsOr));

            return parts;
        }

        // ===== Literal/ coercion helpers =====

        private static string[] ParseInList(string raw)
        {
            // Scans the IN list one character at a time. A quoted item runs to its closing quote,
            // with doubled quotes kept as one quote. An unquoted item runs to the next ',' or ')'
            // and is trimmed. Parentheses, commas and whitespace between items are skipped.
            // "('a,b', c)" gives a,b and c, and "()" gives an empty array.
            var results = new List<string>();
            int i = 0;
            while (i < raw.Length)
            {
                char c = raw[i];
                if (c == '\'' || c == '"')
                {
                    char q = c;
                    i++; // skip opening quote
                    var sb = new StringBuilder();
                    // An item whose closing quote is missing takes the rest of the text.
                    while (i < raw.Length)
                    {
                        char cc = raw[i];
                        if (cc == q)
                        {
                            // Check if this is an escaped quote ('' or "")
                            if (i + 1 < raw.Length && raw[i + 1] == q)
                            {
                                sb.Append(q);
                                i += 2; // skip both quotes
                                continue;
                            }

                            i++; // skip closing quote
                            break;
                        }

                        sb.Append(cc);
                        i++;
                    }

                    results.Add(sb.ToString());
                    continue;
                }

                if (c != '(' && c != ')' && c != ',' && !char.IsWhiteSpace(c))
                {
                    int st = i;
                    while (i < raw.Length && raw[i] != ',' && raw[i] != ')') i++;
                    results.Add(raw.Substring(st, i - st).Trim());
                    continue;
                }

                i++;
            }

            return results.ToArray();
        }

        private static object ParseLiteral(string token)
        {
            // The checks run in order: the word null, quoted text, decimal, bool, exact date. So
            // "1" is always a number and never a bool, and anything unmatched comes back as the
            // trimmed raw text. Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(token)) return token;
            string t = token.Trim();

            if (string.Equals(t, "null", StringComparison.OrdinalIgnoreCase)) return null;

            if ((t.StartsWith("'") && t.EndsWith("'")) || (t.StartsWith("\"") && t.EndsWith("\"")))
                return ParseStringLiteral(t);

            decimal num;
            if (decimal.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                return num;

            bool b;
            if (bool.TryParse(t, out b))
                return b;

            DateTime dt;
            if (DateTime.TryParseExact(t, _fmts, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt))
                return dt;

            // Fallback to raw string (unquoted)
            return t;
        }

        private static string ParseStringLiteral(string token)
        {
            // Removes one pair of matching outer quotes and collapses doubled quotes of that kind
            // inside. Text without a matching pair, such as a lone quote or 'abc, is returned
            // trimmed but otherwise as is.
            if (string.IsNullOrEmpty(token)) return token;

            string t = token.Trim();
            // Must have at least 2 chars for quotes (e.g. '')
            if (t.Length < 2) return t;

            // Check for single quotes with proper escape handling
            // The entire string must START with ' and END with '
            if (t[0] == '\'' && t[t.Length - 1] == '\'')
            {
                // Extract content between outermost quotes
                string content = t.Substring(1, t.Length - 2);
                // Convert doubled single quotes to single quote
                return content.Replace("''", "'");
            }

            // Check for double quotes with proper escape handling
            // The entire string must START with " and END with "
            if (t[0] == '"' && t[t.Length - 1] == '"')
            {
                // Extract content between outermost quotes
                string content = t.Substring(1, t.Length - 2);
                // Convert doubled double quotes to double quote
                return content.Replace("\"\"", "\"");
            }

            return t;
        }

        private static bool TryToDecimal(object v, out decimal d)
        {
            // Within Parse the inputs come from ParseLiteral, so they are decimals, bools,
            // DateTimes, strings or null; null fails every test and returns false.
            if (v is decimal)
            {
                d = (decimal)v;
                return true;
            }

            if (v is int)
            {
                d = (int)v;
                return true;
            }

            if (v is long)
            {
                d = (long)v;
                return true;
            }

            if (v is double)
            {
                d = (decimal)(double)v;
                return true;
            }

            if (v is float)
            {
                d = (decimal)(float)v;
                return true;
            }

            // Bool is never treated as a number
            if (v is bool)
            {
                // This check is needed because bool is IConvertible, and the general conversion
                // below would turn true into 1.
                d = 0;
                return false;
            }

            if (v is string)
            {
                string s = (string)v;
                // Strings try the invariant culture first and then the current culture.
                if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return true;
                if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) return true;
                d = 0;
                return false;
            }

            var ic = v as IConvertible;
            if (ic != null)
            {
                try
                {
                    // A DateTime reaches this point, the conversion throws, and the empty catch
                    // turns that into a false result.
                    d = Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                    return true;
                }
                catch
                {
                }
            }

            d = 0;
            return false;
        }

        private static bool TryToBool(object v, out bool b)
        {
            // Only real bools and the strings bool.TryParse accepts count here; numbers such as 1
            // or 0 never become booleans.
            if (v is bool)
            {
                b = (bool)v;
                return true;
            }

            if (v is string)
                return bool.TryParse((string)v, out b);
            b = false;
            return false;
        }

        private static bool TryToDateTime(object v, out DateTime dt)
        {
            // Strings try the exact formats first, which yield UTC values, then a general
            // invariant parse that keeps whatever zone kind the text implies. Other types,
            // decimals included, never count as dates.
            if (v is DateTime)
            {
                dt = (DateTime)v;
                return true;
            }

            if (v is string)
            {
                string s = (string)v;
                if (DateTime.TryParseExact(s, _fmts, CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt))
                    return true;
                if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt))
                    return true;
            }

            dt = default(DateTime);
            return false;
        }

        private static DateTime NormalizeDateTime(DateTime dt)
        {
            // Every expected date leaves as UTC. An unspecified value is relabelled as UTC without
            // shifting its clock time, while a local value is converted.
            if (dt.Kind == DateTimeKind.Unspecified)
                return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
            if (dt.Kind == DateTimeKind.Local)
                return dt.ToUniversalTime();
            return dt;
        }

        private static MatchOperator ToMatchOperator(string op)
        {
            // Matching ignores case. like maps to the same operator as contains and not like to
            // its negation, and != and <> are equivalent.
            string s = op.ToLowerInvariant();

            if (s == "=") return MatchOperator.Eq;
            if (s == "!=") return MatchOperator.NotEq;
            if (s == "<>") return MatchOperator.NotEq;
            if (s == ">") return MatchOperator.Gt;
            if (s == "<") return MatchOperator.Lt;
            if (s == ">=") return MatchOperator.GtEq;
            if (s == "<=") return MatchOperator.LtEq;
            if (s == "startswith") return MatchOperator.StartsWith;
            if (s == "endswith") return MatchOperator.EndsWith;
            if (s == "contains" || s == "like") return MatchOperator.Contains;
            if (s == "not like") return MatchOperator.NotContains;
            if (s == "regx2") return MatchOperator.RegX;
            if (s == "not regx2") return MatchOperator.NotRegX;
            if (s == "in") return MatchOperator.In;
            if (s == "not in") return MatchOperator.NotIn;
            if (s == "between") return MatchOperator.Between;

            throw new Exception("Unsupported filter operator: " + op);
        }
    }
}
