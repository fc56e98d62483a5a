/*
 * Builds table, database or server command objects from a BSON document. CreateCommand picks the
 * builder by command kind. Each builder creates its command inside a small holder whose method
 * sets the typed command property, reads the optional type element through that method, and then
 * copies the shared scope, db, table, filter and safe elements. Elements that are absent are
 * skipped, so their fields keep their defaults, and a type or scope text that fails to parse is
 * ignored rather than raising. A null document yields a command with only default values.
 */
using System;
using MongoDB.Bson;
using TelriTor.Common;

namespace TelriTor.MongoDB
{
    public static partial class MongoCommandFactory
    {
        public static MongoCommand CreateCommand(MongoCommandType type, BsonDocument doc)
        {
            switch (type)
            {
                case MongoCommandType.Table:
                    return CreateTableCommand(doc);
                case MongoCommandType.Database:
                    return CreateDatabaseCommand(doc);
                case MongoCommandType.Server:
                    return CreateServerCommand(doc);
                default:
                    // Any kind other than Table, Database or Server throws, with an empty
                    // parameter name.
                    throw new ArgumentOutOfRangeException("");
            }
        }

        public static MongoTableCommand CreateTableCommand(BsonDocument doc)
        {
            var scope = new TableScope();
            scope.Table = new MongoTableCommand();
            // The type is read before the common elements, but the two touch different fields, so
            // swapping the order would not change the result.
            ReadCommandType<MongoTableCommandType>(doc, scope.SetCommandType);
            ReadCommonElements(doc, scope.Table);
            return scope.Table;
        }

        public static MongoServerCommand CreateServerCommand(BsonDocument doc)
        {
            var scope = new ServerScope();
            scope.Server = new MongoServerCommand();
            ReadCommandType<MongoServerCommandType>(doc, scope.SetCommandType);
            ReadCommonElements(doc, scope.Server);
            return scope.Server;
        }

        public static MongoDatabaseCommand CreateDatabaseCommand(BsonDocument doc)
        {
            var scope = new DatabaseScope();
            scope.Database = new MongoDatabaseCommand();
            ReadCommandType<MongoDatabaseCommandType>(doc, scope.SetCommandType);
            ReadCommonElements(doc, scope.Database);
            return scope.Database;
        }

        /// <summary>
        /// The parsed type reaches apply only when the element exists and its text parses as T.
        /// Otherwise the command keeps its default type, which is Custom (0) for all three command
        /// enums.
        /// </summary>
        private static void ReadCommandType<T>(BsonDocument doc, Action<T> apply) where T : struct
        {
            if (doc == null)
            {
                return;
            }
            if (doc.Contains(MongoDBConnection.CMD_PROP_TYPE))
            {
                T commandType;
                if (EnumHelper.TryParse<T>(doc.GetElement(MongoDBConnection.CMD_PROP_TYPE).Value.ToString(), true, out commandType))
                {
                    apply(commandType);
                }
            }
        }

        /// <summary>
        /// Each of the five shared elements goes through the CommandContext method that sets its
        /// field. context.Document is the same doc that was passed in, so a null doc makes every
        /// read a no-op.
        /// </summary>
        private static void ReadCommonElements(BsonDocument doc, MongoCommand command)
        {
            var context = new CommandContext();
            context.Command = command;
            context.Document = doc;
            TryReadElement(context.Document, MongoDBConnection.CMD_PROP_SCOPE, context.ApplyFirstElement);
            TryReadElement(context.Document, MongoDBConnection.CMD_PROP_DB, context.ApplySecondElement);
            TryReadElement(context.Document, MongoDBConnection.CMD_PROP_TABLE, context.ApplyThirdElement);
            TryReadElement(context.Document, MongoDBConnection.CMD_PROP_FILTER, context.ApplyFourthElement);
            TryReadElement(context.Document, MongoDBConnection.CMD_PROP_SAFE, context.ApplyFifthElement);
        }

        /// <summary>
        /// Returns whether the element was found and applied, and a null document counts as not
        /// found. ReadCommonElements does not use the return value.
        /// </summary>
        private static bool TryReadElement(BsonDocument doc, string name, Action<BsonElement> apply)
        {
            if (doc == null)
            {
                return false;
            }
            if (doc.Contains(name))
            {
                apply(doc.GetElement(name));
                return true;
            }
            return false;
        }

        private sealed partial class TableScope
        {
            public MongoTableCommand Table;

            /// <summary>
            /// Passed as the apply callback so the generic ReadCommandType can set the
            /// type-specific command property.
            /// </summary>
            public void SetCommandType(MongoTableCommandType type)
            {
                Table.command = type;
            }
        }

        private sealed partial class ServerScope
        {
            public MongoServerCommand Server;

            public void SetCommandType(MongoServerCommandType type)
            {
                Server.command = type;
            }
        }

        private sealed partial class DatabaseScope
        {
            public MongoDatabaseCommand Database;

            public void SetCommandType(MongoDatabaseCommandType type)
            {
                Database.command = type;
            }
        }

        private sealed partial class CommandContext
        {
            public MongoCommand Command;
            public BsonDocument Document;

            // The five elements fill the command fields in their declared order: scope, db, table,
            // filter and safe.
            public void ApplyFirstElement(BsonElement elem)
            {
                MongoCommandType scope;
                // A scope text that does not parse leaves Command.scope at its current value.
                if (EnumHelper.TryParse<MongoCommandType>(elem.Value.ToString(), true, out scope))
                    Command.scope = scope;
            }

            public void ApplySecondElement(BsonElement elem)
            {
                // The value's ToString is stored, so a non-string BSON value such as the number 5
                // is kept as the text "5".
                Command.db = elem.Value.ToString();
            }

            public void ApplyThirdElement(BsonElement elem)
            {
                Command.table = elem.Value.ToString();
            }

            public void ApplyFourthElement(BsonElement elem)
            {
                Command.filter = elem.Value.ToString();
            }

            public void ApplyFifthElement(BsonElement elem)
            {
                // ToBoolean converts whatever BSON value is present, so a non-boolean value is
                // coerced rather than rejected.
                Command.safe = elem.Value.ToBoolean();
            }
        }
    }
}
