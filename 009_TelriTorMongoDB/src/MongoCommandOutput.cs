using System;
using System.Data;
using MongoDB.Bson;
using TelriTor.Common;
using TelriTor.Json;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Result of one command. The JSON is kept as text and parsed again on each access.
    /// </summary>
    public class MongoCommandOutput
    {
        public string ResultJson;
        public MongoCommand Command;
        public string KnownJsonPath;
        public bool Ok;
        public ILogger Logger = new ConsoleLogger();

        /// <summary>
        /// Reads a top-level field as a string and converts it to T. A missing field or an
        /// unconvertible value throws.
        /// </summary>
        public T GetValue<T>(string name)
        {
            return (T)Convert.ChangeType(BsonDocument.Parse(ResultJson).GetElement(name).Value.ToString(), typeof(T));
        }

        public DataTable GetDataTable()
        {
            // Flattens the result JSON into a table, using KnownJsonPath to pick the array or
            // object to expand. A command's payload (e.g. find's items) is stored under the member
            // named by that path, so the path is applied to that member.
            var doc = BsonDocument.Parse(ResultJson);
            string json = ResultJson;
            if (!string.IsNullOrEmpty(KnownJsonPath) && doc.Contains(KnownJsonPath))
                json = doc[KnownJsonPath].ToJson(new global::MongoDB.Bson.IO.JsonWriterSettings { OutputMode = global::MongoDB.Bson.IO.JsonOutputMode.RelaxedExtendedJson });
            return JsonHelper.GetJsonDataTableFromString(json, KnownJsonPath, 0, false, null);
        }
    }
}
