using System;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;

namespace TelriTor.AWS.Storage
{
    /// <summary>
    /// The NoSQL factory for Amazon DynamoDB: its helper, context, items and attributes
    /// (002/src/DynamoDB), on the connection's AWS account or local endpoint.
    /// </summary>
    public class AmazonNoSQLFactory : INoSQLFactory
    {
        /// <summary>
        /// typeName is ignored; the call forwards with AmazonDynamoDB.
        /// </summary>
        [Obsolete("Use other override instead")]
        public INoSQLColumn CreateNoSQLColumn(string typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            return CreateNoSQLColumn(NoSQLType.AmazonDynamoDB, colName, dataType, value, options);
        }

        public INoSQLColumn CreateNoSQLColumn(NoSQLType typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            // dataType and options are ignored; the column holds only its name and value.
            return new AmazonDynamoDBColumn(colName, value);
        }

        public INoSQLEntity CreateNoSQLEntity(NoSQLType typeName)
        {
            return new AmazonDynamoDBEntity();
        }

        public INoSQLContext CreateNoSQLContext(string typeName, INoSQLHelper helper)
        {
            // The helper must be an AmazonDynamoDBHelper, or the cast throws InvalidCastException.
            return new AmazonDynamoDBContext((AmazonDynamoDBHelper)helper);
        }

        public INoSQLHelper CreateNoSQLHelper(string typeName, ICloudStorageConnection connection)
        {
            // The connection must be an AmazonStorageConnection, or the cast throws
            // InvalidCastException.
            return new AmazonDynamoDBHelper((AmazonStorageConnection)connection, this);
        }

        public string GetNoSQLEntityQueryHelp(string typeName)
        {
            // The same help page is given for every typeName.
            return "https://telritor.example/links/?id=ssis_powerpack_help&src=amazondynamodbsource_query";
        }

        public ParserType GetParserType(string typeName)
        {
            return ParserType.AmazonDynamoDBSQL;
        }
    }
}
