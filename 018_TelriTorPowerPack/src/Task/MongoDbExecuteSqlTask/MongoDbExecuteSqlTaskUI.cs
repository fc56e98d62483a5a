/*
 * Gives the MongoDB execute task its editor window and a catalogue of sample command bodies.
 * Initialize, or InitializeDebug with connections and variables as well, hands the host and
 * services to the base. GetView or InitializeDebug then builds the form through Edit(bool), which
 * gives InitForm a factory returning a single ExecuteSqlTaskPage. GetExamples pairs each database
 * or collection command type with a JSON body from one of the small example methods. ResetExamples
 * reloads the page from the task.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.MongoDB;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.MongoDbExecuteSqlTask
{
    /// <summary>
    /// Provides an SSIS task with a graphical user interface (GUI).
    /// </summary>
    [CLSCompliant(false)]
    public class MongoDbExecuteSqlTaskUI : TaskUIBase, IDtsTaskUI, ISupportExamples
    {
        public MongoDbExecuteSqlTaskUI()
            : base()
        { }

        /// <summary>
        /// Returns the whole form from Edit(false); a Form is a ContainerControl, so it satisfies
        /// the view contract.
        /// </summary>
        public System.Windows.Forms.ContainerControl GetView()
        {
            return Edit(false);
        }

        /// <summary>
        /// Connections and variables are passed as null here; only InitializeDebug supplies them.
        /// </summary>
        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, "MongoDB Execute Task", false);
        }

        /// <summary>
        /// Builds the page list on demand. The editor has one page, given this UI object as its
        /// host.
        /// </summary>
        List<IDTSPage> Edit()
        {
            List<IDTSPage> pages = new List<IDTSPage> { new ExecuteSqlTaskPage(this) };
            return pages;
        }

        /// <summary>
        /// The lambda lets InitForm create the pages itself. The window is 100 wider and 35 taller
        /// than the base defaults.
        /// </summary>
        Form Edit(bool isDebug)
        {
            return InitForm(this, () => Edit(), ".", "MongoDB Execute Task", "MongoDbExecuteSqlTaskUI", "mongodb execute task.png", isDebug, DefaultWidth + 100, DefaultHeight + 35);
        }

        /// <summary>
        /// Initializes with the supplied connections and variables, then builds the form with
        /// isDebug set.
        /// </summary>
        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, "MongoDB Execute Task", false);
            return Edit(true);
        }

        /// <summary>
        /// New and Delete are both empty, so adding or removing the task triggers no UI work.
        /// </summary>
        public void New(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        /// <summary>
        /// Reloads the page's controls from the task and discards LoadUI's success flag. An
        /// argument that is not an ExecuteSqlTaskPage makes the cast throw InvalidCastException.
        /// </summary>
        public void ResetExamples(object ui)
        {
            var dd = ((ExecuteSqlTaskPage)ui).LoadUI();
        }

        /// <summary>
        /// Returns 25 examples: seven database commands followed by eighteen collection commands.
        /// Each title is the enum member name plus a short description, so
        /// MongoDatabaseCommandType.CreateUser gives "CreateUser Create Admin User".
        /// </summary>
        public List<ExampleInfo> GetExamples(object ui)
        {

            // Appended to the third argument of four entries: server status, list collections,
            // database stats and latest ten. That argument then holds the image file name followed
            // directly by this tag, e.g.
            // "Example_Database_Stats.png<enablesslvalidation>True</enablesslvalidation>".
            string tls = "<enablesslvalidation>True</enablesslvalidation>";
            return new List<ExampleInfo>() {
                              new ExampleInfo(
                                String.Format("{0} Create Admin User",MongoDatabaseCommandType.CreateUser.ToString()),
                                CreateUserExample(),
                                @"Example_CreateDatabaseCommand.png"),
                              new ExampleInfo(
                                String.Format("{0} Remove User",MongoDatabaseCommandType.DropUser.ToString()),
                                DropUserExample(),
                                @"Example_Database_DropUser.png"),
                              new ExampleInfo(
                                String.Format("{0} New Collection",MongoDatabaseCommandType.CreateCollection.ToString()),
                                CreateCollectionExample(),
                                @"Example_Database_CreateCollection.png"),
                              new ExampleInfo(
                                String.Format("{0} Remove Collection",MongoDatabaseCommandType.DropCollection.ToString()),
                                DropCollectionExample(),
                                @"Example_Database_DropCollection.png"),
                              new ExampleInfo(
                                String.Format("{0} Server Status",MongoDatabaseCommandType.RunCommand.ToString()),
                                ServerStatusExample(),
                                @"Example_Database_ServerStatus.png" + tls),
                              new ExampleInfo(
                                String.Format("{0} List Collections",MongoDatabaseCommandType.RunCommand.ToString()),
                                ListCollectionsExample(),
                                @"Example_Database_ListCollections.png" + tls),
                              new ExampleInfo(
                                String.Format("{0} Database Stats",MongoDatabaseCommandType.RunCommand.ToString()),
                                DatabaseStatsExample(),
                                @"Example_Database_Stats.png" + tls),
                              new ExampleInfo(
                                String.Format("{0} Set Status For Many",MongoTableCommandType.UpdateMany.ToString()),
                                UpdateManyExample(),
                                @"Example_Collection_UpdateMany.png"),
                              new ExampleInfo(
                                String.Format("{0} Replace Document",MongoTableCommandType.ReplaceOne.ToString()),
                                ReplaceOneExample(),
                                @"Example_Collection_ReplaceOne.png"),
                              new ExampleInfo(
                                String.Format("{0} Add Many Documents",MongoTableCommandType.InsertMany.ToString()),
                                InsertManyExample(),
                                @"Example_Collection_InsertMany.png"),
                              new ExampleInfo(
                                String.Format("{0} Set Status For One",MongoTableCommandType.UpdateOne.ToString()),
                                UpdateOneExample(),
                                @"Example_Collection_UpdateOne.png"),
                              new ExampleInfo(
                                String.Format("{0} Add One Document",MongoTableCommandType.InsertOne.ToString()),
                                InsertOneExample(),
                                @"Example_Collection_InsertOne.png"),
                              new ExampleInfo(
                                String.Format("{0} Add Document With Array",MongoTableCommandType.InsertOne.ToString()),
                                InsertOneWithArrayExample(),
                                @"Example_Collection.png"),
                              new ExampleInfo(
                                String.Format("{0} Group By Country",MongoTableCommandType.Aggregate.ToString()),
                                AggregateExample(),
                                @"Example_Collection_Aggregate.png"),
                              new ExampleInfo(
                                String.Format("{0} Latest Ten",MongoTableCommandType.Aggregate.ToString()),
                                AggregateTopTenExample(),
                                @"Example_Collection_Aggregate_TopTen.png" + tls),
                              new ExampleInfo(
                                String.Format("{0} Remove Closed",MongoTableCommandType.DeleteMany.ToString()),
                                DeleteManyExample(),
                                @"Example_Collection_DeleteMany.png"),
                              new ExampleInfo(
                                String.Format("{0} Remove All",MongoTableCommandType.DeleteMany.ToString()),
                                DeleteAllExample(),
                                @"Example_Collection_DeleteAll.png"),
                              new ExampleInfo(
                                String.Format("{0} Mixed Operations",MongoTableCommandType.BulkWrite.ToString()),
                                BulkWriteExample(),
                                @"Example_Collection_BulkWrite.png"),
                              new ExampleInfo(
                                String.Format("{0} Remove By Id",MongoTableCommandType.DeleteOne.ToString()),
                                DeleteOneExample(),
                                @"Example_Collection_DeleteOne.png"),
                              new ExampleInfo(
                                String.Format("{0} Read By Id",MongoTableCommandType.FindOneDocument.ToString()),
                                FindOneByIdExample(),
                                @"Example_Collection.png"),
                              new ExampleInfo(
                                String.Format("{0} Read First Open",MongoTableCommandType.FindOneDocument.ToString()),
                                FindOneByFilterExample(),
                                @"Example_Collection_FindOneDocument.png"),
                              new ExampleInfo(
                                String.Format("{0} Read All Records",MongoTableCommandType.Find.ToString()),
                                FindAllExample(),
                                @"Example_Collection_Find.png"),
                              new ExampleInfo(
                                String.Format("{0} Replace And Return",MongoTableCommandType.FindOneAndReplace.ToString()),
                                FindOneAndReplaceExample(),
                                @"Example_Collection_FindOneAndReplace.png"),
                              new ExampleInfo(
                                String.Format("{0} Update And Return",MongoTableCommandType.FindOneAndUpdate.ToString()),
                                FindOneAndUpdateExample(),
                                @"Example_Collection_FindOneAndUpdate.png"),
                              new ExampleInfo(
                                String.Format("{0} Remove Collection",MongoTableCommandType.Drop.ToString()),
                                DropExample(),
                                @"Example_Collection_Drop.png")};
        }

        /// <summary>
        /// An empty filter; with Find it matches every document in the collection.
        /// </summary>
        string FindAllExample()
        {
            return "{ }";
        }

        /// <summary>
        /// Same empty body as FindAllExample. Unlike DropCollectionExample's database command, it
        /// names no collection.
        /// </summary>
        string DropExample()
        {
            return "{ }";
        }

        /// <summary>
        /// Matches the document with _id 1 and swaps in the replacement, which keeps the same _id.
        /// </summary>
        string FindOneAndReplaceExample()
        {
            return "{ \"filter\": { \"_id\": 1 }, \"replacement\": { \"_id\": 1, \"Name\": \"A\" } }";
        }

        /// <summary>
        /// $set changes only Name on the matched document; its other fields stay as they were.
        /// </summary>
        string FindOneAndUpdateExample()
        {
            return "{ \"filter\": { \"_id\": 1 }, \"update\": { \"$set\": { \"Name\": \"B\" } } }";
        }

        /// <summary>
        /// Two-stage pipeline. $match keeps open documents, $group keys on the value of the Country
        /// field, and $sum: 1 adds one per document, giving a count per country.
        /// </summary>
        string AggregateExample()
        {
            return "[ { \"$match\": { \"Status\": \"Open\" } }, { \"$group\": { \"_id\": \"$Country\", \"Total\": { \"$sum\": 1 } } } ]";
        }

        /// <summary>
        /// Filters by _id, so at most one document is removed.
        /// </summary>
        string DeleteOneExample()
        {
            return "{ \"_id\": 1 }";
        }

        string DeleteManyExample()
        {
            return "{ \"Status\": \"Closed\" }";
        }

        /// <summary>
        /// The array lists two operations: insert a document with _id 3, then delete the one with
        /// _id 2.
        /// </summary>
        string BulkWriteExample()
        {
            return "[ { \"insertOne\": { \"document\": { \"_id\": 3 } } }, { \"deleteOne\": { \"filter\": { \"_id\": 2 } } } ]";
        }

        /// <summary>
        /// With DeleteMany an empty filter matches, and so removes, every document in the
        /// collection.
        /// </summary>
        string DeleteAllExample()
        {
            return "{ }";
        }

        /// <summary>
        /// FindOneDocument returns a single document whose Status is Open.
        /// </summary>
        string FindOneByFilterExample()
        {
            return "{ \"Status\": \"Open\" }";
        }

        string FindOneByIdExample()
        {
            return "{ \"_id\": 1 }";
        }

        /// <summary>
        /// Tags shows an array value stored inside a single inserted document.
        /// </summary>
        string InsertOneWithArrayExample()
        {
            return "{ \"Name\": \"B\", \"Tags\": [ \"x\", \"y\" ] }";
        }

        string InsertOneExample()
        {
            return "{ \"Name\": \"A\", \"Status\": \"Open\" }";
        }

        /// <summary>
        /// Same update shape as UpdateManyExample, but UpdateOne applies it only to the document
        /// with _id 1.
        /// </summary>
        string UpdateOneExample()
        {
            return "{ \"filter\": { \"_id\": 1 }, \"update\": { \"$set\": { \"Status\": \"Open\" } } }";
        }

        /// <summary>
        /// A JSON array in which each element becomes its own document, two here.
        /// </summary>
        string InsertManyExample()
        {
            return "[ { \"Name\": \"A\" }, { \"Name\": \"B\" } ]";
        }

        /// <summary>
        /// ReplaceOne replaces the whole matched document, so fields absent from the replacement
        /// are dropped.
        /// </summary>
        string ReplaceOneExample()
        {
            return "{ \"filter\": { \"_id\": 1 }, \"replacement\": { \"_id\": 1, \"Status\": \"Closed\" } }";
        }

        /// <summary>
        /// Moves every open document to Closed in one call.
        /// </summary>
        string UpdateManyExample()
        {
            return "{ \"filter\": { \"Status\": \"Open\" }, \"update\": { \"$set\": { \"Status\": \"Closed\" } } }";
        }

        /// <summary>
        /// Database command document naming the user to remove.
        /// </summary>
        string DropUserExample()
        {
            return "{ \"dropUser\": \"admin_user\" }";
        }

        /// <summary>
        /// The command's value names the collection, Orders. CreateCollectionExample uses the same
        /// shape.
        /// </summary>
        string DropCollectionExample()
        {
            return "{ \"drop\": \"Orders\" }";
        }

        string CreateCollectionExample()
        {
            return "{ \"create\": \"Orders\" }";
        }

        /// <summary>
        /// Creates the user with a password and a single root role granted on the admin database.
        /// </summary>
        string CreateUserExample()
        {
            return "{ \"createUser\": \"admin_user\", \"pwd\": \"<password>\", \"roles\": [ { \"role\": \"root\", \"db\": \"admin\" } ] }";
        }

        /// <summary>
        /// Sorts by OrderDate descending (-1) and keeps the first 10, giving the ten latest
        /// documents.
        /// </summary>
        string AggregateTopTenExample()
        {
            return "[ { \"$sort\": { \"OrderDate\": -1 } }, { \"$limit\": 10 } ]";
        }

        /// <summary>
        /// A command document whose only key is the command name. The value 1 is the usual argument
        /// for commands that need none, as in the two methods below.
        /// </summary>
        string ListCollectionsExample()
        {
            return "{ \"listCollections\": 1 }";
        }

        string ServerStatusExample()
        {
            return "{ \"serverStatus\": 1 }";
        }

        string DatabaseStatsExample()
        {
            return "{ \"dbStats\": 1 }";
        }
    }
}
