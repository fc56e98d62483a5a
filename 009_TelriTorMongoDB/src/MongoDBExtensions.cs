using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Driver;
using System;
using System.Collections.Generic;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Extensions over the legacy MongoDatabase API for testing whether a collection exists and for
    /// listing collections.
    /// </summary>
    public static class MongoDBExtensions
    {
        /// <summary>
        /// Checks if collection exist (OLD way)
        /// </summary>
        public static bool CollectionExistsLegacy(this IMongoDatabase database, string collectionName)
        {
            // Existence is probed by reading one document; the server raises a command error when
            // the namespace is missing, which is mapped to false below.
            try
            {
                var collection = database.GetCollection<BsonDocument>(collectionName);
                // The empty filter matches any document, so the probe succeeds even on an empty
                // collection and returns true.
                collection.Find(FilterDefinition<BsonDocument>.Empty).FirstOrDefault();
                return true;
            }
            catch (MongoCommandException ex)
            {
                // Two checks are kept for a missing collection: one matches the message text and
                // one matches the numeric code, so either form of the error yields false.
                if (ex.Message.Contains($"'{collectionName}' doesn't exist"))
                    return false;
                if (ex.Code == 26)  // NS not found
                    return false;
                // Any other command failure is rethrown unchanged rather than read as "does not
                // exist".
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks if a collection exists (legacy, MongoDB Fx35 compatible).
        /// </summary>
        public static bool CollectionExistsLegacyViaCommand(this IMongoDatabase db, string collectionName)
        {
            // Reads every collection description first and then scans them, so the cost grows with
            // the number of collections in the database.
            var collections = MongoDBExtensions.ListAllCollectionsLegacy(db);
            foreach (var collection in collections)
            {
                // Comparison ignores case, so "Orders" and "orders" both count as a match.
                if (string.Equals(collection["name"].AsString, collectionName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            // Also reached when the database has no collections.
            return false;
        }

        /// <summary>
        /// Lists known collection (legacy, MongoDB Fx35 compatible via cursor batching).
        /// </summary>
        public static List<BsonDocument> ListAllCollectionsLegacy(IMongoDatabase _database)
        {
            var collections = new List<BsonDocument>();
            // listCollections answers with a cursor. Its first batch is embedded in the reply and
            // later batches need getMore.
            var resp = _database.RunCommand(new CommandDocument("listCollections", 1))["cursor"].AsBsonDocument;
            var olderRes = resp["firstBatch"].AsBsonArray;
            // A cursor id of 0 means the server has no more batches, so the loop below runs only
            // for larger results.
            var cursorId = resp["id"].ToInt64();

            foreach (BsonValue child in olderRes)
            {
                collections.Add(child.AsBsonDocument);
            }

            // Keeps fetching until the server returns cursor id 0. Each batch is appended in
            // server order.
            while (cursorId != 0)
            {
                // getMore targets the special namespace of the listCollections cursor instead of a
                // user collection.
                var GetMoreRes = _database.RunCommand(new CommandDocument{
                    { "getMore", cursorId },
                    { "collection", "$cmd.listCollections" }
                })["cursor"].AsBsonDocument;

                var innerRes = GetMoreRes["nextBatch"].AsBsonArray;
                // The id is refreshed on every round; it must be read before the next iteration or
                // the loop never ends.
                cursorId = GetMoreRes["id"].ToInt64();
                foreach (BsonValue child in innerRes)
                {
                    collections.Add(child.AsBsonDocument);
                }
            }

            return collections;
        }

        /// <summary>
        /// Runs a command document against the database and returns the server's reply.
        /// </summary>
        public static BsonDocument RunCommand(this IMongoDatabase database, CommandDocument command)
        {
            return database.RunCommand<BsonDocument>(new BsonDocumentCommand<BsonDocument>(command));
        }

        public static string ToRawJsonText(this BsonDocument doc, JsonWriterSettings settings)
        {
            return doc.ToJson(settings);
        }

        /// <summary>
        /// Unwraps the shell-style values (ISODate, NumberLong, ...) of JSON text.
        /// </summary>
        public static string DecodeBson(this string json)
        {
            return new MongoDocToJsonConverter().Clean(json);
        }


    }
}
