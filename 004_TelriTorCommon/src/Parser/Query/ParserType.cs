namespace TelriTor.Common.Parser.Query
{
    /// <summary>
    /// Defines the query parser type
    /// </summary>
    public enum ParserType
    {
        /// <summary>
        /// SQL parser type
        /// </summary>
        AmazonDynamoDBSQL = 1,

        /// <summary>
        /// Values 1 to 3 line up with NoSQLType for the same store, but 4 here is SQL, not Json.
        /// </summary>
        AzureTableStorageSQL = 2,

        MongoDBSQL = 3,

        SQL = 4,

        OdbcSQL =5,

        Soql = 6,

        // Other names of the SQL parser, for reading the table name of a query.
        StageQuery = SQL,
        DefaultSqlParser = SQL
    }
}
