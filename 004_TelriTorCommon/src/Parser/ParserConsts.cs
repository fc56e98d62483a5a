/*
 * String constants for the query parser: grammar file names per backend, the symbol names the
 * grammar gives to identifiers and literal kinds, operator symbol names, and keyword texts.
 * ExpressionValue and QueryToken compare token symbol names against the Id and literal names, and
 * FilterCondition.ParseOperator maps the Op names to OperatorType values.
 */
namespace TelriTor.Common.Parser
{
    public class ParserConsts
    {
        /// <summary>
        /// File names of the compiled grammar tables, one per SQL dialect; they carry no folder
        /// part.
        /// </summary>
        public const string AmazonSQLGrammer = "amazon-dynamodb-sql.cgt";
        public const string AzureSQLGrammer = "azure-tablestorage-sql.cgt";
        public const string MongoDBSQLGrammer = "mongodb-sql.cgt";
        public const string OdbcSQLGrammer = "odbc-sql.cgt";
        public const string AnsiSQLGrammer = "SQL-ANSI-89.cgt";


        /// <summary>
        /// Symbol names as the grammar reports them; callers compare them with == against
        /// Symbol.Name, so case must match exactly.
        /// </summary>
        public const string IdToken = "Id";
        public const string StringLiteral = "StringLiteral";
        public const string IntegerLiteral = "IntegerLiteral";
        public const string RealLiteral = "RealLiteral";
        public const string DateTimeLiteral = "DateTimeLiteral";
        public const string GuidLiteral = "GuidLiteral";
        public const string BoolLiteral = "BoolLiteral";
        #region "--CONSTANTS--"
        /// <summary>
        /// Operator symbol names, matched exactly by FilterCondition.ParseOperator; an Op name
        /// added here without a branch there makes that method throw.
        /// </summary>
        internal const string OpBetween = "OpBetween";
        internal const string OpNotBetween = "OpNotBetween";
        internal const string OpOr = "OpOr";
        internal const string OpNot = "OpNot";
        internal const string OpAnd = "OpAnd";
        internal const string OpEq = "OpEq";
        internal const string OpNotEq = "OpNotEq";
        internal const string OpGt = "OpGt";
        internal const string OpGtEq = "OpGtEq";
        internal const string OpLt = "OpLt";
        internal const string OpLtEq = "OpLtEq";
        internal const string OpIsNull = "OpIsNull";
        internal const string OpIsNotNull = "OpIsNotNull";
        internal const string OpBeginsWith = "OpBeginsWith";
        internal const string OpContains = "OpContains";
        internal const string OpNotContains = "OpNotContains";
        internal const string OpIn = "OpIn";
        internal const string OpNotIn = "OpNotIn";
        internal const string OpLike = "OpLike";
        internal const string OpNotLike = "OpNotLike";
        internal const string KWSelect = "SELECT";
        internal const string KWWhere = "WHERE";
        public const string KWFrom = "FROM";
        internal const string KWTop = "TOP";
        internal const string KWLimit = "LIMIT";
        internal const string KWAs = "AS";
        internal const string KWOrder = "ORDER";
        internal const string KWBy = "BY";
        internal const string KWAsc = "ASC";
        internal const string KWDesc = "DESC";
        public const string KWWith = "WITH";
        public const string KWScan = "SCAN";
        public const string KWQuery = "QUERY";
        public const string KWIndex = "INDEX";
        /// <summary>
        /// Holds the same text as KWLimit, so comparing token text cannot tell the two apart.
        /// </summary>
        public const string KWScanLimit = "LIMIT";

        public const string KWConsistentRead = "CONSISTENT_READ";
        public const string KWSegments = "SEGMENTS";
        public const string KWScanIndexForward = "SCAN_INDEX_FORWARD";


        #endregion
    }
}
