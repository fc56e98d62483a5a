/*
 * Names a command's target scope: collection, database or server, each with a display description.
 */
using System.ComponentModel;

namespace TelriTor.MongoDB
{
    public enum MongoCommandType
    {
        [Description("Collection Command")]
        Table,

        [Description("Database Command")]
        Database,

        [Description("Server Command")]
        Server
    }

    
}
