namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// Messages of the errors SelectQuery raises.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// These are user-facing texts, one per place in the SELECT statement where reading can
        /// fail: the start, TOP, the column list, FROM, the options and WHERE.
        /// </summary>
        public const string egtDMLStrErrSELinvalQuery = "Invalid query. The query must start with SELECT.";
        public const string egtDMLStrErrSELexpectStar = "Expected * or a column list after SELECT.";
        public const string egtDMLStrErrTOPexpectNum = "Expected a number after TOP.";
        public const string egtDMLStrErrSELnoColFound = "No column found in the SELECT list.";
        public const string egtDMLStrErrSELexpectCol = "Expected a comma and a column, or FROM.";
        public const string egtDMLStrErrSELexpectTableName = "Expected a table name after FROM.";
        public const string egtDMLStrErrSELinvalidOpt = "Expected WHERE, ORDER BY, LIMIT or WITH after the table name.";
        public const string egtDMLStrErrSELinvalidClause = "Invalid clause or clause out of order.";
        public const string egtDMLStrErrSELinvalidWhereClause = "The WHERE clause is empty.";
        /// <summary>
        /// These are for literals whose text does not parse as a date or GUID.
        /// </summary>
        public const string egtSQLUDINvaliDateFormat = "Invalid date format.";
        public const string egtSQLUDINvaliGUIDFormat = "Invalid GUID format.";
    }
}
