/*
 * Declares the three command classes, each adding a typed command property to MongoCommand, along
 * with the enums of their operations. The factory sets these properties from the document's type
 * element. Each enum starts at Custom = 0, which is the property's value when no type was read.
 */
using System;
using System.Xml.Serialization;

namespace TelriTor.MongoDB
{
    [Serializable]
    public class MongoDatabaseCommand : MongoCommand
    {
        public MongoDatabaseCommandType command { get; set; }
    }

    [Serializable]
    public class MongoServerCommand : MongoCommand
    {
        public MongoServerCommand() { }

        public MongoServerCommandType command { get; set; }
    }
    
    
    public enum MongoServerCommandType
    {
        Custom = 0,
    }
    
    [Serializable]
    public class MongoTableCommand : MongoCommand
    {
        public MongoTableCommand() { }

        public MongoTableCommandType command { get; set; }
    }

    public enum MongoTableCommandType
    {
        Custom=0,

        Find=1,

        Remove=2,
        
        RemoveAll=3,

        Count=4,

        Drop=5,

        DropSafe=6,

        Create=7,

        CreateSafe=8,

        /// <summary>
        /// Save follows CreateSafe = 8 and so is 9, Update is 10 and Upsert is 11, which keeps
        /// clear of Insert = 12. InsertOne then continues at 14 after GetStats = 13.
        /// </summary>
        Save,   

        Update,

        Upsert,

        Insert = 12,

        GetStats = 13,

        InsertOne,

        InsertMany,

        UpdateOne,

        UpdateMany,

        ReplaceOne,

        DeleteOne,

        DeleteMany,

        FindOneDocument,

        FindOneAndReplace,

        FindOneAndUpdate,

        Aggregate,

        BulkWrite,
    }

    public enum MongoDatabaseCommandType
    {
        Custom = 0,

        Eval,
        
        Drop,
        
        DropSafe,

        GetCollectionNames,

        GetStats,

        CreateUser,

        DropUser,

        CreateCollection,

        DropCollection,

        RunCommand,

    }
}
