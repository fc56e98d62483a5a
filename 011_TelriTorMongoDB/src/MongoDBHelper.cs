/*
 * Adapts a MongoDB database to the program's NoSQL helper contract. It lists, creates, drops and
 * empties collections, reads documents page by page, and writes batches of rows as inserts,
 * replaces, updates, upserts or deletes. A read builds a filter from either a raw JSON query (with
 * an optional leading option object) or a parsed SQL-like condition tree. It then runs a find,
 * aggregate or distinct call, and keeps the cursor and its enumerator in a PageInfo handed back as
 * the continuation token, so a later call resumes the same cursor. A write turns each Record into
 * a BsonDocument, derives a match filter from the join columns or a per-row lookup query, queues
 * one write model per document and sends them all in one unordered bulk write. Apart from listing
 * other databases or their collections, all work goes through the database handle resolved once in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MongoDB.Bson;
using MongoDB.Driver;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Xml;
using MongoDBDocument = MongoDB.Bson.BsonDocument;
using SSISLogLevel = TelriTor.Common.LogDetailLevel;
using MongoTestSupport;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Holds the opened connection and the database, server and client handles taken from it. None
    /// of them is reassigned in this class, so one helper stays bound to one database.
    /// </summary>
    public class MongoDBHelper : NoSQLHelperBase, INoSQLHelper
    {
        readonly MongoDBConnection m_openedConn;
        /// <summary>
        /// Set by FetchDatabaseInstance in the constructor. GetTableInfoList treats null as not
        /// connected, while the other members use it without a check.
        /// </summary>
        readonly global::MongoDB.Driver.IMongoDatabase m_database;
        /// <summary>
        /// Used only by GetCollectionNames, when a database name is given.
        /// </summary>
        readonly MongoServer m_server;
        /// <summary>
        /// Used only by GetDatabaseNames to list the server's databases.
        /// </summary>
        global::MongoDB.Driver.IMongoClient m_client;
        private MongoDBContext baseCtx;

        public const string UPDATE_OPT_OP_KEY = "op";
        public const string UPDATE_OPT_MULTI_KEY = "multi";
        public const string UPDATE_OPT_OP_VAL_SET = "$set";
        public const string UPDATE_OPT_VAL_NONE = "none";
        public const string CURSOR_OPT_NOCURSORTIMEOUT = "NOCURSORTIMEOUT";
        public const string CURSOR_OPT_AWAITDATA = "AWAITDATA";
        public const string CURSOR_OPT_EXHAUST = "EXHAUST";
        public const string CURSOR_OPT_PARTIAL = "PARTIAL";
        public const string CURSOR_OPT_TAILABLECURSOR = "TAILABLECURSOR";
        public const string CURSOR_OPT_SLAVEOK = "SLAVEOK";
        public const string CURSOR_OPT_QUERY_TIMEOUT = "QUERYTIMEOUT";
        // In raw JSON mode a key column of the row is found under its own name.
        private const string RawModeColNameSuffix = "";

        /// <summary>
        /// Resolves the database first, which connects the connection when it has no storage
        /// account yet. Only then does it read MongoServer and MongoClient, so both handles are
        /// taken after any Connect call.
        /// </summary>
        public MongoDBHelper(MongoDBConnection connection, INoSQLFactory factory) : base(NoSQLType.MongoDB, factory, connection)
        {
            m_openedConn = connection;
            m_database = null;
            m_server = null;

            FetchDatabaseInstance(m_openedConn, ref m_database);

            m_server = m_openedConn.MongoServer;
            m_client = m_openedConn.MongoClient;
        }



        /// <summary>
        /// Asks the server for collection names filtered on the JSONSQL.Name field equal to
        /// collectionName, and returns true as soon as the cursor yields one. The match is exact
        /// and case sensitive, as MongoDB collection names are.
        /// </summary>
        public bool CollectionExists(global::MongoDB.Driver.IMongoDatabase database,
                                     string collectionName)
        {
            var filterDoc = new global::MongoDB.Bson.BsonDocument(JSONSQL.Name, collectionName);
            var listCollectionOption = new global::MongoDB.Driver.ListCollectionNamesOptions() { Filter = filterDoc };

            return global::MongoDB.Driver.IAsyncCursorExtensions.Any(database.ListCollectionNames(listCollectionOption));
        }
        /// <summary>
        /// Reads the collection's own name from its namespace and checks it in the given database,
        /// which need not be the database the collection handle came from.
        /// </summary>
        public bool CollectionExists(global::MongoDB.Driver.IMongoDatabase database,
                                     global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> collection)
        {
            var collectionName = GetCollectionName(collection);

            return CollectionExists(database, collectionName);
        }

        /// <summary>
        /// Console self-check of BSON date handling. It serializes the current local time in Shell
        /// output mode and in relaxed extended JSON, and compares each output with a hand-built
        /// expected string through CommonUtil.AssertValue. It then parses each output back into a
        /// document and prints it. It touches no collection and needs no connection.
        /// </summary>
        public static void TestBsonDateSerialization()
        {
            DateTime now = DateTime.Now;
            // The millisecond count drives both expectations: the first embeds it directly, and
            // the second converts it back to a formatted DateTime string. Any sub-millisecond part
            // of now is therefore dropped from both.
            long nowMliSec = new global::MongoDB.Bson.BsonDateTime(now).MillisecondsSinceEpoch;
            var toCheckResult = global::MongoDB.Bson.BsonUtils.ToDateTimeFromMillisecondsSinceEpoch(nowMliSec).ToStringInvariant(StringHelper.DateTimeFormatWithMilliSecPrecision);
            var doc1 = new global::MongoDB.Bson.BsonDocument("date", now);
            var check = nowMliSec;

            var jsonWriterSettingsDoc1 = new global::MongoDB.Bson.IO.JsonWriterSettings { OutputMode = global::MongoDB.Bson.IO.JsonOutputMode.Shell };
            string actualResult1 = doc1.ToJson(jsonWriterSettingsDoc1);

            Console.WriteLine($"Using OutputMode = {jsonWriterSettingsDoc1.OutputMode.ToString()}. Serialized output = {actualResult1}");

            var check1 = "{ \"date\" : NumberLong(" + check + ") }";

            check1 = check1.Replace("\r\n", "");

            // Line breaks are stripped from both sides before the comparison, so only the token
            // content is compared.
            bool testPassed = CommonUtil.AssertValue("BSON date serialization check", TelriTor.Common.Web.MatchOperator.Eq, check1, actualResult1.Replace("\r\n", ""), true, false);

            var doc11 = global::MongoDB.Bson.BsonDocument.Parse(actualResult1);
            Console.WriteLine("BSONParse=" + doc11);

            Console.WriteLine("Second Check");

            var jsonWriterSettingsDoc2 = new global::MongoDB.Bson.IO.JsonWriterSettings { OutputMode = global::MongoDB.Bson.IO.JsonOutputMode.RelaxedExtendedJson };
            var actualResult2 = doc1.ToJson(jsonWriterSettingsDoc2);

            Console.WriteLine($"Using OutputMode = {jsonWriterSettingsDoc2.OutputMode.ToString()}. Serialized output = {actualResult2}");

            var check2 = string.Format("{{ \"date\": {{ \"$date\": \"{0}\" }} }}", toCheckResult)
                .Replace("%7b", "{")
                .Replace("%7d", "}");

            testPassed = CommonUtil.AssertValue("BSON date serialization check", TelriTor.Common.Web.MatchOperator.Eq, check2, actualResult2, true, false);

            var doc2 = global::MongoDB.Bson.BsonDocument.Parse(actualResult2);

            Console.WriteLine("BSONParse=" + doc2);
        }

        public ICloudStorageConnection Connection
        {
            get { return m_openedConn; }
        }

        /// <summary>
        /// Non-batch overload. It passes a fresh null token, so the main overload runs its full
        /// paging loop and returns every page up to the row limit at once.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, INoSQLContext ctx)
        {
            object continuationObj = null;
            return QueryTable(specs, false, ref continuationObj, ctx);
        }
        public bool ParseQuery(string jsonQuery)
        {
            return true;
        }
        /// <summary>
        /// Has three call shapes. With no token and returnInBatch false, it loops over pages
        /// internally. With no token and returnInBatch true, it returns the first page and leaves a
        /// PageInfo in continuationTokenObj when more may follow. With a token from an earlier
        /// call, it reads the next page from the stored cursor. The token becomes null once
        /// MongoDBQueryResultsInternal sees the end of data, which tells the caller to stop.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, bool returnInBatch, ref object continuationTokenObj, INoSQLContext ctx1)
        {
            MongoDBContext ctx = (MongoDBContext)ctx1;

            List<INoSQLEntity> entities = new List<INoSQLEntity>();

            // Checked before any server call, so a spec that has already reached its row limit
            // costs no query and yields an empty list.
            if (specs.ReachedMaxRowLimit()) return entities;

            try
            {
                if (continuationTokenObj == null)
                {
                    if (returnInBatch)
                    {
                        var results = MongoDBQueryResults(ref continuationTokenObj, specs);
                        AddResultToList(specs, results, entities);
                    }
                    else
                    {
                        // The local pageInfo plays the token's role for this loop and never leaves
                        // the call, so the caller gets rows only, with no cursor.
                        object pageInfo = null;
                        do
                        {
                            var results = MongoDBQueryResults(ref pageInfo, specs);
                            int cnt = AddResultToList(specs, results, entities);
                            // A non-positive BatchSize means a single pass. A page that adds no
                            // entities also ends the loop even when the token is still set. This
                            // covers an empty first page, for which IsEndOfPage keeps the token.
                            if (specs.BatchSize <= 0 || cnt <= 0 || specs.ReachedMaxRowLimit())
                                break;

                        } while (pageInfo != null);
                    }
                }
                else
                {
                    AssertHelper.AssertNullArgument(continuationTokenObj, "QuerySpecs,continuationToken");
                    // Resumes from the PageInfo returned by an earlier batched call. The token is
                    // updated in place and set to null once the cursor is drained.
                    var results = MongoDBQueryResults(ref continuationTokenObj, specs);
                    int cnt = AddResultToList(specs, results, entities);

                }
            }
            catch (global::MongoDB.Driver.MongoQueryException ex)
            {
                // A server that lacks the aggregate command reports this text. The error is
                // rethrown with a hint to switch the connection's command option, together with
                // the collection name, and the driver error stays as the inner exception. Other
                // query errors pass through unchanged.
                if (ex.Message.Contains("no such cmd: aggregate"))
                {
                    throw new Exception("Check connection settings: Replace Command option with 'query'. This option is required to download all records by default (Can be overriden with 'distinct' option).  " + ProcessHelper.GetZappyLink("https://help.example/zdbc-driver/connection-string/cosmosdb/#query-command-option-vs-aggregate-command-option", "", "") + "Collection=" + specs.TableName + " Make sure you are querying correct collection name.", ex);
                }

                throw;
            }

            return entities;

        }

        /// <summary>
        /// Drains the whole collection-name cursor into a list, so the names are fully read before
        /// returning.
        /// </summary>
        public static IEnumerable<string> GetTableList(global::MongoDB.Driver.IMongoDatabase db)
        {
            return global::MongoDB.Driver.IAsyncCursorExtensions.ToList(db.ListCollectionNames());
        }


        public IEnumerable<string> GetTableList()
        {
            return GetTableList(m_database);
        }

        /// <summary>
        /// Wraps the bound database's collection names as NoSQLTable entries. With fetchFirst only
        /// the first name is wrapped, which is how GetFirstTable gets a single entry.
        /// </summary>
        public List<INoSQLTable> GetTableInfoList(bool fetchFirst = false)
        {
            List<INoSQLTable> TableInfoList = new List<INoSQLTable>();

            if (m_database == null) throw new Exception("Not connected");

            IEnumerable<string> collections;

            try
            {
                collections = GetTableList();
            }
            catch (Exception ex)
            {
                // Fallback for a driver listCollections call that fails with a message naming that
                // command. The raw command is run with nameOnly, and names are read from
                // cursor.firstBatch of the reply, so only names in that first batch are returned.
                if (ex.Message.Contains("listCollections"))
                {
                    var cmdDoc = new CommandDocument(
                        new Dictionary<string, object>() { { "listCollections", 1 }, { "nameOnly", true } }
                    );

                    global::MongoDB.Bson.BsonValue rv = MongoDBExtensions.RunCommand(m_database, cmdDoc);

                    collections = rv["cursor"]["firstBatch"].AsBsonArray.Values.Select(v => v[JSONSQL.Name].AsString).ToList();
                }
                else
                {
                    // Any other failure is rethrown with its stack intact.
                    throw;
                }
            }
            foreach (var collection in collections)
            {
                TableInfoList.Add(new NoSQLTable(collection));

                if (fetchFirst) break; //return first only
            }

            return TableInfoList;
        }

        /// <summary>
        /// Checks TableExists first and returns when the collection is already present.
        /// </summary>
        public void CreateTableIfNotExist(string tablename, object options)
        {
            CreateTableInternal(tablename, options, true);
        }

        public void CreateTable(string tablename, object options)
        {
            CreateTableInternal(tablename, options, false);
        }


        /// <summary>
        /// Uses the same name filter as CollectionExists, but over ListCollections, so each match
        /// carries full collection info rather than just a name. Only whether any match exists is
        /// used.
        /// </summary>
        public bool TableExists(string tablename)
        {
            var filterDoc = new global::MongoDB.Bson.BsonDocument(JSONSQL.Name, tablename);
            var listCollectionOption = new global::MongoDB.Driver.ListCollectionsOptions { Filter = filterDoc };

            return global::MongoDB.Driver.IAsyncCursorExtensions.Any(m_database.ListCollections(listCollectionOption));
        }

        private bool KeyspaceHasReplicationStrategies(string options)
        {
            return options.IndexOf("REPLICATION", StringComparison.OrdinalIgnoreCase) > 0;
        }

        /// <summary>
        /// Driver command failures are rewrapped with the collection name in the message, and the
        /// driver exception stays as the inner exception.
        /// </summary>
        public void DeleteTable(string tablename)
        {

            try
            {
                m_database.DropCollection(tablename);
            }
            catch (global::MongoDB.Driver.MongoCommandException ex)
            {
                throw new Exception("Error while deleting collection:" + tablename + ". Message:" + ex.Message, ex);
            }
        }



        /// <summary>
        /// record must be a BsonDocument; any other type fails the cast with InvalidCastException
        /// before the server is touched. The collection need not exist beforehand, since MongoDB
        /// creates it on the first insert.
        /// </summary>
        public void InsertRecord(object record, string tablename, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            global::MongoDB.Bson.BsonDocument doc = (global::MongoDB.Bson.BsonDocument)record;


            var collection = GetCollectionInstance(tablename);
            collection.InsertOne(doc, null);
        }


        public void InsertRecordBulkSingleThread(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            // Delegates to InsertRecordBulk, which already runs on the calling thread.
            InsertRecordBulk(entities, specs, ctx, errorHandlingOptions);
        }

        /// <summary>
        /// Unwraps each PartitionDocument to its BsonDocument and inserts all of them in one
        /// InsertMany. Default driver options apply, so the insert is ordered and stops at the
        /// first failing document. The Cast is lazy, so a non-BsonDocument entry throws only while
        /// the batch is being enumerated.
        /// </summary>
        public void InsertRecordBulk(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            var docs = entities.Select(v => v.Document).Cast<global::MongoDB.Bson.BsonDocument>();

            var collection = GetCollectionInstance(specs.TableName);

            collection.InsertMany(docs);
        }

        /// <summary>
        /// Builds the match filter for one document from specs.JoinColumns. Each join column yields
        /// an Eq on a field of the stored document, and the Eqs are chained with And when
        /// multiColSearch is true, otherwise with Or. Example: join columns id and region on a
        /// document {id: 7, region: 'A'} give And(Eq(id, 7), Eq(region, 'A')). With no join columns
        /// the loop never runs and null is returned.
        /// </summary>
        private static global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> DocumentToFilterSingleElem(QuerySpecs specs,
            global::MongoDB.Bson.BsonDocument doc, bool multiColSearch, int docRow, List<Record> records)
        {
            global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> idsToFilter = null;
            global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter = null;

            int i = 0;

            // records[0] carries the raw-load flag that ConvertRowsToPartitionDocuments sets for
            // the whole batch, and its column list stands for every row's layout.
            Record schemaRec = records[0];
            bool hasRawLoadMode = schemaRec.HasRawLoadModeSet;


            foreach (JoinColumn col in specs.JoinColumns)
            {
                string colName = col.ColumnName;

                global::MongoDB.Bson.BsonValue val;

                //Init with main col, gets changed when the column holds a document path
                string docColName = col.ColumnName;

                string joinSeparator = " JOIN ";
                bool isNestedPath = false;

                // A column written as 'source JOIN target' reads its value from the nested path
                // before JOIN in the incoming document and matches it against the field after JOIN
                // in the collection. Example, writing the path separator as <sep>: 'info<sep>id
                // JOIN _id' reads info and then id from the document and filters on _id. sepIndex
                // must be above 0, so a name that starts with ' JOIN ' is not split.
                int sepIndex = col.ColumnName.IndexOf(joinSeparator, StringComparison.OrdinalIgnoreCase);

                if (sepIndex > 0)
                {
                    isNestedPath = true;
                    colName = colName.Substring(0, sepIndex).Trim();
                    docColName = docColName.Substring(sepIndex + joinSeparator.Length).Trim();
                }
                else if (colName.Contains(JSONSQL.PrimaryKeyName))
                {
                    // Otherwise, a name containing JSONSQL.PrimaryKeyName has that text replaced
                    // by the path separator to form the collection-side field name, while the
                    // value is still read under the unchanged name.
                    docColName = colName.Replace(JSONSQL.PrimaryKeyName, Constants.COSMOS_DB_PATH_SPLIT_BY);
                }

                // In raw JSON mode with extra columns beside the JSON text, a matching row column
                // wins over the document. The row is found by docRow, which the caller supplies as
                // the record's index in the full row list, and the column is found by exact name.
                // With a single column, the document is the only source.
                if (hasRawLoadMode && schemaRec.Columns.Count > 1)
                {
                    var row = records[docRow];
                    var colIdx = row.Columns.FindIndex(r => r.Name == (colName + RawModeColNameSuffix));

                    if (colIdx >= 0)
                    {
                        val = global::MongoDB.Bson.BsonValue.Create(row.Values[colIdx]);

                    }
                    else
                    {
                        val = global::MongoDB.Bson.BsonValue.Create(CosmosDocumentPropPathFind(doc, colName, isNestedPath));
                    }
                }
                else
                {
                    //Fetch value from source table (Assume key or set to the key)
                    val = global::MongoDB.Bson.BsonValue.Create(CosmosDocumentPropPathFind(doc, colName, isNestedPath));
                }


                if (val == null)
                {
                    throw new Exception(string.Format("Unable to find a value for the expected column '{0}' in MongoDB document", docColName));
                }

                // Each Eq uses the collection-side name (docColName), not the name the value was
                // read under.
                filter = global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Filter.Eq(docColName, val);

                if (i > 0)
                {
                    // The first filter seeds the chain and later ones wrap it, so three columns
                    // yield And(And(f1, f2), f3).
                    idsToFilter = multiColSearch
                        ? global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Filter.And(idsToFilter, filter)
                        : global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Filter.Or(idsToFilter, filter);
                }
                else
                {
                    idsToFilter = filter;
                }
                i++;
            }
            return idsToFilter;
        }


        /// <summary>
        /// Reads a value from the document. A nested path is split on the path separator, with
        /// empty segments dropped, and walked one sub-document per segment; the value at the last
        /// segment is returned. Example: 'a&lt;sep&gt;b' on {a: {b: 5}} finds a, moves into its
        /// document, finds b and returns 5. A flat name uses the document indexer, which throws
        /// KeyNotFoundException when the field is missing.
        /// </summary>
        private static global::MongoDB.Bson.BsonValue CosmosDocumentPropPathFind(global::MongoDB.Bson.BsonDocument doc, string externalColumnName, bool isNestedPath)
        {
            if (isNestedPath)
            {
                var hierarchyValues = externalColumnName.Split(Constants.COSMOS_DB_PATH_SPLIT_BY.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                int readLevel = 0;
                global::MongoDB.Bson.BsonElement currentElem;

                // A missing first segment leaves currentElem at its default value, whose Value is
                // null.
                bool foundElem = doc.TryGetElement(hierarchyValues[0], out currentElem);


                while (readLevel < hierarchyValues.Length)
                {

                    // readLevel counts the segments already consumed. Reaching the segment count
                    // returns the current element's value at once.
                    readLevel++;


                    if (readLevel == hierarchyValues.Length)
                    {

                        return currentElem.Value;
                    }


                    global::MongoDB.Bson.BsonDocument doc2 = currentElem.Value as global::MongoDB.Bson.BsonDocument;

                    if (doc2 != null)
                    {
                        doc2.TryGetElement(hierarchyValues[readLevel], out currentElem);
                    }
                }


                return null;
            }

            return doc[externalColumnName];
        }



        public INoSQLContext CreateContext(ICloudStorageConnection conn)
        {
            // The connection is cast to MongoDBConnection, so a different connection type fails
            // the cast. The new context wraps it together with this helper.
            return new MongoDBContext((MongoDBConnection)conn, this);
        }

        public INoSQLEntity CreateEntity(string partKey, string rowKey)
        {
            // Always throws NotSupportedException. Entities here are built from documents through
            // CreateEntityFromJson instead.
            throw new NotSupportedException();
        }

        public INoSQLEntity CreateEntityFromJson(string jsondata, QuerySpecs specs)
        {
            // Parsing happens immediately, so malformed JSON throws here before any entity exists.
            return new MongoDBTableEntity(global::MongoDB.Bson.BsonDocument.Parse(jsondata), specs);
        }



        /// <summary>
        /// Write entry point. Rows become documents first, and rows that fail conversion are moved
        /// into errorHandlingOptions when error handling is on. InsertOnly then goes through
        /// InsertMany, and every other mode goes through the bulk update and delete path. Any
        /// exception from either path, including the rewrapped bulk write error, is handed to
        /// HandleBatchFailure together with the rows.
        /// </summary>
        public void SaveRecords(QuerySpecs specs, List<Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            var entities = ConvertRowsToPartitionDocuments(rows, errorHandlingOptions, specs);

            if (errorHandlingOptions != null && errorHandlingOptions.EnableErrorHandling)
            {
                // The warning needs a logger. Without one, the bad rows are still recorded but
                // nothing is reported.
                if (errorHandlingOptions.HasBadRows && specs.Logger != null)
                {
                    specs.Logger.FireWarning(
                        $"There are {errorHandlingOptions.BadRows.Count} rows were excluded from processing because there were some conversion errors. Check bad rows attribute for more info.");
                }
            }



            try
            {
                if (specs.DataLoadMode == DataLoadMode.InsertOnly)
                {
                    this.InsertRecordBulk(entities, specs, null, errorHandlingOptions);
                }
                else
                {
                    // The full rows list goes along so each document's filter can locate its
                    // source row by index.
                    multiUpdateOrDelete(entities, specs, null, rows, errorHandlingOptions);
                }
            }
            catch (Exception ex)
            {
                HandleBatchFailure(specs, rows, ctx, errorHandlingOptions, ex, this);
            }
        }

        /// <summary>
        /// Turns each converted document into one write model and submits all of them in one
        /// unordered BulkWrite. The operator (default Replace) and the upsert flag (default true)
        /// are overridden from DataLoadOptions when those are present. Each document's filter comes
        /// from the row's lookup query when custom lookup is enabled, or from the join columns
        /// otherwise. Only DeleteCount is copied back into specs.DataLoadCounters.
        /// </summary>
        private void multiUpdateOrDelete(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, List<Record> records, ErrorHandlingOptions errorHandlingOptions = null)
        {
            var collection = GetCollectionInstance(specs.TableName);


            var bulkOps = new List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>>();

            int docRow = 0;

            var OperatorTypeStr = MongoDBOperatorType.Replace;
            bool isUpsert = true;

            if (specs.DataLoadOptions != null)
            {
                OperatorTypeStr = CommonUtil.GetConnParameter(specs.DataLoadOptions, DataLoadOption.BulkUpdateOperator, OperatorTypeStr);
                isUpsert = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(specs.DataLoadOptions, DataLoadOption.IsBulkUpsert, isUpsert), isUpsert);
            }

            // The operator is lowercased before it is compared with MongoDBOperatorType.Set. In
            // set mode each document is sent as a ready-made update statement instead of a field
            // list.
            bool useSetPropsMode = OperatorTypeStr.ToLowerInvariant() == MongoDBOperatorType.Set;

            DataLoadMode dataLoadMode = specs.DataLoadMode;

            bool customLookupQuery = specs.EnableCustomLookupQuery;

            foreach (PartitionDocument partDoc in entities)
            {
                object docObj = partDoc.Document;
                global::MongoDB.Bson.BsonDocument doc = (global::MongoDB.Bson.BsonDocument)docObj;

                global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter = null;

                if (customLookupQuery)
                {
                    // Parsed with hasOptionLine false, so a raw JSON lookup query is taken whole
                    // as the filter object.
                    filter = ParseIntoMongoDbQuery(new QuerySpecs(partDoc.LookupQuery), false);
                }
                else
                {
                    // IndexOf locates the document's Record in the full row list. The index
                    // therefore stays right even when earlier rows were dropped as bad and docRow
                    // has fallen behind.
                    filter = DocumentToFilterSingleElem(specs, doc, true, records.IndexOf(partDoc.Record), records);
                }


                if (useSetPropsMode)
                {
                    if (dataLoadMode == DataLoadMode.Update || dataLoadMode == DataLoadMode.Upsert)
                    {
                        // Checked only for Update and Upsert: the first element name must start
                        // with '$', such as $set. Example: {name: 'x'} throws here, while {$set:
                        // {name: 'x'}} passes. An empty document makes First throw
                        // InvalidOperationException instead.
                        if (doc.Elements.First().Name[0] != '$')
                            throw new Exception("When [Operator] property is set to SET mode update query instead of document should use $set statement. For example: changed_column_1 : '123', changed_column_2 : 55.." +
                                                    "Example query: { $set : { changed_column_1 : '123', changed_column_2 : 55 } } NOTE:You mush also set the Fields/Columns properties to restrict what fields to update otherwise all fields would update with null if there is an update statement and no where clause.(due ssis ADO.NET driver limitation)");
                    }
                }

                // docRow counts converted documents, not source rows, and is used only for 1-based
                // row numbers in debug logs.
                AddUpdateDef<global::MongoDB.Bson.BsonDocument>(dataLoadMode, isUpsert, bulkOps, filter, useSetPropsMode, docObj, OperatorTypeStr, collection,
                    specs, docRow);

                docRow = docRow + 1;
            }

            try
            {
                global::MongoDB.Driver.BulkWriteResult bulkWriteResult = null;

                var startTime = DateTime.Now;
                // Timing and summary logs appear only at High level or above; the bulk write runs
                // either way.
                if (specs.Logger != null && specs.Logger.LogLevel >= SSISLogLevel.High)
                {
                    specs.Logger.FireInfo(
                        $"Executing BulkUpsert to '{GetCollectionNameWithDbName(collection)}' with {records.Count} docs. Mode={dataLoadMode}"
                    );

                }

                // A batch that produced no write models skips the server call and leaves
                // bulkWriteResult null. That happens with an empty batch, or with a mode other
                // than Delete, Replace, Update or Upsert.
                if (bulkOps.Count > 0)
                {
                    // Unordered means the server attempts every model even after one fails, and
                    // reports the failures together in MongoBulkWriteException.
                    bulkWriteResult = collection.BulkWrite(bulkOps, new global::MongoDB.Driver.BulkWriteOptions { IsOrdered = false }); //set IsOrdered = false for max performance
                }

                if (specs.Logger != null && specs.Logger.LogLevel >= SSISLogLevel.High)
                {
                    var endTime = DateTime.Now;
                    specs.Logger.FireInfo($"Ended BulkUpsert. Duration={endTime - startTime}");
                }

                if (bulkWriteResult != null)
                {

                    if (specs.Logger != null && specs.Logger.LogLevel >= SSISLogLevel.High)
                    {
                        specs.Logger.FireInfo(
                            $"Updated docs. Result: Inserted={bulkWriteResult.InsertedCount} Modified={(bulkWriteResult.IsModifiedCountAvailable ? bulkWriteResult.ModifiedCount.ToString() : "N/A")} Deleted={bulkWriteResult.DeletedCount} Matched={bulkWriteResult.MatchedCount} Requested={bulkWriteResult.RequestCount}"
                        );
                    }

                    // Only deletes are added to the counters here. Inserted, matched and modified
                    // counts appear only in the log line above.
                    specs.DataLoadCounters.DeleteCount += bulkWriteResult.DeletedCount;
                }



            }
            catch (global::MongoDB.Driver.MongoBulkWriteException ex)
            {
                // Rethrown as a plain Exception carrying the bulk error text. SaveRecords then
                // passes it to HandleBatchFailure. Other exception types skip this catch and reach
                // SaveRecords directly.
                handleWriteException(ex);

            }
        }

        /// <summary>
        /// Joins the database and collection names with the path separator; used only in log text.
        /// </summary>
        private static string GetCollectionNameWithDbName(IMongoCollection<MongoDBDocument> collection)
        {
            return collection.Database.DatabaseNamespace.DatabaseName + Constants.COSMOS_DB_PATH_SPLIT_BY + collection.CollectionNamespace.CollectionName;

        }

        private static string GetCollectionName(IMongoCollection<MongoDBDocument> collection)
        {
            return collection.CollectionNamespace.CollectionName;

        }

        /// <summary>
        /// Dispatches one document to the model builder for its mode. Delete adds a delete model,
        /// Replace adds a ReplaceOne, and Update or Upsert adds an update model; any other mode
        /// adds nothing. isMulti selects the Many variants, and set mode forces it off, so a $set
        /// statement only ever targets one document. docObj must be a BsonDocument or the cast to T
        /// throws.
        /// </summary>
        private static void AddUpdateDef<T>(DataLoadMode dataLoadMode, bool isMulti, List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>> bulkOps, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter, bool useSetPropsMode, object docObj, string OperatorTypeStr, global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> collection, QuerySpecs specs, int docRow) where T : MongoDBDocument
        {
            if (useSetPropsMode && isMulti)
            {
                isMulti = false;
            }

            T doc = (T)docObj;

            if (dataLoadMode == DataLoadMode.Delete)
            {
                DoRemoveForDataSyncMode<global::MongoDB.Bson.BsonDocument>(isMulti, filter, collection, specs, docRow, bulkOps);
                return;
            }

            if (dataLoadMode == DataLoadMode.Replace)
            {
                UpdateSetMode<global::MongoDB.Bson.BsonDocument>(dataLoadMode, filter, collection, specs, docRow, doc, bulkOps);
                return;
            }

            if (dataLoadMode == DataLoadMode.Update || dataLoadMode == DataLoadMode.Upsert)
            {
                UpdateModelAdd<global::MongoDB.Bson.BsonDocument>(dataLoadMode, isMulti, filter, useSetPropsMode, OperatorTypeStr, collection, specs, docRow, doc, bulkOps);
            }
        }

        /// <summary>
        /// In set mode the document is already an update statement and is wrapped unchanged.
        /// Otherwise each top-level element becomes its own $set and the sets are combined, which
        /// overwrites whole sub-documents rather than merging into them. Example: {a: 1, b: {c: 2}}
        /// becomes $set a = 1 and $set b = {c: 2}, so an existing field d under b is lost.
        /// </summary>
        private static global::MongoDB.Driver.UpdateDefinition<global::MongoDB.Bson.BsonDocument> BuildUpdateDef(string OperatorTypeStr, global::MongoDB.Bson.BsonDocument doc, bool useSetPropsMode = false)
        {
            if (useSetPropsMode)
            {
                return new global::MongoDB.Driver.BsonDocumentUpdateDefinition<global::MongoDB.Bson.BsonDocument>(doc);
            }

            var setList = new List<global::MongoDB.Driver.UpdateDefinition<global::MongoDB.Bson.BsonDocument>>();

            foreach (var elem in doc.Elements)
            {
                setList.Add(global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Update.Set(elem.Name, elem.Value));
            }

            return global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Update.Combine(setList);
        }

        /// <summary>
        /// Builds the update once, then queues it as an upserting or a plain update model depending
        /// on the mode. At Debug level it logs the filter, update, flags and 1-based row number.
        /// </summary>
        private static void UpdateModelAdd<T>(DataLoadMode dataLoadMode, bool isMulti, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter,
            bool useSetPropsMode, string OperatorTypeStr, global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> collection, QuerySpecs specs, int docRow,
            T doc, List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>> bulkOps) where T : MongoDBDocument
        {
            var opDef = BuildUpdateDef(OperatorTypeStr, doc, useSetPropsMode);

            if (dataLoadMode == DataLoadMode.Upsert)
            {
                UpsertModelAdd<global::MongoDB.Bson.BsonDocument>(isMulti, filter, bulkOps, opDef);
            }
            else
            {
                WriteModelAdd<global::MongoDB.Bson.BsonDocument>(isMulti, filter, bulkOps, opDef);
            }

            if (specs.Logger != null && specs.Logger.LogLevel >= SSISLogLevel.Debug)
            {
                specs.Logger.FireInfo(string.Format(
                    "Update To '{0}'. Filter={1}. Update={2}. Options={3}. DBCollection={4}. Row={5}",
                    GetCollectionName(collection), filter, opDef,
                    "{ Upsert=" + (dataLoadMode == DataLoadMode.Upsert).ToString().ToLowerInvariant() + ", Multi=" + isMulti.ToString().ToLowerInvariant() + "}",
                    GetCollectionNameWithDbName(collection), docRow + 1));
            }
        }

        /// <summary>
        /// Plain update: UpdateMany when isMulti is set, otherwise UpdateOne. A filter that matches
        /// nothing changes nothing.
        /// </summary>
        private static void WriteModelAdd<T>(bool isMulti, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter, List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>> bulkOps,
            global::MongoDB.Driver.UpdateDefinition<global::MongoDB.Bson.BsonDocument> opDef) where T : MongoDBDocument
        {
            if (isMulti)
            {
                bulkOps.Add(new UpdateManyModel<global::MongoDB.Bson.BsonDocument>(filter, opDef));
                return;
            }

            bulkOps.Add(new UpdateOneModel<global::MongoDB.Bson.BsonDocument>(filter, opDef));
        }
        /// <summary>
        /// Makes the same Many-or-One choice as WriteModelAdd but sets IsUpsert. A filter that
        /// matches nothing then inserts a new document built from the filter's equality fields plus
        /// the update.
        /// </summary>
        private static void UpsertModelAdd<T>(bool isMulti, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter,
            List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>> bulkOps, global::MongoDB.Driver.UpdateDefinition<global::MongoDB.Bson.BsonDocument> opDef) where T : MongoDBDocument
        {
            global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument> model;

            if (!isMulti)
            {
                model = new UpdateOneModel<global::MongoDB.Bson.BsonDocument>(filter, opDef) { IsUpsert = true };
            }
            else
            {
                model = new UpdateManyModel<global::MongoDB.Bson.BsonDocument>(filter, opDef) { IsUpsert = true };
            }

            bulkOps.Add(model);
        }

        /// <summary>
        /// Queues a ReplaceOne that swaps the whole matched document for doc, and IsUpsert follows
        /// whether the mode is Upsert. At most one matching document is replaced.
        /// </summary>
        private static void UpdateSetMode<T>(DataLoadMode dataLoadMode, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter,
            global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> collection, QuerySpecs specs, int docRow,
            T doc, List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>> bulkOps) where T : MongoDBDocument
        {
            var rvv = new global::MongoDB.Driver.ReplaceOneModel<global::MongoDB.Bson.BsonDocument>(filter, (global::MongoDB.Bson.BsonDocument)doc)
            { IsUpsert = dataLoadMode == DataLoadMode.Upsert };

            bulkOps.Add(rvv);

            if (specs.Logger != null && specs.Logger.LogLevel >= SSISLogLevel.Debug)
            {
                specs.Logger.FireInfo(string.Format(
                    "ReplaceOne To '{0}'. Filter={1}. ReplaceDoc={2}. Options={3}. DBCollection={4}. Row={5}",
                    GetCollectionName(collection), filter, doc,
                    "{ Upsert=" + (dataLoadMode == DataLoadMode.Upsert).ToString().ToLowerInvariant() + "}",
                    GetCollectionNameWithDbName(collection), docRow + 1));
            }
        }

        /// <summary>
        /// Queues DeleteMany when isMulti is set, which removes every document matching the filter;
        /// otherwise queues DeleteOne, which removes at most one.
        /// </summary>
        private static void DoRemoveForDataSyncMode<T>(bool isMulti, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filter,
            global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> collection, QuerySpecs specs, int docRow, List<global::MongoDB.Driver.WriteModel<global::MongoDB.Bson.BsonDocument>> bulkOps) where T : MongoDBDocument
        {
            if (isMulti)
            {
                bulkOps.Add(new global::MongoDB.Driver.DeleteManyModel<global::MongoDB.Bson.BsonDocument>(filter));
            }
            else
            {
                bulkOps.Add(new global::MongoDB.Driver.DeleteOneModel<global::MongoDB.Bson.BsonDocument>(filter));
            }

            if (specs.Logger != null && specs.Logger.LogLevel >= SSISLogLevel.Debug)
            {
                specs.Logger.FireInfo(string.Format(
                    "Delete To '{0}'. Filter={1}. DBCollection={2}. Row={3}. Mode={4}", GetCollectionName(collection), filter, GetCollectionNameWithDbName(collection), docRow + 1, isMulti ? "DeleteMany" : "DeleteOne"));
            }
        }

        /// <summary>
        /// Builds one message from the bulk error text, the first write error (the loop stops after
        /// one) and the write-concern error when it has text. The new exception carries only this
        /// text. Mongo exceptions of any other kind are rethrown as they are.
        /// </summary>
        private static void handleWriteException(global::MongoDB.Driver.MongoException ex)
        {
            if (ex is global::MongoDB.Driver.MongoBulkWriteException)
            {
                var writeEx = (global::MongoDB.Driver.MongoBulkWriteException)ex;
                var sb = new System.Text.StringBuilder();
                sb.AppendLine(writeEx.Message);

                foreach (var iDoc in writeEx.WriteErrors)
                {
                    sb.AppendLine("Write Issue:" + iDoc.Message + " Details=" + (iDoc.Details?.ToString()));
                    break;
                }

                if (writeEx.WriteConcernError != null)
                {
                    if (!string.IsNullOrEmpty(writeEx.WriteConcernError.Message))
                        sb.AppendLine("WriteConcern Issue:" + writeEx.WriteConcernError.Message + " Details=" + (writeEx.WriteConcernError.Details?.ToString()));
                }

                throw new Exception(sb.ToString());
            }
            else
            {
                throw ex;
            }
        }


        /// <summary>
        /// Converts rows into PartitionDocuments in one of three ways, chosen once from the first
        /// row. Raw JSON mode applies when the first column is named JSONSQL.Json_Column_Name. Raw
        /// XML mode, which wraps a lookup query and the JSON, applies when custom lookup is also
        /// enabled. Column-by-column building applies otherwise. A row that fails is recorded as
        /// bad and skipped when error handling is on; otherwise the error is rethrown with the
        /// 1-based row number and up to 1000 characters of the last JSON text or column name seen.
        /// </summary>
        private List<PartitionDocument> ConvertRowsToPartitionDocuments(
            List<Record> rows, ErrorHandlingOptions errorHandlingOptions, QuerySpecs specs
        )
        {
            var entities = new List<PartitionDocument>();

            bool rawRowMode = false;

            bool rawModeMixedMode = false;

            // An empty batch stays in column mode and returns an empty list. The raw flag is also
            // stored on rows[0], which DocumentToFilterSingleElem later reads as the batch-wide
            // setting.
            if (rows.Count > 0)
            {
                if (rows[0].Columns[0].ExternalColumnName == JSONSQL.Json_Column_Name)
                {
                    rawRowMode = true;
                    rows[0].HasRawLoadModeSet = true;
                    rawModeMixedMode = specs.EnableCustomLookupQuery;
                }
            }


            int docRow = 0;
            foreach (var iRow in rows)
            {
                docRow++;
                string debugJsonPeek = null;

                try
                {
                    if (rawRowMode)
                    {
                        if (rawModeMixedMode)
                        {
                            //Expected format <row><lookupQuery>{}</lookupQuery><json>{}</json></row>
                            var xmlDocXElem = XmlHelper.LoadXmlDocument(iRow.Values[0].ToString());

                            // A missing lookupQuery element leaves the lookup text empty. A
                            // missing json element adds nothing for the row and does not mark it
                            // bad.
                            var lookupQueryXElem = xmlDocXElem.SelectSingleNode("/row/lookupQuery");

                            string lookupQuery = string.Empty;

                            if (lookupQueryXElem != null)
                            {
                                lookupQuery = lookupQueryXElem.InnerText;
                            }

                            var jsonDataXElem = xmlDocXElem.SelectSingleNode("/row/json");

                            if (jsonDataXElem != null)
                            {
                                entities.Add(new PartitionDocument(global::MongoDB.Bson.BsonDocument.Parse(jsonDataXElem.InnerText), iRow, lookupQuery));
                            }

                        }
                        else  //Single JSON Col Fetch mode
                        {
                            // The peek holds the JSON text so a parse failure can quote it in the
                            // error.
                            debugJsonPeek = iRow.Values[0].ToString();
                            entities.Add(new PartitionDocument(global::MongoDB.Bson.BsonDocument.Parse(debugJsonPeek), iRow));
                        }

                    }
                    else
                    {
                        Dictionary<string, object> options = new Dictionary<string, object>();

                        var columns = iRow.Columns;
                        var values = iRow.Values;


                        // Each column becomes a field. Names containing the path separator build
                        // nested sub-documents through OptionsAdd.
                        for (int i = 0; i < columns.Count; i++)
                        {
                            string colName = columns[i].ExternalColumnName;

                            // Here the peek holds the column name, so a failure reports which
                            // column was being mapped.
                            debugJsonPeek = colName;

                            // Decimal values are converted to double before storage, so they are
                            // stored as BSON doubles.
                            if (values[i] is decimal)
                            {
                                OptionsAdd(options, colName, Convert.ToDouble(values[i]));
                            }
                            else
                            {
                                OptionsAdd(options, colName, values[i]);
                            }
                        }

                        var jsonDoc2 = new global::MongoDB.Bson.BsonDocument(options);

                        entities.Add(new PartitionDocument(jsonDoc2, iRow));
                    }
                }
                catch (Exception ex)
                {
                    if (errorHandlingOptions != null && errorHandlingOptions.EnableErrorHandling)
                    {
                        errorHandlingOptions.AddBadRow(iRow, ex);
                    }
                    else
                    {
                        throw new Exception(string.Format("{0} (See inner exception for more details.) Row Num={1} JsonPeek={2}", ex.Message, docRow, CommonUtil.Left(debugJsonPeek, 1000)), ex);
                    }

                }

            }

            return entities;
        }

        public static object ParseBsonDocument(string json)
        {
            // Malformed JSON throws from BsonDocument.Parse; the document comes back typed as
            // object.
            return global::MongoDB.Bson.BsonDocument.Parse(json);
        }



        /// <summary>
        /// Removes every document with an empty filter. The collection itself and its indexes
        /// remain.
        /// </summary>
        public void TruncateTable(string table)
        {
            global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> collection = GetCollectionInstance(table);
            collection.DeleteMany(global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>.Empty);
        }

        /// <summary>
        /// Returns a collection handle without a server round trip; the collection need not exist
        /// yet.
        /// </summary>
        private global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> GetCollectionInstance(string collection)
        {
            return m_database.GetCollection<global::MongoDB.Bson.BsonDocument>(collection);
        }


        private void CreateTableInternal(string tablename, object options, bool mustNotExist)
        {
            // When mustNotExist is set, an existing collection makes the call return without
            // creating anything.
            if (mustNotExist)
            {
                if (TableExists(tablename)) return;
            }

            if (options != null)
            {
                var createOptions = new global::MongoDB.Driver.CreateCollectionOptions();
                m_database.CreateCollection(tablename, createOptions);
            }
            else
            {
                m_database.CreateCollection(tablename);
            }
        }


        public void DeleteTableIfExists(string tablename, bool wait)
        {
            // The existence check comes first, so asking to drop a missing collection is not an
            // error.
            if (!TableExists(tablename)) return;

            DeleteTable(tablename);
        }

        void FetchDatabaseInstance(MongoDBConnection connection, ref global::MongoDB.Driver.IMongoDatabase database)
        {
            database = GetDatabase(connection);
        }

        private global::MongoDB.Driver.IMongoDatabase GetDatabase(MongoDBConnection connection)
        {
            // A connection without a storage account is connected here first, and MongoDatabase is
            // then read from it.
            if (connection.StorageAccount == null) connection.Connect();

            return connection.MongoDatabase;

        }

        /// <summary>
        /// Wraps the raw page read. When the very first page comes back empty and no rows were
        /// processed yet, it checks that the collection exists and throws a case-sensitivity hint
        /// when it does not. Errors mentioning listCollections during that check are swallowed, so
        /// servers without that command still get the empty result.
        /// </summary>
        private IEnumerable<global::MongoDB.Bson.BsonDocument> MongoDBQueryResults(ref object continuationTokenObj, QuerySpecs specs)
        {
            List<global::MongoDB.Bson.BsonDocument> results = MongoDBQueryResultsInternal(ref continuationTokenObj, specs).ToList();

            // An empty first page keeps its PageInfo, because IsEndOfPage does not end on an empty
            // first page. The collection handle is therefore still available here.
            if (results.Count <= 0 && specs.ProcessedRows == 0)
            {
                PageInfo pgInfo = continuationTokenObj as PageInfo;
                if (pgInfo != null)
                {
                    var cloudTable = (global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument>)pgInfo.Collection;

                    try
                    {
                        var collectionName = GetCollectionName(cloudTable);

                        if (!CollectionExists(m_database, collectionName))
                        {
                            throw new Exception(string.Format("Collection {0} doesn't exist. Hint: MongoDB is case sensitive check if collection name matching", collectionName));
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!ex.Message.Contains("listCollections"))
                        {
                            throw;
                        }
                    }
                }
            }

            return results;
        }
        /// <summary>
        /// Reads one page. The first call compiles the filter, picks the collection and stores both
        /// in a new PageInfo that becomes the token; later calls reuse them from the token. One of
        /// two paths then runs: the cursor path when DataLoadOptions names a cursor type, or a find
        /// built from projection, sort, limit and find options. Both keep the enumerator on
        /// PageInfo, pull a page through DataHelper.Fetch, and clear the token when IsEndOfPage
        /// reports the end.
        /// </summary>
        private IEnumerable<global::MongoDB.Bson.BsonDocument> MongoDBQueryResultsInternal(ref object continuationTokenObj, QuerySpecs specs)
        {
            PageInfo pgInfo = continuationTokenObj as PageInfo;
            global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument> cloudTable;
            global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> compiledQuery;

            if (pgInfo != null)
            {
                cloudTable = (global::MongoDB.Driver.IMongoCollection<global::MongoDB.Bson.BsonDocument>)pgInfo.Collection;
                compiledQuery = (global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>)pgInfo.CompiledQuery;
            }
            else
            {
                compiledQuery = ParseIntoMongoDbQuery(specs, true);

                // A null filter means no where clause, and the finds below substitute the empty
                // filter, which matches every document.
                if (compiledQuery == null)
                {
                    FireInfo("No Where condition, fetching all rows from collection=" + specs.TableName);
                }
                else
                {
                    FireInfo("MongoDb Query Structure=" + compiledQuery.ToJson());
                }

                cloudTable = GetCollectionInstance(specs.TableName);

                // The token keeps the collection and the compiled filter, so a resumed call does
                // not parse the query again. CurrentPageIndex starts at 0 and is raised as pages
                // are read.
                continuationTokenObj = new PageInfo
                {
                    CurrentPageIndex = 0,
                    BatchSize = specs.BatchSize,
                    Collection = cloudTable,
                    CompiledQuery = compiledQuery,
                };
                pgInfo = (PageInfo)continuationTokenObj;
            }

            bool hasMoreInBatch;

            // Any explicit cursor type switches to the cursor path.
            if (specs.DataLoadOptions?.ContainsKey(DataLoadOption.Cursor_Type) ?? false)
            {
                // The cursor path raises the page index on every call, before fetching, so the
                // first page here sees index 1.
                pgInfo.CurrentPageIndex++;

                IList<MongoDBDocument> cursorPage;

                // The cursor is opened only on the first call down this path; later calls continue
                // the stored enumerator.
                if (pgInfo.Enumrator != null)
                {
                    cursorPage = DataHelper.Fetch(pgInfo.Enumrator, out hasMoreInBatch, specs);
                }
                else
                {
                    pgInfo.Cursor = DataCursor(specs, compiledQuery, cloudTable, ref continuationTokenObj);
                    pgInfo.Enumrator = pgInfo.Cursor.ToEnumerable().GetEnumerator();
                    cursorPage = DataHelper.Fetch(pgInfo.Enumrator, out hasMoreInBatch, specs);
                }

                if (IsEndOfPage(hasMoreInBatch, pgInfo, cursorPage))
                {
                    continuationTokenObj = null;
                }

                return cursorPage;
            }

            // A resumed find continues the enumerator opened on the first call. CurrentPageIndex
            // is not raised on this path, so it stays at 1 after the first page.
            if (pgInfo.Enumrator != null)
            {
                var nextPage = DataHelper.Fetch(pgInfo.Enumrator, out hasMoreInBatch, specs);

                if (IsEndOfPage(hasMoreInBatch, pgInfo, nextPage))
                {
                    continuationTokenObj = null;
                }

                return nextPage;
            }

            var findOptions = new global::MongoDB.Driver.FindOptions<MongoDBDocument>();

            // The batch size comes from specs.GetAdjustedBatchSize, and the optional
            // DataLoadOptions entries are copied in afterwards.
            findOptions.BatchSize = specs.GetAdjustedBatchSize();

            FillFindOptions(specs, findOptions);

            // Only the listed columns are included. MongoDB still returns _id unless it is
            // excluded, and this projection never excludes it.
            if (specs.Columns != null && specs.Columns.Count > 0)
            {
                var proj = global::MongoDB.Driver.Builders<MongoDBDocument>.Projection.Include(specs.Columns[0]);

                for (int i = 1; i < specs.Columns.Count; i++)
                {
                    proj = proj.Include(specs.Columns[i]);
                }

                findOptions.Projection = proj;
            }

            // Sort keys are combined in list order, so the first order-by column is the primary
            // sort key.
            if (specs.OrderByColumns != null && specs.OrderByColumns.Count > 0)
            {

                var sortBuilder = global::MongoDB.Driver.Builders<MongoDBDocument>.Sort;
                var sortList = new List<global::MongoDB.Driver.SortDefinition<MongoDBDocument>>();
                foreach (OrderByColumn col in specs.OrderByColumns)
                {
                    var orderSpec = col.Descending
                        ? sortBuilder.Descending(col.ColumnName)
                        : sortBuilder.Ascending(col.ColumnName);
                    sortList.Add(orderSpec);
                }

                findOptions.Sort = sortBuilder.Combine(sortList);
            }

            // A server limit is set only when paging is on and the row cap is below one batch.
            // Example: BatchSize 1000 with MaxRows 50 sets Limit 50, while MaxRows 5000 sets no
            // limit and leaves the cap to the ReachedMaxRowLimit checks in QueryTable. A MaxRows
            // of 0 sets Limit 0, which MongoDB treats as no limit.
            if (specs.BatchSize > 0 && findOptions.BatchSize.HasValue && specs.MaxRows < findOptions.BatchSize.Value)
            {
                findOptions.Limit = (int)specs.MaxRows;
            }

            // Opens the cursor; the cursor and its enumerator are stored on PageInfo so later
            // calls continue them.
            IAsyncCursor<MongoDBDocument> results = cloudTable.FindSync(compiledQuery ?? global::MongoDB.Driver.Builders<MongoDBDocument>.Filter.Empty, findOptions);

            pgInfo.Cursor = results;
            pgInfo.CurrentPageIndex++;

            pgInfo.Enumrator = results.ToEnumerable().GetEnumerator();

            var firstPage = DataHelper.Fetch(pgInfo.Enumrator, out hasMoreInBatch, specs);

            if (IsEndOfPage(hasMoreInBatch, pgInfo, firstPage))
            {
                continuationTokenObj = null;
            }

            return firstPage;
        }


        /// <summary>
        /// Splits a cursor options string into key/value pairs, with '|' between pairs and ':'
        /// between key and value. Keys match case-insensitively, and keys without a value are
        /// allowed.
        /// </summary>
        public static Dictionary<string, string> GetCursorOptions(string cursorOptions)
        {
            return CommonUtil.GetKeyValueLookup(cursorOptions, "|", ":",
                throwIfMissingVal: false,
                caseSensitive: false);
        }


        private static void CursorSettings(global::MongoDB.Driver.IAsyncCursor<MongoDBDocument> src, string cursorOptions)
        {
        }

        /// <summary>
        /// On the first page (index 0 or 1), an empty result does not count as the end, so the
        /// token survives and callers stop on the empty page itself. Otherwise the end is reached
        /// when DataHelper.Fetch reports nothing more in the batch. Example: a first page with 0
        /// documents returns false, and a later page with hasMoreInBatch false returns true.
        /// </summary>
        private static bool IsEndOfPage(bool hasMoreInBatch, PageInfo pfInfo, IList<MongoDBDocument> data)
        {
            if (pfInfo.CurrentPageIndex <= 1)
            {
                if (data.Count == 0)
                    return false;
            }

            return !hasMoreInBatch;
        }


        /// <summary>
        /// Opens a cursor for an explicit cursor type, matched on the lowercased option value.
        /// Aggregate builds a pipeline from the query, and distinct wraps distinct values as
        /// one-field documents. Find runs a plain find without the projection, sort or limit that
        /// the default path applies. Any other value throws.
        /// </summary>
        private global::MongoDB.Driver.IAsyncCursor<MongoDBDocument> DataCursor(QuerySpecs specs, global::MongoDB.Driver.FilterDefinition<MongoDBDocument> compiledQuery, global::MongoDB.Driver.IMongoCollection<MongoDBDocument> cloudTable, ref object continuationTokenObj)
        {
            global::MongoDB.Driver.IAsyncCursor<MongoDBDocument> results = null;

            string cursorMode = specs.DataLoadOptions[DataLoadOption.Cursor_Type].ToLowerInvariant();

            switch (cursorMode)
            {
                case DataLoadOption.Cursor_Aggregate:
                    {

                        var aggList = new List<MongoDBDocument>();

                        //Pipeline stages are taken from the pipeline array of the query document
                        if (compiledQuery != null)
                        {
                            // The filter is rendered back to a BsonDocument so its
                            // JSONSQL.Pipeline element, matched case-insensitively, can supply the
                            // stages. Example: a pipeline element [{$match: {a: 1}}, {$limit: 5}]
                            // yields those two stages in order. A stage that is not a document
                            // makes AsBsonDocument throw. Without a pipeline element the list
                            // stays empty, and an empty pipeline returns every document.
                            var renderArgs = new global::MongoDB.Driver.RenderArgs<MongoDBDocument>(
                                global::MongoDB.Bson.Serialization.BsonSerializer.SerializerRegistry.GetSerializer<MongoDBDocument>(),
                                global::MongoDB.Bson.Serialization.BsonSerializer.SerializerRegistry);

                            foreach (var elem in compiledQuery.Render(renderArgs).Elements)
                            {
                                if (elem.Name.Equals(JSONSQL.Pipeline, StringComparison.OrdinalIgnoreCase))
                                {
                                    var stages = elem.Value as global::MongoDB.Bson.BsonArray;

                                    if (stages != null)
                                    {
                                        foreach (var stage in stages)
                                        {
                                            aggList.Add(stage.AsBsonDocument);
                                        }
                                    }
                                }
                            }
                        }

                        var pipeLine = global::MongoDB.Driver.PipelineDefinition<MongoDBDocument, MongoDBDocument>.Create(aggList);

                        var opts = new global::MongoDB.Driver.AggregateOptions();

                        // Batch size is sent only when the UseDefaultBatchSize option is present
                        // and true; otherwise the server chooses it.
                        opts.BatchSize = specs.DataLoadOptions.ContainsKey(DataLoadOption.UseDefaultBatchSize) && Convert.ToBoolean(specs.DataLoadOptions[DataLoadOption.UseDefaultBatchSize]) ? specs.BatchSize : (int?)null;

                        FillAggregateOptions(specs, opts);

                        results = cloudTable.Aggregate(pipeLine, opts);
                    }
                    break;
                case DataLoadOption.Cursor_Distinct:
                    {
                        // Distinct needs exactly one column, whose values are returned. The filter
                        // defaults to empty, so every document counts.
                        if (specs.Columns == null || specs.Columns.Count != 1) throw new Exception("For Distinct (Cursor function) query you need to have exactly one query column");

                        string colName = specs.Columns[0];

                        var filter = compiledQuery ?? global::MongoDB.Driver.FilterDefinition<MongoDBDocument>.Empty;

                        var callOptions = new global::MongoDB.Driver.DistinctOptions();

                        FillDistinctOptions(specs, callOptions);

                        // All distinct values are loaded into memory with ToList, then each value
                        // v becomes the document {colName: v}, served through FakeMongoDBResponse.
                        // Example: distinct on city returning 'A' and 'B' gives {city: 'A'} and
                        // then {city: 'B'}.
                        results = new FakeMongoDBResponse<MongoDBDocument>(cloudTable.Distinct<global::MongoDB.Bson.BsonValue>(colName, filter, callOptions)
                            .ToList().Select(v => new global::MongoDB.Bson.BsonDocument(colName, v)));
                    }
                    break;
                // 'find' is matched as a literal lowercase string against the lowercased option
                // value.
                case "find":
                    results = cloudTable.FindSync(compiledQuery ?? global::MongoDB.Driver.Builders<MongoDBDocument>.Filter.Empty);
                    break;
                default:
                    // The message names the rejected value.
                    throw new Exception("Invalid Cursor option provided. Value=" + cursorMode + ". Check cursor type option.");
            }

            return results;
        }

        private static void FillDistinctOptions(QuerySpecs specs, global::MongoDB.Driver.DistinctOptions distinctOptions)
        {
            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.MaxTime))
            {
                distinctOptions.MaxTime = TimeSpan.FromSeconds(Convert.ToDouble(specs.DataLoadOptions[DataLoadOption.MaxTime]));
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.Comment))
            {
                distinctOptions.Comment = specs.DataLoadOptions[DataLoadOption.Comment];
            }
        }

        /// <summary>
        /// Copies aggregate options present in DataLoadOptions: batch size (only when
        /// UseDefaultBatchSize is true), MaxTime in seconds, disk use, validation bypass, comment
        /// and index hint. Absent keys leave the driver defaults in place, and a present but
        /// unparsable value throws.
        /// </summary>
        private static void FillAggregateOptions(QuerySpecs specs, global::MongoDB.Driver.AggregateOptions aggregateOptions)
        {
            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.UseDefaultBatchSize))
            {
                aggregateOptions.BatchSize = Convert.ToBoolean(specs.DataLoadOptions[DataLoadOption.UseDefaultBatchSize]) ? specs.BatchSize : (int?)null;
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.MaxTime))
            {
                aggregateOptions.MaxTime = TimeSpan.FromSeconds(Convert.ToDouble(specs.DataLoadOptions[DataLoadOption.MaxTime]));
            }



            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.AllowDiskUse))
            {
                aggregateOptions.AllowDiskUse = Convert.ToBoolean(specs.DataLoadOptions[DataLoadOption.AllowDiskUse]);
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.BypassDocumentValidation))
            {
                aggregateOptions.BypassDocumentValidation = Convert.ToBoolean(specs.DataLoadOptions[DataLoadOption.BypassDocumentValidation]);
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.Comment))
            {
                aggregateOptions.Comment = specs.DataLoadOptions[DataLoadOption.Comment];
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.Hint))
            {
                string hint = specs.DataLoadOptions[DataLoadOption.Hint];
                aggregateOptions.Hint = ParseHint(hint);
            }
        }

        /// <summary>
        /// Does the same copying for find. It also handles three literally named keys: cursortype,
        /// parsed case-insensitively as a CursorType name, plus nocursortimeout and
        /// allowpartialresults. A null specs or option dictionary leaves findOptions unchanged.
        /// </summary>
        private static void FillFindOptions(QuerySpecs specs, global::MongoDB.Driver.FindOptions<MongoDBDocument> findOptions)
        {
            if (specs == null || specs.DataLoadOptions == null) return;

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.MaxTime))
            {
                findOptions.MaxTime = TimeSpan.FromSeconds(Convert.ToDouble(specs.DataLoadOptions[DataLoadOption.MaxTime]));
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.AllowDiskUse))
            {
                findOptions.AllowDiskUse = Convert.ToBoolean(specs.DataLoadOptions[DataLoadOption.AllowDiskUse]);
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.Comment))
            {
                findOptions.Comment = specs.DataLoadOptions[DataLoadOption.Comment];
            }

            if (specs.DataLoadOptions.ContainsKey(DataLoadOption.Hint))
            {
                string hint = specs.DataLoadOptions[DataLoadOption.Hint];
                findOptions.Hint = ParseHint(hint);
            }

            if (specs.DataLoadOptions.ContainsKey("cursortype"))
            {
                findOptions.CursorType = (global::MongoDB.Driver.CursorType)Enum.Parse(typeof(global::MongoDB.Driver.CursorType), specs.DataLoadOptions["cursortype"], true);
            }

            if (specs.DataLoadOptions.ContainsKey("nocursortimeout"))
            {
                findOptions.NoCursorTimeout = Convert.ToBoolean(specs.DataLoadOptions["nocursortimeout"]);
            }

            if (specs.DataLoadOptions.ContainsKey("allowpartialresults"))
            {
                findOptions.AllowPartialResults = Convert.ToBoolean(specs.DataLoadOptions["allowpartialresults"]);
            }
        }

        /// <summary>
        /// Turns an index hint into a key document. Text containing either separator is split into
        /// key/value pairs: an empty value means ascending 1, and any other value is parsed as an
        /// int, so -1 gives descending and non-numeric text throws. Text without separators names
        /// one ascending key. Example: a hint naming a with no value and b with -1 becomes {a: 1,
        /// b: -1}.
        /// </summary>
        private static global::MongoDB.Bson.BsonDocument ParseHint(string hint)
        {
            var hintDoc = new global::MongoDB.Bson.BsonDocument();

            if (hint.Contains(Constants.FIELD_COLLECTION_SEP) || hint.Contains(Constants.SEMI_COLUMN))
            {
                var hintKeyVals = CommonUtil.GetKeyValueLookupAsList(hint, Constants.SEMI_COLUMN, Constants.FIELD_COLLECTION_SEP, false, true, false, null, true, false, null);

                foreach (var ikv in hintKeyVals)
                {
                    var order = 1;

                    if (!string.IsNullOrEmpty(ikv.Value))
                    {
                        order = int.Parse(ikv.Value);
                    }

                    // BsonDocument.Add returns the same document, so the reassignment keeps the
                    // same instance.
                    hintDoc = hintDoc.Add(new global::MongoDB.Bson.BsonElement(ikv.Key, order));
                }
            }
            else
            {
                hintDoc.Add(new global::MongoDB.Bson.BsonElement(hint, 1));
            }

            return hintDoc;
        }

        /// <summary>
        /// Renders the query's filter to JSON text. A BsonDocumentFilterDefinition prints its
        /// document directly; any other filter is first rendered with the BsonDocument serializer.
        /// </summary>
        public static string GetQueryString(QuerySpecs specs, bool hasOptionLine = true)
        {
            global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> queryDoc = ParseIntoMongoDbQuery(specs, hasOptionLine);

            var def = queryDoc as global::MongoDB.Driver.BsonDocumentFilterDefinition<global::MongoDB.Bson.BsonDocument>;

            if (def != null)
            {
                return def.Document.ToJson();
            }

            var otherDiff = queryDoc as FilterDefinition<BsonDocument>;

            if (otherDiff != null)
            {
                var serializer = global::MongoDB.Bson.Serialization.Serializers.BsonDocumentSerializer.Instance;
                var settings = global::MongoDB.Bson.Serialization.BsonSerializer.SerializerRegistry;
                var renderArgs = new RenderArgs<BsonDocument>(serializer, settings);

                return otherDiff.Render(renderArgs).ToJson();
            }

            return queryDoc.ToJson();


        }

        /// <summary>
        /// Produces the filter for specs. A non-query spec is tried as raw JSON and gives null when
        /// it is not raw JSON. A query spec that is not parsed yet is first tried as raw JSON with
        /// an option line and otherwise parsed as MongoDB SQL, and its FilterConditions become the
        /// filter. Null means no condition; callers then substitute the empty filter, which matches
        /// all documents.
        /// </summary>
        private static global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> ParseIntoMongoDbQuery(QuerySpecs specs, bool hasOptionLine = true)
        {

            global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> rv = null;
            if (!specs.IsQuery)
            {
                if (TryParseRawMongoIqlQueryAsFilterDef(specs, out var filterDef, hasOptionLine))
                {
                    return filterDef;
                }

                return null;
            }
            else
            {
                if (specs.ParsedQuery == null)
                {
                    if (TryParseRawMongoIqlQueryAsFilterDef(specs, out var filterDef, true))
                    {
                        return filterDef;
                    }

                    specs.ParseQuery(ParserType.MongoDBSQL);
                }

                if (specs.FilterConditions != null)
                {
                    FilterCondition node = null;
                    List<global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>> andSpecList = null;

                    // A single condition becomes the filter directly, whatever its NextOperation
                    // is.
                    if (specs.FilterConditions.Count == 1)
                    {
                        node = specs.FilterConditions[0];

                        rv = NodeToFilterDef(node);
                    }
                    else if (specs.FilterConditions.Count > 1)
                    {
                        // Several top-level conditions are joined with the operator that follows
                        // the first one. FilterDefinitionsFromNodes has already rejected any mix
                        // of AND and OR. Example: a = 1 AND b = 2 AND c = 3 gives And of three
                        // Eqs.
                        andSpecList = FilterDefinitionsFromNodes(specs.FilterConditions, ref node);

                        if (node != null && node.NextOperation == LogicalOperatorType.And)
                        {
                            rv = global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Filter.And(andSpecList);
                        }
                        else if (node != null && node.NextOperation == LogicalOperatorType.Or)
                        {
                            rv = global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Filter.Or(andSpecList);
                        }
                    }
                }
            }


            return rv;
        }

        /// <summary>
        /// Treats the query as raw JSON when, after trimming, it starts with '{' and ends with '}'.
        /// With hasOptionLine, the text up to the first '}' is an option object whose entries,
        /// separated by ':', set table, limit, columns and cursor settings on specs; the filter is
        /// the next object after it. Brace-wrapped text always returns true, with filterDef null
        /// when no filter object follows. Any other text returns false so the caller can parse it
        /// as SQL.
        /// </summary>
        private static bool TryParseRawMongoIqlQueryAsFilterDef(QuerySpecs specs, out global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> filterDef, bool hasOptionLine = true)
        {
            filterDef = null;

            string query = specs.OriginalSQL.Trim();

            if (query.StartsWith("{") && query.EndsWith("}"))
            {
                if (hasOptionLine)
                {
                    // Example: "{ table='orders' : limit=10 : columns='a|b' }{ status : 1 }"
                    // yields the entries table='orders', limit=10 and columns='a|b'. These set
                    // TableName to orders, MaxRows to 10 and Columns to a and b.
                    var optionLine = query.Substring(0, query.IndexOf("}", StringComparison.Ordinal)).Trim().Trim("{ ".ToCharArray());

                    // Splitting on ':' means an option value cannot itself contain ':'.
                    foreach (string option in optionLine.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        string optionLower = option.Replace("\r\n", "").Replace("\t", "").ToLowerInvariant().Trim();

                        if (optionLower.StartsWith("table"))
                        {
                            string tableName = option.Substring(option.IndexOf("=", StringComparison.Ordinal)).TrimStart("=".ToCharArray()).Trim();
                            tableName = tableName.Trim("'\"".ToCharArray());
                            specs.TableName = tableName;
                        }

                        // A row limit already set on specs takes precedence over the one in the
                        // option line.
                        if (optionLower.StartsWith("limit"))
                        {
                            if (specs.MaxRows <= 0)
                            {
                                specs.MaxRows = Convert.ToInt32(option.Substring(option.IndexOf("=", StringComparison.Ordinal)).TrimStart("=".ToCharArray()).Trim());
                            }
                        }

                        if (optionLower.StartsWith("columns"))
                        {
                            string columns = option.Substring(option.IndexOf("=", StringComparison.Ordinal)).TrimStart("=".ToCharArray()).Trim();
                            columns = columns.Trim("'\"".ToCharArray());
                            specs.Columns = new List<string>(columns.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                        }

                        // Cursor type, cursor options, read preference, max time, collation, hint
                        // and comment are copied into DataLoadOptions when the entry begins with
                        // that name followed by '='.
                        AddDataLoadOption(DataLoadOption.Cursor_Type, specs, optionLower, option, true);
                        AddDataLoadOption("cursoroptions", specs, optionLower, option, true);
                        AddDataLoadOption("readpreference", specs, optionLower, option, true);
                        AddDataLoadOption(DataLoadOption.MaxTime, specs, optionLower, option, true);
                        AddDataLoadOption("collation", specs, optionLower, option, true);
                        AddDataLoadOption(DataLoadOption.Hint, specs, optionLower, option, true);
                        AddDataLoadOption(DataLoadOption.Comment, specs, optionLower, option, true);
                    }
                }

                // With an option line the query holds two objects, so the search for "{" starts at
                // index 1 to skip the option object's opening brace and land on the filter object.
                // For example, "{ table=c }{ x : 1 }" leaves "{ x : 1 }" to parse, and "{ table=c }"
                // alone gives no filter.
                int filterStart = query.IndexOf("{", hasOptionLine ? 1 : 0, StringComparison.Ordinal);
                if (filterStart < 0) return true;
                query = query.Substring(filterStart);
                // The remainder is parsed as one JSON document, and malformed JSON throws from
                // BsonDocument.Parse.
                filterDef = new global::MongoDB.Driver.BsonDocumentFilterDefinition<global::MongoDB.Bson.BsonDocument>(global::MongoDB.Bson.BsonDocument.Parse(query));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one option when the lowercased entry starts with the lowercased name followed
        /// directly by '=', so no space is allowed before '='. The value is the text after the
        /// first '=', trimmed of spaces and quotes. The dictionary is created on first use.
        /// Dictionary.Add throws ArgumentException when the key is already present.
        /// </summary>
        private static void AddDataLoadOption(string optionName, QuerySpecs specs, string optionLower, string option, bool keepValueCase = true)
        {
            string key = optionName.ToLowerInvariant();

            if (optionLower.StartsWith(key + "="))
            {
                string value = option.Substring(option.IndexOf("=", StringComparison.Ordinal)).TrimStart("=".ToCharArray()).Trim();
                value = value.Trim("'\"".ToCharArray());

                if (specs.DataLoadOptions == null)
                {
                    specs.DataLoadOptions = new Dictionary<string, string>();
                }

                if (keepValueCase)
                {
                    specs.DataLoadOptions.Add(key, value);
                    return;
                }

                specs.DataLoadOptions.Add(key, value.ToLowerInvariant());
            }
        }

        /// <summary>
        /// Overload for callers that do not need the first node.
        /// </summary>
        private List<global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>> FilterDefinitionsFromNodes(IEnumerable<FilterCondition> nodes)
        {
            FilterCondition firstNode = null;
            return FilterDefinitionsFromNodes(nodes, ref firstNode);
        }

        /// <summary>
        /// Converts each condition at one nesting level into a filter, in order, and reports the
        /// first node through firstNode; the caller uses that node's NextOperation to join the
        /// list. The operators between siblings must all match, so a = 1 AND b = 2 OR c = 3 throws.
        /// firstNode is set only when it comes in null.
        /// </summary>
        private static List<global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>> FilterDefinitionsFromNodes(IEnumerable<FilterCondition> nodes, ref FilterCondition firstNode)
        {
            var specList = new List<global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>>();
            LogicalOperatorType lastOperation = LogicalOperatorType.None;

            foreach (FilterCondition node in nodes)
            {
                if (firstNode == null)
                {
                    firstNode = node;
                }

                specList.Add(NodeToFilterDef(node));

                if (node.NextOperation != LogicalOperatorType.None)
                {
                    if (lastOperation != LogicalOperatorType.None && node.NextOperation != lastOperation)
                    {
                        throw new Exception("Mixing AND and OR conditions at the same level is not supported. Use brackets to group conditions.");
                    }

                    lastOperation = node.NextOperation;
                }
            }

            return specList;
        }

        /// <summary>
        /// Turns one condition into a filter. The node's own comparison, if it has one, is built
        /// from its attribute name and value, and any inner conditions are then converted as a
        /// group and joined to it. Attribute names lose surrounding square brackets, so [total]
        /// matches the field total.
        /// </summary>
        private static global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> NodeToFilterDef(FilterCondition node)
        {
            var retVal = global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>.Empty;

            string attrName = null;

            if (node.Operator != OperatorType.None)
            {
                attrName = node.GetAttrName()?.Trim('[', ']');
            }

            // A value written as two single quotes becomes an empty string, so col = '' matches an
            // empty string rather than the literal quote characters. This edits the node in place.
            if (node.Tokens != null && node.Tokens.Count == 3 && node.Tokens[2].Text == "''")
            {
                node.Tokens[2].Text = "";
            }

            var builder = global::MongoDB.Driver.Builders<global::MongoDB.Bson.BsonDocument>.Filter;

            switch (node.Operator)
            {
                case OperatorType.Equal:
                    // Comparison values go through ValToBsonValueOrNull, so ISODate(...) and
                    // ObjectId(...) text become dates and ids before the comparison.
                    retVal = builder.Eq(attrName, ValToBsonValueOrNull(node.GetValue(), false));
                    break;
                case OperatorType.NotEqual:
                    retVal = builder.Ne(attrName, ValToBsonValueOrNull(node.GetValue(), false));
                    break;
                case OperatorType.GreaterThan:
                    retVal = builder.Gt(attrName, ValToBsonValueOrNull(node.GetValue(), false));
                    break;
                case OperatorType.GreaterThanEqual:
                    retVal = builder.Gte(attrName, ValToBsonValueOrNull(node.GetValue(), false));
                    break;
                case OperatorType.LessThan:
                    retVal = builder.Lt(attrName, ValToBsonValueOrNull(node.GetValue(), false));
                    break;
                case OperatorType.LessThanEqual:
                    retVal = builder.Lte(attrName, ValToBsonValueOrNull(node.GetValue(), false));
                    break;
                case OperatorType.IsNull:
                    retVal = builder.Eq(attrName, global::MongoDB.Bson.BsonNull.Value);
                    break;
                case OperatorType.IsNotNull:
                    retVal = builder.Ne(attrName, global::MongoDB.Bson.BsonNull.Value);
                    break;
                case OperatorType.In:
                    // In and NotIn convert each list value the same way. NotIn also matches
                    // documents that lack the field, as $nin does.
                    retVal = builder.In(attrName, OperatorListMongoDBValues(node.ValueList));
                    break;
                case OperatorType.NotIn:
                    retVal = builder.Nin(attrName, OperatorListMongoDBValues(node.ValueList));
                    break;
                // Between is inclusive at both ends: BETWEEN 1 AND 5 gives a >= 1 and a <= 5.
                // NotBetween negates that whole pair.
                case OperatorType.Between:

                    retVal = builder.And(
                        builder.Gte(attrName, ValToBsonValueOrNull(node.GetValues()[0], false)),
                        builder.Lte(attrName, ValToBsonValueOrNull(node.GetValues()[1], false)));
                    break;
                case OperatorType.NotBetween:

                    retVal = builder.Not(
                        builder.And(
                            builder.Gte(attrName, ValToBsonValueOrNull(node.GetValues()[0], false)),
                            builder.Lte(attrName, ValToBsonValueOrNull(node.GetValues()[1], false))
                        )
                    );
                    break;
                // BeginsWith anchors the start, Contains anchors neither end, and Like anchors
                // both. Example: LIKE 'Jo%' gives ^Jo.*$ and CONTAINS 'abc' gives abc.
                case OperatorType.BeginsWith:
                    retVal = builder.Regex(attrName, MongoDBRegex(node.GetValue(), true, false));
                    break;
                case OperatorType.Contains:
                    retVal = builder.Regex(attrName, MongoDBRegex(node.GetValue(), false, false));
                    break;
                case OperatorType.Like:
                    retVal = builder.Regex(attrName, MongoDBRegex(node.GetValue(), true, true));
                    break;
                case OperatorType.NotContains:
                    retVal = builder.Not(builder.Regex(attrName, MongoDBRegex(node.GetValue(), false, false)));
                    break;
                case OperatorType.NotLike:
                    retVal = builder.Not(builder.Regex(attrName, MongoDBRegex(node.GetValue(), true, true)));
                    break;
            }



            // Inner conditions form a group joined by their first node's operator: And when it is
            // And, Or for anything else. When the node also has its own filter, that filter is
            // added to the group list and is then joined again with the group result using the
            // same operator. When the node had no comparison of its own, the group alone is the
            // result.
            if (node.InnerConditions.Count > 0)
            {
                FilterCondition secondNode = null;
                var andSpecList = FilterDefinitionsFromNodes(node.InnerConditions, ref secondNode);

                if (!ReferenceEquals(retVal, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>.Empty))
                {
                    andSpecList.Add(retVal);
                }

                global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument> retVal2 = null;
                if (secondNode.NextOperation == LogicalOperatorType.And)
                {
                    retVal2 = builder.And(andSpecList);
                }
                else
                {
                    retVal2 = builder.Or(andSpecList);
                }


                if (!ReferenceEquals(retVal, global::MongoDB.Driver.FilterDefinition<global::MongoDB.Bson.BsonDocument>.Empty))
                {
                    retVal = secondNode.NextOperation == LogicalOperatorType.And
                        ? builder.And(retVal, retVal2)
                        : builder.Or(retVal, retVal2);
                }
                else
                {
                    retVal = retVal2;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds the regex for text matches. A trailing '|flags' made only of the letters i, m, x,
        /// s and r is split off as regex options. With r, the text before the first '|' is used
        /// verbatim as the pattern and r is dropped from the options. Otherwise '%' becomes '.*'
        /// and the requested anchors are added, while other regex characters keep their regex
        /// meaning. Example: 'abc|i' under Like gives ^abc$ with option i, and '^a.c|ri' gives
        /// pattern ^a.c with option i.
        /// </summary>
        private static global::MongoDB.Bson.BsonRegularExpression MongoDBRegex(ExpressionValue value, bool matchStartsWith = false, bool matchEndsWith = false)
        {
            string pattern = value.TextNoQuotes;

            // An empty value gives an empty pattern, which matches every string whatever anchors
            // were requested.
            if (string.IsNullOrEmpty(pattern))
            {
                return new global::MongoDB.Bson.BsonRegularExpression(pattern);
            }

            string regexOptions = "";
            bool isRawRegex = false;

            // firstPart is taken before the flags are split off and is used only in raw mode.
            string firstPart = pattern.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0];

            if (pattern.Contains("|"))
            {
                int lastSep = pattern.LastIndexOf("|");
                string suffix = pattern.Substring(lastSep);
                suffix = suffix.TrimStart("|".ToCharArray());

                // A suffix with any other character is part of the pattern, so 'a|b' stays a
                // two-branch pattern with no options.
                if (string.IsNullOrEmpty(suffix.Trim("imxsr".ToCharArray())))
                {
                    isRawRegex = suffix.Contains("r");
                    pattern = pattern.Remove(lastSep);
                    regexOptions = suffix;
                }
            }

            if (isRawRegex)
            {
                pattern = firstPart;
                regexOptions = regexOptions.Replace("r", "");
            }
            else
            {
                pattern = pattern.Replace("%", ".*");

                if (matchStartsWith)
                {
                    pattern = "^" + pattern;
                }

                if (matchEndsWith)
                {
                    pattern += "$";
                }
            }

            return new global::MongoDB.Bson.BsonRegularExpression(pattern, regexOptions);
        }

        /// <summary>
        /// Null becomes BSON null, and anything else is mapped by BsonValue.Create, which throws
        /// for .NET types it cannot map.
        /// </summary>
        static global::MongoDB.Bson.BsonValue ValToBsonValueOrNull(object val)
        {
            if (val == null) return global::MongoDB.Bson.BsonNull.Value;

            return global::MongoDB.Bson.BsonValue.Create(val);
        }


        /// <summary>
        /// Recognizes two shell-style wrappers, matched case-insensitively on the whole value text.
        /// ISODate(text) is parsed with DateTime.Parse, and ObjectId(hex) becomes an ObjectId, both
        /// after trimming spaces inside the parentheses. Invalid inner text throws from the parser,
        /// and any other value passes through unchanged.
        /// </summary>
        static global::MongoDB.Bson.BsonValue ValToBsonValueOrNull(ExpressionValue val, bool tryParseAsObjectId = false)
        {
            if (val == null) return ValToBsonValueOrNull((object)null);

            object valueExp = val.Value;

            var isoSt = valueExp.ToString().ToLowerInvariant();

            var rxIso = "isodate(";
            var rxObjId = "objectid(";

            if (isoSt.StartsWith(rxIso) && isoSt.EndsWith(")"))
            {
                // The inner text is cut from the value as written, not from the lowercased copy,
                // so its casing is kept.
                valueExp = DateTime.Parse(valueExp.ToString().Substring(rxIso.Length, isoSt.Length - rxIso.Length - 1).Trim());
            }
            else if (isoSt.StartsWith(rxObjId) && isoSt.EndsWith(")"))
            {
                valueExp = new global::MongoDB.Bson.ObjectId(valueExp.ToString().Substring(rxObjId.Length, isoSt.Length - rxObjId.Length - 1).Trim());
            }
            else if (tryParseAsObjectId)
            {
                valueExp = new global::MongoDB.Bson.ObjectId(valueExp.ToString());
            }

            return ValToBsonValueOrNull(valueExp);
        }

        /// <summary>
        /// Packs the 12 ObjectId bytes into a Guid by appending four bytes of value 5. The overload
        /// below takes the first 12 bytes back, so converting ObjectId to Guid and back to ObjectId
        /// returns the same id.
        /// </summary>
        public static Guid AsGuid(global::MongoDB.Bson.ObjectId oid)
        {
            var newBytes = oid.ToByteArray().Concat(new byte[] { 5, 5, 5, 5 }).ToArray();
            return new Guid(newBytes);
        }

        /// <summary>
        /// Only the first 12 Guid bytes are kept; the last four are dropped, so two Guids that
        /// differ only there give the same ObjectId.
        /// </summary>
        public static global::MongoDB.Bson.ObjectId AsGuid(Guid gid)
        {
            var newBytes = gid.ToByteArray().Take(12).ToArray();
            return new global::MongoDB.Bson.ObjectId(newBytes);
        }



        /// <summary>
        /// Converts each IN-list value in order. An empty list gives an empty list, and $in with no
        /// values matches nothing.
        /// </summary>
        private static IEnumerable<global::MongoDB.Bson.BsonValue> OperatorListMongoDBValues(List<ExpressionValue> inValList)
        {
            var retList = new List<global::MongoDB.Bson.BsonValue>();

            foreach (var val in inValList)
            {
                retList.Add(ValToBsonValueOrNull(val, false));
            }
            return retList;
        }

        /// <summary>
        /// Wraps each BsonDocument as a MongoDBTableEntity and counts 1-based row numbers. A
        /// document that fails conversion is either recorded in the spec's error handling as a bad
        /// row holding the raw document, or stops the read with a detailed exception. The surviving
        /// entities then go to the base class, whose returned count is what the paging loop in
        /// QueryTable tests.
        /// </summary>
        private int AddResultToList(QuerySpecs specs, IEnumerable<global::MongoDB.Bson.BsonDocument> bsonDocs, List<INoSQLEntity> entities)
        {
            var originalErrorHandlingOptions = specs.ErrorHandlingOptions;

            var documentEntities = new List<INoSQLEntity>();

            long rowNum = 0;
            foreach (var rsEntity in bsonDocs)
            {
                rowNum++;

                try
                {
                    documentEntities.Add(new MongoDBTableEntity(rsEntity, specs));
                }
                catch (Exception ex)
                {
                    if (originalErrorHandlingOptions != null && originalErrorHandlingOptions.EnableErrorHandling)
                    {
                        originalErrorHandlingOptions.AddBadRow(new Record(null, new List<object> { rsEntity }), GetDetailException(ex, rowNum, rsEntity));
                    }
                    else
                    {
                        throw GetDetailException(ex, rowNum, rsEntity);
                    }
                }
            }



            int cnt = base.AddResultToList(specs, entities, documentEntities);

            return cnt;
        }

        private static Exception GetDetailException(Exception ex, long rowNum, global::MongoDB.Bson.BsonDocument rsEntity)
        {
            // Wraps the error with its 1-based row number and the first 1000 characters of the
            // document, and keeps the cause as the inner exception.
            return new Exception(string.Format("{0} (See inner exception for more details.) Row Num={1} JsonPeek={2}", ex.Message, rowNum, rsEntity == null ? "{ Row is null }" : CommonUtil.Left(rsEntity.ToString(), 1000)), ex);
        }

        /// <summary>
        /// returns null if no tables are avaiable (check Can table connect)
        /// </summary>
        /// <returns></returns>
        public INoSQLTable GetFirstTable()
        {
            // fetchFirst stops the list after one name, so only one entry is built. An empty
            // database gives null.
            return GetTableInfoList(true).FirstOrDefault();
        }


        public IEnumerable<string> GetDatabaseNames()
        {
            // Lists every database name on the server through the client, not only the bound
            // database.
            return global::MongoDB.Driver.IAsyncCursorExtensions.ToList(m_client.ListDatabaseNames());
        }


        public IEnumerable<string> GetCollectionNames(string dbName = "")
        {
            // An empty name means the bound database. Any other name opens that database through
            // the server handle without checking that it exists.
            if (dbName == "")
                return GetTableList();
            else
                return GetTableList(m_server.GetDatabase(dbName));
        }



        /// <summary>
        /// Adds one column value to the dictionary that becomes the document. A key containing the
        /// path separator is split, with empty segments dropped, into nested BsonDocuments that
        /// reuse sub-documents created by earlier columns, and the value is set on the last
        /// segment. Example, writing the separator as &lt;sep&gt;: a&lt;sep&gt;b&lt;sep&gt;c = 5
        /// followed by a&lt;sep&gt;b&lt;sep&gt;d = 6 builds {a: {b: {c: 5, d: 6}}}. Keys without
        /// the separator are added as they are, and Dictionary.Add throws if the same key came
        /// earlier.
        /// </summary>
        private void OptionsAdd(Dictionary<string, object> options, string key, object val)
        {
            if (key.Contains(Constants.COSMOS_DB_PATH_SPLIT_BY))
            {
                string[] keys = key.Split(Constants.COSMOS_DB_PATH_SPLIT_BY.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                int indx = 1;

                global::MongoDB.Bson.BsonDocument currentBucket = null;

                // A first segment that already holds a plain value cannot be descended into,
                // because the cast to BsonDocument throws.
                if (options.ContainsKey(keys[0]))
                {
                    currentBucket = ((global::MongoDB.Bson.BsonDocument)options[keys[0]]);
                }
                else
                {
                    currentBucket = new global::MongoDB.Bson.BsonDocument();
                    options.Add(keys[0], currentBucket);
                }

                // indx stays one past the index of the segment being handled. It starts at 2 for
                // keys[1] and grows until it equals keys.Length at the last segment; for
                // a<sep>b<sep>c it visits b at indx 2 and stores c at indx 3.
                indx++;
                while (true)
                {
                    var currKey = keys[indx - 1];

                    if (indx < keys.Length)
                    {
                        if (currentBucket.Contains(currKey))
                        {
                            currentBucket = (global::MongoDB.Bson.BsonDocument)currentBucket[currKey];
                        }
                        else
                        {
                            var bucket2 = new global::MongoDB.Bson.BsonDocument();
                            currentBucket.Add(new global::MongoDB.Bson.BsonElement(currKey, bucket2));
                            currentBucket = bucket2;
                        }

                        indx++;
                    }
                    else
                    {
                        // A repeated leaf path overwrites the earlier value instead of throwing.
                        // Nested values are stored through ValToBsonValueOrNull, so null becomes
                        // BSON null.
                        if (currentBucket.Contains(currKey))
                        {
                            currentBucket[currKey] = ValToBsonValueOrNull(val);
                        }
                        else
                        {
                            currentBucket.Add(new global::MongoDB.Bson.BsonElement(currKey, ValToBsonValueOrNull(val)));
                        }
                        break;
                    }

                }

            }
            else
            {
                options.Add(key, val);
            }


        }

        public List<PartitionDocument> GetTestData(bool createErrorData = false, int maxRows = 10)
        {
            // Delegates to MongoTestDataCreator, passing createErrorData and maxRows through
            // unchanged.
            MongoTestDataCreator gen = new MongoTestDataCreator();

            return gen.GetTestData(createErrorData, maxRows);
        }

        public string GetTestJson(int id, bool createError = false)
        {
            // Builds one test JSON string through MongoTestDataCreator.GetJson.
            return new MongoTestDataCreator().GetJson(id, false, false, 4194304);
        }


        /// <summary>
        /// Presents an in-memory sequence as an IAsyncCursor, so distinct results travel the same
        /// enumerator path as server cursors. Each MoveNext advances one element, and Current
        /// returns that element as a one-item batch, so every batch has size one. Once the sequence
        /// ends, the cursor stays finished.
        /// </summary>
        private class FakeMongoDBResponse<T> : IAsyncCursor<T>
        {
            private readonly IEnumerator<T> m_en;
            private bool m_readdDone;

            public FakeMongoDBResponse(IEnumerable<T> data)
            {
                m_en = data.GetEnumerator();
                m_readdDone = false;
            }


            public IEnumerable<T> Current
            {
                get
                {
                    return new[] { m_en.Current };
                }
            }
            /// <summary>
            /// m_readdDone latches: after the source reports no more items, later calls return
            /// false without touching the enumerator again.
            /// </summary>
            public bool MoveNext(CancellationToken cancellationToken = new CancellationToken())
            {
                if (m_readdDone) return false;

                m_readdDone = !m_en.MoveNext();

                return !m_readdDone;
            }

            public Task<bool> MoveNextAsync(CancellationToken cancellationToken = new CancellationToken())
            {
                // Completes synchronously and wraps MoveNext's result in a finished task.
                return Task.FromResult(MoveNext(cancellationToken));
            }

            public void Dispose()
            {
                // Releases the wrapped source enumerator.
                m_en.Dispose();
            }
        }
    }



}
