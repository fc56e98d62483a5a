using System;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;

namespace TelriTor.AWS.Storage
{
    /// <summary>
    /// The NoSQL factory for Amazon DynamoDB. The DynamoDB engine (its helper, entities, columns
    /// and context) is in no part, so every object it would create is refused; only the query
    /// parser type is known.
    /// </summary>
    public class AmazonNoSQLFactory : INoSQLFactory
    {
        static NotSupportedException NoEngine()
        {
            return new NotSupportedException("Amazon DynamoDB is not supported: its NoSQL engine is not part of this build.");
        }

        [Obsolete("Use other override instead")]
        public INoSQLColumn CreateNoSQLColumn(string typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            throw NoEngine();
        }

        public INoSQLColumn CreateNoSQLColumn(NoSQLType typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            throw NoEngine();
        }

        public INoSQLEntity CreateNoSQLEntity(NoSQLType typeName)
        {
            throw NoEngine();
        }

        public INoSQLContext CreateNoSQLContext(string typeName, INoSQLHelper helper)
        {
            throw NoEngine();
        }

        public INoSQLHelper CreateNoSQLHelper(string typeName, ICloudStorageConnection connection)
        {
            throw NoEngine();
        }

        public string GetNoSQLEntityQueryHelp(string typeName)
        {
            throw NoEngine();
        }

        public ParserType GetParserType(string typeName)
        {
            return ParserType.AmazonDynamoDBSQL;
        }
    }
}
