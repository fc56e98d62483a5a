/*
 * Declares a factory that builds NoSQL columns, entities, contexts and helpers for a store type,
 * and gives query help text and the parser type for a store. NoSQLType lists the stores.
 */
using System;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.NoSql
{
    public interface INoSQLFactory
    {
        /// <summary>
        /// Calls to this string-typed overload are flagged as obsolete; the NoSQLType overload
        /// below also lets options be left out, defaulting to null.
        /// </summary>
        [Obsolete("Use other override method which takes NoSQLType as parameter")]
        INoSQLColumn CreateNoSQLColumn(string typeName, string colName, object dataType,
            object value, NoSqlColumnOptions options);

        INoSQLColumn CreateNoSQLColumn(NoSQLType typeName,
            string colName, object dataType,
            object value, NoSqlColumnOptions options = null);

        INoSQLEntity CreateNoSQLEntity(NoSQLType typeName);
        INoSQLContext CreateNoSQLContext(string typeName, INoSQLHelper helper);

        INoSQLHelper CreateNoSQLHelper(string typeName, ICloudStorageConnection connection);

        string GetNoSQLEntityQueryHelp(string typeName);
        

        ParserType GetParserType(string typeName);
    }

    /// <summary>
    /// Numbering starts at 1, so a zero NoSQLType matches no named member.
    /// </summary>
    public enum NoSQLType
    {
        AmazonDynamoDB = 1,
        AzureTableStorage = 2,
        MongoDB = 3,
        Json = 4,
        Dynamics = 5
    }
}
