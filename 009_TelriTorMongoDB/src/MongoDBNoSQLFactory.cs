/*
 * Creates the MongoDB versions of the NoSQL column, entity, context and helper objects, and
 * ignores the type name argument in each method. The helper is built from a MongoDBConnection and
 * this factory. The context takes the helper and the helper's connection, and the casts require a
 * MongoDBHelper and a MongoDBConnection. The query help text and the parser type are fixed.
 */
using System;
using MongoTestSupport;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;

namespace TelriTor.MongoDB
{
    public class MongoDBNoSQLFactory : INoSQLFactory
    {
        [Obsolete("Use other override instead")]
        public INoSQLColumn CreateNoSQLColumn(string typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            // When options is null, binary data defaults to not being emitted as Base64. The
            // string type name is replaced by NoSQLType.MongoDB in the call below.
            if (options == null)
            {
                options = new MongoDBColumnOptions(){OutputBinaryDataAsBase64 = false };
            }
            return CreateNoSQLColumn(NoSQLType.MongoDB, colName, dataType, value, options);
        }

        public INoSQLColumn CreateNoSQLColumn(NoSQLType typeName, string colName, object dataType, object value, NoSqlColumnOptions options)
        {
            // dataType is unboxed as a BsonType before the column is built.
            return new MongoNoSqlColumn(colName, (global::MongoDB.Bson.BsonType)dataType, value, options);
        }

        public INoSQLEntity CreateNoSQLEntity(NoSQLType typeName)
        {
            // Each call returns a new entity over an empty BsonDocument, with QuerySpecs built
            // from null.
            return new MongoDBTableEntity(new global::MongoDB.Bson.BsonDocument(), new QuerySpecs(null));
        }

        public INoSQLContext CreateNoSQLContext(string typeName, INoSQLHelper helper)
        {
            return new MongoDBContext((MongoDBConnection)helper.Connection, (MongoDBHelper)helper);
        }

        public INoSQLHelper CreateNoSQLHelper(string typeName, ICloudStorageConnection connection)
        {
            return new MongoDBHelper((MongoDBConnection)connection, this);
        }

        public string GetNoSQLEntityQueryHelp(string typeName)
        {
            return @"db.runCommand( { listCollections: 1 } )
or
db.getCollectionNames()
or
db.customers.find()
or
db.customers.find({ name: {last: {$gt: 'Pop'} } })";
        }

        public ParserType GetParserType(string typeName)
        {
            // Every type name falls to the default case and yields ParserType.MongoDBSQL.
            switch (typeName)
            {
                default:
                    return ParserType.MongoDBSQL;
            }
        }
    }
}
