using System;
using MongoDB.Bson;
using TelriTor.Common;

namespace TelriTor.MongoDB
{
    public static partial class MongoCommandFactory
    {
        /// <summary>
        /// Chooses the builder from the scope; an unknown scope value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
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
                    throw new ArgumentOutOfRangeException("");
            }
        }

        /// <summary>
        /// Each builder sets the command type first and then copies the common elements into the
        /// same command instance.
        /// </summary>
        public static MongoTableCommand CreateTableCommand(BsonDocument doc)
        {
            var scope = new TableScope();
            scope.Table = new MongoTableCommand();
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
        /// The command type is applied only when the element exists and parses, case-insensitively,
        /// as T. Otherwise it stays at its default, with no error.
        /// </summary>
        private static void ReadCommandType<T>(BsonDocument doc, Action<T> apply) where T : struct
        {
            if (doc == null)
            {
                return;
            }
            // A null document or a missing element leaves the command untouched.
            if (doc.Contains(""))
            {
                T commandType;
                if (EnumHelper.TryParse<T>(doc.GetElement("").Value.ToString(), true, out commandType))
                {
                    apply(commandType);
                }
            }
        }

        /// <summary>
        /// Five appliers run in a fixed order against the same document; each applier runs only if
        /// its element is present.
        /// </summary>
        private static void ReadCommonElements(BsonDocument doc, MongoCommand command)
        {
            var context = new CommandContext();
            context.Command = command;
            context.Document = doc;
            TryReadElement(context.Document, "", context.ApplyFirstElement);
            TryReadElement(context.Document, "", context.ApplySecondElement);
            TryReadElement(context.Document, "", context.ApplyThirdElement);
            TryReadElement(context.Document, "", context.ApplyFourthElement);
            TryReadElement(context.Document, "", context.ApplyFifthElement);
        }

        /// <summary>
        /// Returns whether the element existed; a null document counts as absent.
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
        }

        private sealed partial class ServerScope
        {
            public MongoServerCommand Server;
        }

        private sealed partial class DatabaseScope
        {
            public MongoDatabaseCommand Database;
        }

        private sealed partial class CommandContext
        {
            public MongoCommand Command;
            public BsonDocument Document;
        }
    }
}
