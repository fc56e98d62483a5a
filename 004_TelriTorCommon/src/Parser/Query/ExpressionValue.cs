/*
 * Turns parser tokens into typed operands and assembles them into a tree of filter conditions.
 * ExpressionValue classifies a QueryToken by its symbol name as literal, identifier or keyword
 * and, for literals, converts the text to a double, a bool or an unquoted string. FilterCondition
 * is one node: either a single comparison, built by SetConditionParts from two operands or from an
 * operand plus a value list, or a group of child conditions linked back through Parent.
 * GetAttrName, GetValue and GetValues read a comparison back out, and the ToString overloads
 * render the tree with indentation by depth.
 */
using System.Collections.Generic;
using System.Text;

namespace TelriTor.Common.Parser.Query
{
    public class ExpressionValue
    {
        /// <summary>
        /// A null token is accepted: InnerValue stays null and TokenType and LiteralType keep their
        /// default values, but reading Text, TextNoQuotes or Value then throws
        /// NullReferenceException.
        /// </summary>
        public ExpressionValue(QueryToken token)
        {
            InnerValue = token;
            if (token == null)
                return;
            var name = InnerValue.Symbol.Name;
            // DateTimeLiteral and GuidLiteral are classed as literals here, as QueryToken.IsLiteral
            // counts DateTimeLiteral as a literal.
            if (name == ParserConsts.IntegerLiteral || name == ParserConsts.StringLiteral ||
                name == ParserConsts.RealLiteral || name == ParserConsts.BoolLiteral ||
                name == ParserConsts.DateTimeLiteral || name == ParserConsts.GuidLiteral)
                TokenType = TokenType.Literal;
            else if (name == ParserConsts.IdToken)
                TokenType = TokenType.Id;
            else
                TokenType = TokenType.Keyword;
            // Only literals get a LiteralType; DateTimeLiteral and GuidLiteral have no case in the
            // switch, so they keep the default LiteralType.
            if (TokenType != TokenType.Literal)
                return;
            switch (name)
            {
                case ParserConsts.StringLiteral:
                    LiteralType = LiteralType.String;
                    break;
                case ParserConsts.RealLiteral:
                case ParserConsts.IntegerLiteral:
                    LiteralType = LiteralType.Numeric;
                    break;
                case ParserConsts.BoolLiteral:
                    LiteralType = LiteralType.Bool;
                    break;
            }
        }

        private TokenType _tokenType;
        private LiteralType _literalType;
        private QueryToken _innerValue;

        public TokenType TokenType
        {
            get { return _tokenType; }
            private set { _tokenType = value; }
        }

        public LiteralType LiteralType
        {
            get { return _literalType; }
            private set { _literalType = value; }
        }

        public QueryToken InnerValue
        {
            get { return _innerValue; }
            private set { _innerValue = value; }
        }

        public string Text
        {
            get { return InnerValue.Text; }
        }

        /// <summary>
        /// For example the text 'abc' gives abc and '' gives an empty string; the text of a
        /// non-string literal is returned unchanged.
        /// </summary>
        public string TextNoQuotes
        {
            get
            {
                // Quotes are stripped only when the text starts with a quote and is at least
                // two characters long, and a closing character is dropped without checking it matches.
                if (LiteralType == LiteralType.String && InnerValue.Text != null && InnerValue.Text.Length >= 2 &&
                    InnerValue.Text.IndexOfAny(new[] { '\'', '"' }) == 0)
                    return InnerValue.Text.Substring(1, InnerValue.Text.Length - 2);
                return InnerValue.Text;
            }
        }

        public object Value
        {
            get
            {
                // Numbers are parsed with the invariant culture, so 1.5 reads the same on any
                // machine, and an IntegerLiteral such as 12 also comes back as the double 12.0.
                // Bool text goes through Convert.ToBoolean, which takes True or False in any case
                // and throws FormatException on anything else.
                if (LiteralType == LiteralType.Numeric)
                    return System.Convert.ToDouble(Text, System.Globalization.CultureInfo.InvariantCulture);
                else if (LiteralType == LiteralType.Bool)
                    return System.Convert.ToBoolean(Text);
                // Strings, dates, GUIDs, identifiers and keywords all end here, as text with
                // quotes stripped only for string literals.
                return TextNoQuotes;
            }
        }
    }

    /// <summary>
    /// A node of the WHERE tree. A leaf holds a comparison in _part1, _part2 or ValueList together
    /// with Operator; a group holds child nodes in InnerConditions. NextOperation is the AND, OR or
    /// NOT rendered after this node.
    /// </summary>
    public class FilterCondition
    {
        public List<FilterCondition> InnerConditions = new List<FilterCondition>();
        /// <summary>
        /// Raw tokens of the comparison, read only by the rendering methods; parenthesis tokens are
        /// mostly skipped there.
        /// </summary>
        public List<QueryToken> Tokens = new List<QueryToken>();
        /// <summary>
        /// Operands for BETWEEN, NOT BETWEEN, IN and NOT IN; null until the list overload of
        /// SetConditionParts runs.
        /// </summary>
        public List<ExpressionValue> ValueList;
        public OperatorType Operator;
        public LogicalOperatorType NextOperation;

        //Not all fields may be used at same time but avoiding over engineered
        private ExpressionValue _part1;
        private ExpressionValue _part2;
        /// <summary>
        /// Backs Level only; the ToString methods compute depth from the Parent chain instead.
        /// </summary>
        private int _level;
        public FilterCondition Parent;

        public FilterCondition()
        {
        }
        /// <summary>
        /// op must not be null, since its Symbol is read to pick the operator.
        /// </summary>
        public FilterCondition(QueryToken part1, QueryToken part2, QueryToken op)
        {
            SetConditionParts(part1, part2, op);
        }
        /// <summary>
        /// Sets only the back link; the caller must also add the node to the parent's
        /// InnerConditions for it to be rendered.
        /// </summary>
        public FilterCondition(FilterCondition parentCond)
        {
            Parent = parentCond;
        }


        public int Level { get { return _level; } set { _level = value; } }

        /// <summary>
        /// Flat rendering that keeps parenthesis tokens, though each child is rendered through the
        /// indented ToString().
        /// </summary>
        public string ToString1()
        {
            StringBuilder sb = new StringBuilder();
            if (Tokens.Count > 0)
            {
                foreach (var tok in Tokens)
                {
                    sb.Append(" " + tok.Text);
                }
                if (NextOperation != LogicalOperatorType.None)
                    sb.Append(" " + NextOperation.ToString());
            }
            if (InnerConditions.Count > 0)
            {
                sb.Append(" (");
                foreach (var subCond in InnerConditions)
                {
                    sb.Append(subCond.ToString());
                }

                if (Tokens.Count == 0 && NextOperation != LogicalOperatorType.None)
                    sb.Append(" ) " + NextOperation + " ");
                else
                    sb.Append(") ");
            }

            return sb.ToString();
        }

        public override string ToString()
        {
            return ToString(true);
        }
        /// <summary>
        /// With indent false the text stays on one line; with indent true every token, not just the
        /// first, is prefixed by as many spaces as the node's depth, and each group's brackets get
        /// their own lines ending in CRLF.
        /// </summary>
        public string ToString(bool indent)
        {
            StringBuilder sb = new StringBuilder();
            int level = GetLevel();
            if (Tokens.Count > 0)
            {
                int atLevelCnt = 0;
                foreach (var tok in Tokens)
                {
                    // Parenthesis tokens are dropped, except for IN and NOT IN after the first
                    // kept token, so a IN ( 1 , 2 ) keeps its list brackets while ( a = 1 ) loses
                    // them.
                    bool isInOperator = Operator == OperatorType.In || Operator == OperatorType.NotIn;
                    if (!(isInOperator && atLevelCnt > 0) && (tok.Text == "(" || tok.Text == ")"))
                        continue;

                    string seperator = " ";
                    // atLevelCnt counts kept tokens, so for x BETWEEN 1 AND 5 the third one, 1, is
                    // followed by <--.
                    if (Operator == OperatorType.Between || Operator == OperatorType.NotBetween)
                        if (atLevelCnt == 2)
                            seperator = " <--";

                    if (indent)
                        sb.Append(PadFill(level) + tok.Text + seperator);
                    else
                        sb.Append(tok.Text + seperator);
                    atLevelCnt++;
                }

                if (NextOperation != LogicalOperatorType.None)
                    sb.Append(" " + NextOperation.ToString());
            }
            if (InnerConditions.Count > 0)
            {
                // Children render recursively, each computing its own depth through GetLevel.
                if (indent)
                    sb.AppendFormat("{0}(\r\n", PadFill(level));
                else
                    sb.Append(" (");
                foreach (FilterCondition subCond in InnerConditions)
                {
                    sb.Append(subCond.ToString(indent));
                }

                // A group writes its NextOperation after the closing bracket only when it has no
                // tokens of its own; otherwise it was already written after the tokens.
                if (Tokens.Count == 0 && NextOperation != LogicalOperatorType.None)
                {
                    if (indent)
                        sb.AppendFormat("{0}){1}\r\n", PadFill(level), NextOperation);
                    else
                        sb.AppendFormat(") {0} ", NextOperation);
                }
                else
                {
                    if (indent)
                        sb.AppendFormat("{0})\r\n", PadFill(level));
                    else
                        sb.Append(")");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Level 0 gives an empty string, level 3 gives three spaces.
        /// </summary>
        private string PadFill(int level)
        {
            return "".PadLeft(level);
        }

        /// <summary>
        /// Counts ancestors: a root returns 0, its child 1.
        /// </summary>
        private int GetLevel()
        {
            FilterCondition parent = Parent;
            int level = 0;
            while (parent != null)
            {
                level++;
                parent = parent.Parent;
            }
            return level;
        }

        /// <summary>
        /// part2 may be null, giving an ExpressionValue with no token; op may not.
        /// </summary>
        public void SetConditionParts(QueryToken part1, QueryToken part2, QueryToken op)
        {
            _part1 = new ExpressionValue(part1);
            _part2 = new ExpressionValue(part2);
            Operator = ParseOperator(op.Symbol);
        }

        /// <summary>
        /// Used for BETWEEN and IN style operators, whose operands go to ValueList; _part2 is left
        /// as it was, null on a new node.
        /// </summary>
        public void SetConditionParts(QueryToken part1, List<QueryToken> values, QueryToken op)
        {
            _part1 = new ExpressionValue(part1);
            ValueList = new List<ExpressionValue>();
            foreach (QueryToken val in values)
                ValueList.Add(new ExpressionValue(val));

            Operator = ParseOperator(op.Symbol);
        }

        /// <summary>
        /// Names are tested in order and the first match wins; equality and comparison operators
        /// are recognised through SelectQuery helpers rather than by name here. Any other name
        /// throws System.Exception naming the symbol.
        /// </summary>
        public static OperatorType ParseOperator(Engine.Symbol symbol)
        {
            if (symbol.Name == ParserConsts.OpAnd) return OperatorType.And;
            if (symbol.Name == ParserConsts.OpOr) return OperatorType.Or;
            if (symbol.Name == ParserConsts.OpNot) return OperatorType.Not;
            if (symbol.Name == ParserConsts.OpBeginsWith) return OperatorType.BeginsWith;
            if (symbol.Name == ParserConsts.OpBetween) return OperatorType.Between;
            if (symbol.Name == ParserConsts.OpContains) return OperatorType.Contains;
            if (symbol.Name == ParserConsts.OpNotContains) return OperatorType.NotContains;
            if (SelectQuery.IsEq(symbol)) return OperatorType.Equal;
            if (SelectQuery.IsNotEq(symbol)) return OperatorType.NotEqual;
            if (SelectQuery.IsGt(symbol)) return OperatorType.GreaterThan;
            if (SelectQuery.IsGtEq(symbol)) return OperatorType.GreaterThanEqual;
            if (SelectQuery.IsLt(symbol)) return OperatorType.LessThan;
            if (SelectQuery.IsLtEq(symbol)) return OperatorType.LessThanEqual;
            if (symbol.Name == ParserConsts.OpIsNull) return OperatorType.IsNull;
            if (symbol.Name == ParserConsts.OpIsNotNull) return OperatorType.IsNotNull;
            if (symbol.Name == ParserConsts.OpBeginsWith) return OperatorType.BeginsWith;
            if (symbol.Name == ParserConsts.OpLike) return OperatorType.Like;
            if (symbol.Name == ParserConsts.OpNotLike) return OperatorType.NotLike;
            if (symbol.Name == ParserConsts.OpContains) return OperatorType.Contains;
            if (symbol.Name == ParserConsts.OpNotContains) return OperatorType.NotContains;
            if (symbol.Name == ParserConsts.OpIn) return OperatorType.In;
            if (symbol.Name == ParserConsts.OpNotIn) return OperatorType.NotIn;
            if (symbol.Name == ParserConsts.OpBetween) return OperatorType.Between;
            if (symbol.Name == ParserConsts.OpNotBetween) return OperatorType.NotBetween;



            throw new System.Exception("Unknown Operator :" + symbol.Name);
        }

        /// <summary>
        /// Only AND, OR and NOT are accepted, each recognised by a SelectQuery helper; anything
        /// else throws.
        /// </summary>
        public static LogicalOperatorType ParseLogicalOperator(Engine.Symbol symbol)
        {
            if (SelectQuery.IsAnd(symbol)) return LogicalOperatorType.And;
            if (SelectQuery.IsOr(symbol)) return LogicalOperatorType.Or;
            if (SelectQuery.IsNot(symbol)) return LogicalOperatorType.Not;
            throw new System.Exception("Unknown Operator :" + symbol.Name);
        }

        /// <summary>
        /// Returns the text of whichever operand is an identifier, checking the left one first, so
        /// b = 'x' and 'x' = b both give b.
        /// </summary>
        public string GetAttrName()
        {
            ExpressionValue value = null;
            if (_part1.TokenType == TokenType.Id)
                value = _part1;
            else if (_part2.TokenType == TokenType.Id)
                value = _part2;
            else
                throw new System.Exception("Cannot find Attribute Name inside OData where clause");
            return value.InnerValue.Text;
        }

        /// <summary>
        /// BETWEEN and IN return ValueList, which is null if the node was built with the
        /// two-operand overload; IS NULL and IS NOT NULL return null; every other operator returns
        /// one value from GetValue, which can throw.
        /// </summary>
        public List<ExpressionValue> GetValues()
        {
            if (Operator == OperatorType.Between || Operator == OperatorType.NotBetween || Operator == OperatorType.In || Operator == OperatorType.NotIn)
                return ValueList;
            if (Operator == OperatorType.IsNull || Operator == OperatorType.IsNotNull)
                return null;
            return new List<ExpressionValue> { GetValue() };
        }

        /// <summary>
        /// Throws System.Exception when neither side is a literal or that keyword.
        /// </summary>
        public ExpressionValue GetValue()
        {
            ExpressionValue value;
            // A literal on either side wins; the keyword test compares its text with "Id" without
            // case.
            if (_part1.TokenType == TokenType.Literal)
                value = _part1;
            else if (_part2.TokenType == TokenType.Literal)
                value = _part2;
            else if (_part2.TokenType == TokenType.Keyword && _part2.Text.ToLowerInvariant() == ParserConsts.IdToken.ToLowerInvariant())
                //Attribute Exist Condition (Special Case where variable is in left sided)
                value = _part2;
            else
                throw new System.Exception("Cannot find value inside condition.");
            return value;
        }
    }
}
