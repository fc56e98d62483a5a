/*
 * Routes NoSQL object creation to the factory for one store: Amazon DynamoDB, Azure Table Storage
 * or MongoDB. Each forwarding method resolves a store factory from either a NoSQLType value or a
 * type string, then passes the call on with the same arguments. A new store factory is built on
 * every call, so nothing is kept between calls. GetParserType repeats the same string tests to
 * pick a query parser, so the two lists must change together. Otherwise a name could create
 * objects for one store while its queries are parsed for another.
 */
using TelriTor.AWS.Storage;
using TelriTor.Azure;
using TelriTor.Azure.Storage;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.MongoDB;

namespace TelriTor.PowerPack.Adapter
{
    public class NoSQLFactory : INoSQLFactory
    {
        /// <summary>
        /// This overload takes a type string and resolves it through the string matcher; the newer
        /// overload takes a NoSQLType.
        /// </summary>
        [System.Obsolete("Use other overload function instead")]
        public INoSQLColumn CreateNoSQLColumn(string typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            return GetInstance(typeName).CreateNoSQLColumn(typeName, colName, dataType, value, options);
        }
        /// <summary>
        /// Maps the three handled enum values to their store factories; any other value throws.
        /// </summary>
        private INoSQLFactory GetInstance(NoSQLType typeName)
        {
            switch (typeName)
            {
                case NoSQLType.AmazonDynamoDB:
                    return new AmazonNoSQLFactory();
                case NoSQLType.AzureTableStorage:
                    return new AzureNoSQLFactory();
                case NoSQLType.MongoDB:
                    return new MongoDBNoSQLFactory();
                default:
                    throw new System.Exception("Invalid Type: " + typeName);
            }
        }
        /// <summary>
        /// The store's names and the class names of its components (which the components and
        /// their editors pass) are accepted; matching is case-sensitive. Any other string throws
        /// instead of falling back to a default.
        /// </summary>
        private INoSQLFactory GetInstance(string typeName)
        {
            // The tests run in this order, and the Contains checks match substrings, so the first
            // store named in the string wins. For example, "AzureTableStorageToMongoDB" contains
            // both names but resolves to Azure Table Storage, because that test comes before the
            // MongoDB one.
            if (typeName == "dynamodb" || typeName == "AWSDynamoDB" || typeName.Contains("AmazonDynamoDB"))
                return GetInstance(NoSQLType.AmazonDynamoDB);
            if (typeName == "AzureTableStorage" || typeName == "azure table storage" || typeName.Contains("AzureTableStorage"))
                return GetInstance(NoSQLType.AzureTableStorage);
            if (typeName == "Mongo" || typeName == "mongodb" || typeName.Contains("MongoDB"))
                return GetInstance(NoSQLType.MongoDB);
            throw new System.Exception("Invalid Type: " + typeName);
        }

        public INoSQLColumn CreateNoSQLColumn(NoSQLType typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            return GetInstance(typeName).CreateNoSQLColumn(typeName, colName, dataType, value, options);
        }
        public INoSQLEntity CreateNoSQLEntity(NoSQLType typeName)
        {
            return GetInstance(typeName).CreateNoSQLEntity(typeName);
        }
        public INoSQLContext CreateNoSQLContext(string typeName, INoSQLHelper helper)
        {
            return GetInstance(typeName).CreateNoSQLContext(typeName, helper);
        }
        public INoSQLHelper CreateNoSQLHelper(string typeName, ICloudStorageConnection connection)
        {
            return GetInstance(typeName).CreateNoSQLHelper(typeName, connection);
        }
        public string GetNoSQLEntityQueryHelp(string typeName)
        {
            return GetInstance(typeName).GetNoSQLEntityQueryHelp(typeName);
        }
        public ParserType GetParserType(string typeName)
        {
            // These tests must mirror GetInstance(string), so a string resolved there to a store
            // yields that store's parser here. For example, "AmazonDynamoDBSource" selects
            // DynamoDB in both and gives AmazonDynamoDBSQL here.
            if (typeName == "dynamodb" || typeName == "AWSDynamoDB" || typeName.Contains("AmazonDynamoDB"))
                return ParserType.AmazonDynamoDBSQL;
            if (typeName == "AzureTableStorage" || typeName == "azure table storage" || typeName.Contains("AzureTableStorage"))
                return ParserType.AzureTableStorageSQL;
            if (typeName == "Mongo" || typeName == "mongodb" || typeName.Contains("MongoDB"))
                return ParserType.MongoDBSQL;

            throw new System.Exception("Invalid Type: " + typeName);
        }
    }
}
