/*
 * Carries a command's text, timeout and selected kind, plus one operation type per kind.
 */
namespace TelriTor.MongoDB
{
    public class MongoCommandInput
    {
        public string Sql;
        public int Timeout;
        public MongoCommandType CommandType;
        public MongoTableCommandType TableCommandType;
        public MongoDatabaseCommandType DatabaseCommandType;
        public MongoServerCommandType ServerCommandType;
    }
}
