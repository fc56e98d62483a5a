namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// Grammar symbol names (and, for the SOQ operators and AND/OR, their text) that SelectQuery
    /// tests tokens against. Names the grammar shares with ParserConsts come from there.
    /// </summary>
    internal static class SymbolConstants
    {
        public const string SELECT = ParserConsts.KWSelect;
        public const string TOP = ParserConsts.KWTop;
        public const string STARTREFER = ParserConsts.KWFrom;
        public const string WHERE = ParserConsts.KWWhere;
        public const string AS = ParserConsts.KWAs;
        public const string ORDERBY = ParserConsts.KWOrder;
        public const string KEYWORD = ParserConsts.KWBy;
        public const string LMTROW = ParserConsts.KWLimit;
        public const string OPTIONS = ParserConsts.KWWith;
        public const string SORTASC = ParserConsts.KWAsc;
        public const string SORTDESC = ParserConsts.KWDesc;
        /// <summary>
        /// Only the comma separates list items. ParserConsts has no name for it.
        /// </summary>
        public const string DELIM = ",";

        public const string ID = ParserConsts.IdToken;
        public const string NUMLITERAL = ParserConsts.IntegerLiteral;
        public const string DECLITERAL = ParserConsts.RealLiteral;
        public const string STRLIT = ParserConsts.StringLiteral;
        public const string DATELITERAL = ParserConsts.DateTimeLiteral;
        public const string BOOLLITERAL = ParserConsts.BoolLiteral;
        public const string GUDLIT = ParserConsts.GuidLiteral;

        public const string AND = ParserConsts.OpAnd;
        public const string OR = ParserConsts.OpOr;
        public const string NOT = ParserConsts.OpNot;
        /// <summary>
        /// The plain texts sit beside the grammar names above, so a token can be matched either by
        /// symbol name or by its text.
        /// </summary>
        public const string SOQAND = "AND";
        public const string SOQOR = "OR";
        public const string SOQNOT = "NOT";

        public const string SOQEQ = ParserConsts.OpEq;
        /// <summary>
        /// There are two spellings of not-equal. A test needs both to accept either form.
        /// </summary>
        public const string SOQNOTEQ1 = "<>";
        public const string SOQNOTEQ2 = "!=";
        public const string SOQTHAN = ParserConsts.OpGt;
        /// <summary>
        /// Each comparison has a grammar name and a plain text. The two forms of greater-or-equal
        /// here are both plain texts.
        /// </summary>
        public const string SOQQT = ">";
        public const string SOQLTHAN = ParserConsts.OpLt;
        public const string SOQLT = "<";
        public const string SOQGEQ = ">=";
        public const string SOQELT = ParserConsts.OpLtEq;
        public const string SOQLEQ = "<=";

        /// <summary>
        /// IN and LIKE appear as words. The CLAUSE names below are the grammar symbols for the
        /// whole operator, NOT forms included.
        /// </summary>
        public const string IN = "IN";
        public const string LIKE = "LIKE";
        public const string INCLAUSE = ParserConsts.OpIn;
        public const string NOTINCLAUSE = ParserConsts.OpNotIn;
        public const string LIKECLAUSE = ParserConsts.OpLike;
        public const string NOTLIKECLAUSE = ParserConsts.OpNotLike;
    }
}
