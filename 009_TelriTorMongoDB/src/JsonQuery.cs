/*
 * Parses JSON query text into a BsonDocument that becomes this driver query document.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace TelriTor.MongoDB
{
    public class JsonQuery : QueryDocument
    {
        public JsonQuery(string query) : base(BsonSerializer.Deserialize<BsonDocument>(query))
        {
        }
    }
}
