/*
 * Wraps a MongoDB driver collection of BSON documents, keeping the handle passed to its
 * constructor.
 */
using MongoDB.Bson;
using MongoDB.Driver;

namespace TelriTor.MongoDB
{
    public class MongoCollection
    {
        private IMongoCollection<BsonDocument> collection;

        public MongoCollection(IMongoCollection<BsonDocument> tbl)
        {
            this.collection = tbl;
        }
    }
}
