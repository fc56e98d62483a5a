/*
 * Turns a JSON query string into a MongoDB query document by deserializing it into a BsonDocument.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Driver;

namespace TelriTor.MongoDB
{
    public class JsonQuery : global::MongoDB.Driver.QueryDocument
    {
        /// <summary>
        /// The string is parsed before the base constructor runs, so malformed JSON fails
        /// construction.
        /// </summary>
        public JsonQuery(string query) : base(BsonSerializer.Deserialize<BsonDocument>(query))
        {
        }
    }
}
