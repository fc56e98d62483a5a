namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// Fixed texts SelectQuery reads and writes: option syntax, operator forms the symbol tests
    /// accept, and the OData forms a table-storage filter is written in.
    /// </summary>
    internal static class TextInfo
    {
        public const string OptionEqualSign = "=";
        public const string OptionsDelimiter = ",";

        public const string FilterClause_Eq = "=";
        public const string FilterClause_NotEq_Alt = ParserConsts.OpNotEq;
        public const string FilterClause_GtEq = ParserConsts.OpGtEq;

        public const string QteLiteral = "'\"";
        public const string Literal_Prefix_DateTime = "datetime";
        public const string Literal_Prefix_Guid = "guid";
        public const string Literal_Suffix_Utc = "Z";
        public const string Literal_Suffix_Numeric = "L";
        public const string Format_RoundTripDateTime = "o";

        public const string OData_And = " and ";
        public const string OData_Or = " or ";
        public const string OData_Eq = " eq ";
        public const string OData_Ne = " ne ";
        public const string OData_Gt = " gt ";
        public const string OData_Ge = " ge ";
        public const string OData_Lt = " lt ";
        public const string OData_Le = " le ";
    }
}
