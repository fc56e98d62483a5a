/*
 * Wraps a MongoClient and returns databases by name through it; Dispose and Shutdown have empty
 * bodies and release nothing.
 */
using System;
using MongoDB.Bson;
using MongoDB.Driver;

namespace TelriTor.MongoDB
{
    public class MongoServer : IDisposable
    {
        private MongoClient client;

        public MongoServer(MongoClient client)
        {
            this.client = client;
        }

        public void Dispose()
        {
        }

        internal void Shutdown()
        {
        }

        public IMongoDatabase GetDatabase(string name)
        {
            return client.GetDatabase(name);
        }
    }
}
