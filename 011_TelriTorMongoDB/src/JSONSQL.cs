namespace TelriTor.MongoDB
{
    /// <summary>
    /// Field names and markers the helper reads from MongoDB documents and from column names.
    /// </summary>
    public static class JSONSQL
    {
        /// <summary>
        /// Name field of a collection entry in a listCollections result.
        /// </summary>
        public const string Name = "name";

        /// <summary>
        /// Stage array of an aggregate query document.
        /// </summary>
        public const string Pipeline = "pipeline";

        /// <summary>
        /// Join column written as "a->b": read from the row as is, filtered on the path "a.b".
        /// </summary>
        public const string PrimaryKeyName = "->";

        /// <summary>
        /// The column that carries a whole JSON document in raw load mode: the MongoDB
        /// Destination's document port (its PortName).
        /// </summary>
        public const string Json_Column_Name = "MongoDBDestination";
    }
}
