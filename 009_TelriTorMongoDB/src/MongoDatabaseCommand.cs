using System;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// A database-scoped command; the command property holds the specific database operation.
    /// </summary>
    [Serializable]
    public class MongoDatabaseCommand : MongoCommand
    {
        public MongoDatabaseCommandType command { get; set; }
    }
}
