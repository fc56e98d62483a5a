/*
 * Adapts a MongoDB database, through the driver's MongoDatabase, MongoCollection and Query builder
 * API, to a generic NoSQL helper: it reads collections page by page, lists, creates, drops and
 * empties collections, and writes rows by batch insert, update, upsert, replace or delete. Reads
 * run QueryTable → GetQueryResults → GetLazyEnumrator, which builds an IMongoQuery from QuerySpecs
 * (JSON filter text or parsed filter conditions via BuildQuery), opens a cursor on the first call
 * and keeps collection, query and enumerator in a PageInfo returned as the continuation token, so
 * later calls resume from the same enumerator. Writes run SaveRecords → BuildPartitionDocuments,
 * which turns each Record into a BsonDocument, then either InsertBatch or ExecuteBulkWrite, which
 * queues one operation per document in a single unordered bulk operation with a match query built
 * from join columns or a per-row lookup. The constructor connects if needed and caches the
 * database and server that all other members use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Driver;
using MongoDB.Driver.Builders;
using MongoDB.Driver.Wrappers;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
namespace TelriTor.MongoDB
{
    /// <summary>
    /// Each instance is bound to one MongoDBConnection; the database handle is resolved once in the
    /// constructor, so every collection operation targets that database, except GetCollectionNames
    /// when given another database name.
    /// </summary>
    public class MongoDBHelper : NoSQLHelperBase, INoSQLHelper
    {
        public const string UPDATE_OPT_OP_KEY = "op";
        public const string UPDATE_OPT_MULTI_KEY = "multi";
        /// <summary>
        /// Compared against the 'updateOpt' data load option after lower-casing it; a match
        /// switches ExecuteBulkWrite into set mode, where each input document must already carry
        /// its own top-level operator.
        /// </summary>
        public const string UPDATE_OPT_OP_VAL_SET = "$set";
        /// <summary>
        /// Default for updateOpt when the data load options do not supply one.
        /// </summary>
        public const string UPDATE_OPT_VAL_NONE = "none";
        /// <summary>
        /// Keys accepted in the connection's CursorOptions string; ApplyCursorOptions upper-cases
        /// and trims each key before matching it against these, and any other key throws.
        /// </summary>
        public const string CURSOR_OPT_NOCURSORTIMEOUT = "NOCURSORTIMEOUT";
        public const string CURSOR_OPT_AWAITDATA = "AWAITDATA";
        public const string CURSOR_OPT_EXHAUST = "EXHAUST";
        public const string CURSOR_OPT_PARTIAL = "PARTIAL";
        public const string CURSOR_OPT_TAILABLECURSOR = "TAILABLECURSOR";
        public const string CURSOR_OPT_SLAVEOK = "SLAVEOK";
        /// <summary>
        /// Unlike the flag keys above, this key takes a value, read as a whole number of seconds
        /// and applied as the cursor's maximum execution time.
        /// </summary>
        public const string CURSOR_OPT_QUERY_TIMEOUT = "QUERYTIMEOUT";

        private readonly MongoDBConnection _connection;
        /// <summary>
        /// Set once by InitDatabase in the constructor; every collection lookup, create, drop and
        /// listing goes through it, and GetTableInfoList refuses to run while it is null.
        /// </summary>
        private readonly MongoDatabase _database;
        /// <summary>
        /// Used to list all databases on the server and to open a database other than the bound one
        /// by name.
        /// </summary>
        private readonly MongoServer _server;
        private MongoClient _client;
        private MongoDBContext _context;


        /// <summary>
        /// InitDatabase runs first so that a connection which is not yet connected gets connected
        /// before MongoServer and MongoClient are read from it.
        /// </summary>
        public MongoDBHelper(MongoDBConnection connection, INoSQLFactory factory)
            : base(NoSQLType.MongoDB, factory, connection)
        {
            _connection = connection;
            _database = null;
            _server = null;
            InitDatabase(_connection, ref _database);
            _server = _connection.MongoServer;
            _client = _connection.MongoClient;
        }

        /// <summary>
        /// Self-check of date serialization: writes one DateTime document as strict JSON twice,
        /// first with OutputIsoDateInStrictMode off, where the date is written as raw milliseconds
        /// since the epoch, then with it on, where it is written as ISODate(...), asserting each
        /// form with CommonUtil.AssertValue and parsing each text back into a document.
        /// </summary>
        public static void TestBsonDateSerialization()
        {
            DateTime now = DateTime.Now;
            // BSON dates keep only millisecond precision, so the expected ISO string is built from
            // the value converted to BSON and back rather than from now, which may carry
            // sub-millisecond ticks.
            long defaultBsonTime = new BsonDateTime(now).MillisecondsSinceEpoch;
            string defaultStrFromBson = BsonUtils.ToDateTimeFromMillisecondsSinceEpoch(defaultBsonTime).ToStringInvariant("yyyy-MM-dd HH:mm:ss.fffffff");

            BsonDocument demoDocument = new BsonDocument("TimeValue", now);
            long rawMilliSecondValue = defaultBsonTime;
            JsonWriterSettings jws = new JsonWriterSettings { OutputMode = JsonOutputMode.Strict, OutputIsoDateInStrictMode = false };
            string jsonWithWrongData = demoDocument.ToJson(jws);
            Console.WriteLine("[" + jws.OutputMode.ToString() + "](This is wrong data,Because should be 'ISODate(...)' in Mongo C#)" + jsonWithWrongData);
            string wrongTimeExpect = string.Format("{{ \"TimeValue\" : {0} }}", rawMilliSecondValue).Replace("{", "{{").Replace("}", "}}");
            CommonUtil.AssertValue("Wrong time from C#", MatchOperator.Contains, wrongTimeExpect, jsonWithWrongData);
            BsonDocument docFromJson = BsonDocument.Parse(jsonWithWrongData);
            Console.WriteLine("LoadFromJson:" + docFromJson);
            Console.WriteLine("--------------------------------------");
            JsonWriterSettings jws2 = new JsonWriterSettings { OutputMode = JsonOutputMode.Strict, OutputIsoDateInStrictMode = true };
            string jsonWithRightData = demoDocument.ToJson(jws2);
            Console.WriteLine("[" + jws2.OutputMode.ToString() + "](This is expected,Right data)" + jsonWithRightData);
            string timeExpect = string.Format(@"{{ ""TimeValue"" : ISODate(""{0}"") }}", defaultStrFromBson).Replace("{", "{{").Replace("}", "}}");
            bool found = CommonUtil.AssertValue("Wrong time from C#", MatchOperator.Contains, timeExpect, jsonWithRightData);
            BsonDocument docFromJson2 = BsonDocument.Parse(jsonWithRightData);
            Console.WriteLine("LoadFromJson:" + docFromJson2);
        }


        #region Implementation of INoSQLHelper

        public ICloudStorageConnection Connection => _connection;

        /// <summary>
        /// Returns every matching row in one call: passes a null token with returnInBatch false, so
        /// the other overload loops over pages itself.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, INoSQLContext ctx)
        {
            object continuationToken = null;
            return QueryTable(specs, false, ref continuationToken, ctx);
        }

        /// <summary>
        /// Accepts any text: returns true without parsing it.
        /// </summary>
        public bool ParseQuery(string jsonQuery)
        {
            return true;
        }

        /// <summary>
        /// Works in three modes. First call in batch mode (token null, returnInBatch true) opens
        /// the cursor, returns the first page and leaves a PageInfo in the token for the caller to
        /// pass back; first call in full mode loops internally over pages; a call with a non-null
        /// token returns the next page from the stored cursor. GetLazyEnumrator sets the token to
        /// null once paging ends, which is how the caller learns there is nothing more.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, bool returnInBatch, ref object continuationTokenObj, INoSQLContext ctx1)
        {
            MongoDBContext ctx = (MongoDBContext)ctx1;
            List<INoSQLEntity> sqLEntities = new List<INoSQLEntity>();
            // When the row limit is already reached, returns an empty list without querying the
            // server or touching the token.
            if (specs.ReachedMaxRowLimit()) return sqLEntities;
            try
            {
                if (continuationTokenObj == null)
                {
                    if (returnInBatch)
                    {
                        IEnumerable<BsonDocument> records = GetQueryResults(ref continuationTokenObj, specs);
                        int count = AddResultToList(specs, records, sqLEntities);
                    }
                    else
                    {
                        object moreDataToken = null; //Keep fetching paginated results until we get all data avialable
                        do
                        {
                            IEnumerable<BsonDocument> records = GetQueryResults(ref moreDataToken, specs);
                            int count = AddResultToList(specs, records, sqLEntities);
                            // Ends the loop after this page when batching is off (BatchSize 0 or
                            // less), when the page added no rows, or when the row limit is
                            // reached, even if a token is still present.
                            if (specs.BatchSize <= 0 || count <= 0 || specs.ReachedMaxRowLimit()) break; //limit rows or zero rows
                        } while (moreDataToken != null); //Continue to fetch with new batch size
                    }
                }
                else
                {
                    AssertHelper.AssertNullArgument(continuationTokenObj, "continuationToken");

                    IEnumerable<BsonDocument> records = GetQueryResults(ref continuationTokenObj, specs);
                    int count = AddResultToList(specs, records, sqLEntities);
                }
            }
            catch (MongoQueryException xEx)
            {
                // Turns the server's rejection of an aggregate command into a message about query
                // syntax that names the query; any other query error is rethrown unchanged.
                if (xEx.Message.Contains("no such cmd: aggregate"))
                {
                    throw new Exception("Wrong query syntax; Use below syntax instead. (Refer http://docs.example/product/ssis/source/mongodb/examples/query.php)" + ProcessHelper.GetZappyLink("Link: ", "", "") + "Wrong Query: " + specs.TableName, xEx);
                }
                throw;
            }
            return sqLEntities;
        }

        public static IEnumerable<string> GetTableList(MongoDatabase db)
        {
            return db.GetCollectionNames();
        }
        public IEnumerable<string> GetTableList()
        {
            return GetTableList(_database);
        }

        /// <summary>
        /// Wraps each collection name of the bound database as a NoSQLTable; with fetchFirst it
        /// returns right after adding the first name, so the list holds at most one entry.
        /// </summary>
        public List<INoSQLTable> GetTableInfoList(bool fetchFirst = false)
        {
            List<INoSQLTable> sqLTables = new List<INoSQLTable>();
            if (_database == null) throw new Exception("Please connect to Mongo db server first.");

            IEnumerable<string> tableNameList = null;
            try
            {
                tableNameList = GetTableList();
            }
            catch (Exception e)
            {
                // When the driver's collection listing fails with an error mentioning
                // listCollections, the command is sent directly with nameOnly set and the names
                // are read from the reply's cursor.firstBatch array; any other listing error is
                // rethrown.
                if (e.Message.Contains("listCollections"))
                {
                    CommandDocument cmd = new CommandDocument(new Dictionary<string, object>()
                    {
                        { "listCollections", 1 },{"nameOnly",true}
                    });
                    CommandResult result = _database.RunCommand(cmd);
                    tableNameList =
                        result.Response[
                            "cursor"]["firstBatch"]
                            .AsBsonArray.Values.Select(
                                val => val["name"].AsString).ToList();
                }
                else
                {
                    throw;
                }
            }

            foreach (string tableName in tableNameList)
            {
                sqLTables.Add(new NoSQLTable(tableName));
                if (fetchFirst) return sqLTables;
            }
            return sqLTables;
        }
        /// <summary>
        /// Returns silently when the collection already exists, otherwise creates it as CreateTable
        /// does.
        /// </summary>
        public void CreateTableIfNotExist(string tablename, object options)
        {
            CreateCollectionInternal(tablename, options, true);
        }
        public void CreateTable(string tablename, object options)
        {
            CreateCollectionInternal(tablename, options, false);
        }
        public bool TableExists(string tablename)
        {
            return _database.CollectionExists(tablename);
        }

        private bool IsObjectLockedError(string m){ return m.IndexOf("object access locked", StringComparison.OrdinalIgnoreCase) > 0; }

        /// <summary>
        /// Drops the collection and turns a non-Ok command result into an exception carrying the
        /// server's error message.
        /// </summary>
        public void DeleteTable(string tablename)
        {
            CommandResult result = _database.DropCollection(tablename);
            if (!result.Ok) throw new Exception(string.Format(result.ErrorMessage));
        }
        /// <summary>
        /// The record must be a BsonDocument, otherwise the cast throws; it is inserted on its own,
        /// not through the bulk path.
        /// </summary>
        public void InsertRecord(object record, string tablename, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            BsonDocument inputDoc = (BsonDocument)record;
            var wrResult = GetCollection(tablename).Insert(inputDoc);
        }
        /// <summary>
        /// Runs the same single InsertBatch call as InsertRecordBulk.
        /// </summary>
        public void InsertRecordBulkSingleThread(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            InsertRecordBulk(entities, specs, ctx, errorHandlingOptions);
        }
        /// <summary>
        /// Every PartitionDocument.Document must be a BsonDocument, since Cast throws during
        /// enumeration otherwise; all documents go to the collection named by specs.TableName in
        /// one InsertBatch call.
        /// </summary>
        public void InsertRecordBulk(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            IEnumerable<BsonDocument> batch = entities.Select(e => e.Document).Cast<BsonDocument>();

            IEnumerable<WriteConcernResult> result = GetCollection(specs.TableName).InsertBatch(batch);
        }

        /// <summary>
        /// Builds the match filter for one row from specs.JoinColumns: each join column yields an
        /// equality on the database field name, folded together with And when bAnd is true,
        /// otherwise Or; with no join columns the result is null. records[0] decides raw load mode
        /// for the whole batch, so the list must not be empty.
        /// </summary>
        private static IMongoQuery GetQuery(QuerySpecs specs, BsonDocument inputDoc, bool bAnd, int dataRow, List<Record> records)
        {
            IMongoQuery query = null;
            IMongoQuery q3 = null;
            int cntr = 0;
            var rec = records[0];
            bool isRawLoadMode = rec.HasRawLoadModeSet;
            foreach (var joinColumn in specs.JoinColumns)
            {
                string colName = joinColumn.ColumnName;
                string dbColumnName = joinColumn.ColumnName;
                bool hasDescendingSort = false;

                // A join column name can carry a mapping as 'source__sortdir__target': the text
                // before the marker is the field read from the input, walked as a dotted path, and
                // the text after it is the database field matched, e.g.
                // 'cust.id__sortdir__customerId' reads cust.id and matches customerId; a marker at
                // position 0 is not treated as a mapping.
                int colIdx = joinColumn.ColumnName.IndexOf("__sortdir__", StringComparison.OrdinalIgnoreCase);
                if (colIdx > 0)
                {
                    hasDescendingSort = true;
                    colName = colName.Substring(0, colIdx).Trim();
                    dbColumnName = dbColumnName.Substring(colIdx + "__sortdir__".Length).Trim();
                }
                else
                {
                    // Otherwise '__dot__' in the name becomes '.' for the database field only,
                    // e.g. 'addr__dot__zip' matches addr.zip while the value is still read from
                    // the input under the name 'addr__dot__zip'.
                    if (colName.Contains("__dot__"))
                        dbColumnName = colName.Replace("__dot__", ".");
                }

                BsonValue value;
                if (isRawLoadMode)
                {
                    // In raw mode with more than one column, a row column whose ExternalColumnName
                    // equals the join name supplies the value directly from that row; otherwise,
                    // and always with a single JSON column, the value is read from the parsed
                    // document.
                    if (rec.Columns.Count > 1)
                    {
                        var curRec = records[dataRow];
                        int columnIdx = curRec.Columns.FindIndex(ci => ci.ExternalColumnName == colName);
                        if (columnIdx >= 0)
                        {
                            value = BsonValue.Create(curRec.Values[columnIdx]);
                        }
                        else
                        {
                            value = BsonValue.Create(FnGetValue(inputDoc, colName, hasDescendingSort));
                        }
                    }
                    else
                    {
                        value = BsonValue.Create(FnGetValue(inputDoc, colName, hasDescendingSort));
                    }

                }
                else
                {
                    value = BsonValue.Create(FnGetValue(inputDoc, colName, hasDescendingSort)); //Raw include SourceQuery we dont have to
                }


                // Stops the batch with a message naming the database field when no value was found
                // for a join column.
                if (value == null)
                    throw new Exception($"Join condition empty for column '{dbColumnName}'. Can't find column in the source table");

                // Each column adds { dbColumnName: value }, and later columns are folded into the
                // running query one at a time, e.g. three columns with bAnd true give And(And(q1,
                // q2), q3).
                q3 = Query.EQ(dbColumnName, value);
                if (cntr > 0)
                {
                    query = bAnd ? Query.And(query, q3) : Query.Or(query, q3);
                }
                else
                {
                    query = q3;
                }
                cntr++;
            }
            return query;
        }

        /// <summary>
        /// With hasDescendingSort the name is a dotted path walked one segment at a time through
        /// embedded documents, e.g. 'a.b.c' reads the value at a, then b inside it, then c;
        /// otherwise the whole name is looked up as one top-level field through the document
        /// indexer.
        /// </summary>
        private static BsonValue FnGetValue(BsonDocument document, string fieldName, bool hasDescendingSort)
        {
            if (hasDescendingSort)
            {
                string[] partColumns = fieldName.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                int parCounter = 0;
                BsonElement element;
                bool bfound = document.TryGetElement(partColumns[0], out element);
                while (parCounter < partColumns.Length)
                {
                    parCounter++;
                    if (parCounter == partColumns.Length)
                    {
                        return element.Value;
                    }
                    var elementDoc = element.Value as BsonDocument;
                    if (elementDoc != null)
                    {
                        bool bsFound2 = elementDoc.TryGetElement(partColumns[parCounter], out element);
                    }
                }
                return null;
            }
            else
            {
                return document[fieldName];

            }

        }

        /// <summary>
        /// The connection must be a MongoDBConnection, otherwise the cast throws.
        /// </summary>
        public INoSQLContext CreateContext(ICloudStorageConnection conn)
        {
            return new MongoDBContext((MongoDBConnection)conn, this);
        }

        /// <summary>
        /// Entities addressed by partition and row key are not supported here; every call throws.
        /// </summary>
        public INoSQLEntity CreateEntity(string partKey, string rowKey)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses the JSON text into a BsonDocument, which throws on invalid JSON, and wraps it
        /// together with specs.
        /// </summary>
        public INoSQLEntity CreateEntityFromJson(string jsondata, QuerySpecs specs)
        {
            return new MongoDBTableEntity(BsonDocument.Parse(jsondata), specs);
        }

        /// <summary>
        /// Write entry point for a batch of rows: converts them with BuildPartitionDocuments, where
        /// bad rows may be set aside, warns about any set-aside rows, then inserts with one
        /// InsertBatch in BulkInsert mode or queues per-document operations for every other mode.
        /// Any write failure is passed, together with the original rows, to the base class's
        /// HandleBatchFailure.
        /// </summary>
        public void SaveRecords(QuerySpecs specs, List<Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            List<PartitionDocument> batch = BuildPartitionDocuments(rows, errorHandlingOptions, specs);

            if (errorHandlingOptions != null)
            {
                // The warning is logged only when error handling is on, some rows were set aside
                // and a logger exists.
                if (errorHandlingOptions.EnableErrorHandling && errorHandlingOptions.HasBadRows && specs.Logger != null)
                    specs.Logger.FireWarning(string.Format("Found '{0}' bad records. Logging BadFile.", errorHandlingOptions.BadRows.Count));
            }

            try
            {
                if (specs.DataLoadMode == DataLoadMode.BulkInsert)
                {
                    InsertRecordBulk(batch, specs, null, errorHandlingOptions);
                }
                else
                {
                    ExecuteBulkWrite(batch, specs, null, rows, errorHandlingOptions);
                }
            }
            catch(Exception ex)
            {
                NoSQLHelperBase.HandleBatchFailure(specs, rows, ctx, errorHandlingOptions, ex, this);
            }

        }
        /// <summary>
        /// All documents of the batch go into one unordered bulk operation, so the server may apply
        /// them in any order and carries on past individual failures; errors surface together when
        /// Execute runs.
        /// </summary>
        private void ExecuteBulkWrite(List<PartitionDocument> batch, QuerySpecs specs, INoSQLContext ctx, List<Record> rows, ErrorHandlingOptions errorHandlingOptions)
        {
            MongoCollection<BsonDocument> coll = GetCollection(specs.TableName);

            BulkWriteOperation<BsonDocument> bwe = coll.InitializeUnorderedBulkOperation();
            var dataRow = 0;
            var updateOpt = UPDATE_OPT_VAL_NONE;
            bool updateMulti = true;
            WriteConcern wc = null;

            if (specs.DataLoadOptions != null)
            {
                // updateOpt names the operator that wraps each document in an update, and
                // updateMulti chooses between multi-document and single-document update or delete;
                // when specs.DataLoadOptions is null, the defaults set above are kept.
                updateOpt = CommonUtil.GetConnParameter(specs.DataLoadOptions, "updateOpt", updateOpt, true);
                updateMulti = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(specs.DataLoadOptions, "updateMulti", updateMulti, true), updateMulti);
            }



            // Only '$set', in any letter case, switches to set mode; any other value is used as an
            // operator name that wraps the whole input document.
            bool isSetOperator = updateOpt.ToLowerInvariant() == UPDATE_OPT_OP_VAL_SET;
            var dataLoadMode = specs.DataLoadMode;
            bool enableCustomLookup = specs.EnableCustomLookupQuery;

            foreach (var batchPart in batch)
            {


                object theObj = batchPart.Document;

                BsonDocument inputDoc = (BsonDocument)theObj;

                IMongoQuery query = null;
                // With custom lookup each document carries its own filter JSON, parsed without
                // option-line handling; otherwise the filter is built from the join columns and
                // the row's values.
                if (enableCustomLookup)
                {
                    query = BuildQuery(new QuerySpecs(batchPart.LookupQuery), false);
                }
                else
                {

                    // rows.IndexOf finds the row this document came from, which differs from the
                    // loop counter once rows that failed conversion have been left out of the
                    // batch.
                    query = GetQuery(specs, inputDoc, true, rows.IndexOf(batchPart.Record), rows);

                }


                if (isSetOperator)
                {
                    if (dataLoadMode == DataLoadMode.BulkUpdate || dataLoadMode == DataLoadMode.BulkInsertOrUpdate)
                    {
                        // E.g. {"$set": {"qty": 5}} passes and {"qty": 5} throws; only the first
                        // element is checked, and an empty document throws from First().
                        if (inputDoc.Elements.First().Name[0] != '$')
                        {
                            throw new Exception($"Update mode '{updateOpt}' requires top level element name to start with '$' sign. Check your json payload is correct.");
                        }
                    }
                }


                // dataRow is passed only as a 1-based row number for debug logging.
                AddToBulkOpt<BsonDocument>(dataLoadMode, updateMulti, bwe, query, isSetOperator, theObj, updateOpt, coll, specs, dataRow);

                dataRow++;
            }

            try
            {
                BulkWriteResult result = null;
                var tsStart = DateTime.Now;
                if (specs.Logger != null)
                {
                    if (specs.Logger.LogLevel >= LogLevelType.Verbose)
                    {
                        specs.Logger.FireInfo(string.Format("Started Mongo batch insert at col '{0}' and row : '{1}' with mode : '{2}'", GetFullCollectionName(coll), rows.Count, dataLoadMode));
                    }
                }
                if (wc != null)
                {
                    result = bwe.Execute(wc);
                }
                else
                {
                    result = bwe.Execute();
                }
                if (specs.Logger != null)
                {
                    if (specs.Logger.LogLevel >= LogLevelType.Verbose)
                    {
                        var tsEnd = DateTime.Now;
                        specs.Logger.FireInfo(string.Format("Completed bulkop (TimeTaken:{0})", tsEnd - tsStart));
                    }
                }

                if (result != null)
                {
                    if (specs.Logger != null)
                    {
                        if (specs.Logger.LogLevel >= LogLevelType.Verbose)
                        {
                            specs.Logger.FireInfo(string.Format("Wrote to collection [Inserted = {0}, Modified = {1}, Deleted={2}, Matched={3}, Req={4}]",
                                result.InsertedCount,
                                result.IsModifiedCountAvailable ? result.ModifiedCount.ToString() : "n/a",
                                result.DeletedCount,
                                result.MatchedCount,
                                result.RequestCount));
                        }
                    }

                    // Only the delete count is added to the shared counters here; inserted,
                    // matched and modified counts are only logged.
                    specs.DataLoadCounters.DeleteCount += result.DeletedCount;
                }
            }
            catch (MongoBulkWriteException wEx)
            {
                // A bulk write failure is rethrown as a plain exception describing its first write
                // error, which SaveRecords then hands to HandleBatchFailure.
                HandleMongoException(wEx);
            }

        }

        private static string GetFullCollectionName(MongoCollection coll)
        {
            return coll.FullName;
        }

        private static string GetCollectionName(MongoCollection coll)
        {
            return coll.Name;
        }

        /// <summary>
        /// Queues one document by load mode: BulkDelete removes, BulkInsertOrUpdateFast replaces
        /// one match, and BulkUpdate or BulkInsertOrUpdate update or upsert; any other mode queues
        /// nothing for the document.
        /// </summary>
        private static void AddToBulkOpt<T0>(DataLoadMode dataLoadMode, bool updateMulti, BulkWriteOperation<BsonDocument> bwe, IMongoQuery query, bool isSetOperator, object theObj, string updateOpt,
            MongoCollection coll, QuerySpecs specsSpecs, int dataRow) where T0 : BsonDocument
        {

            // In set mode updateMulti is forced off, so each queued update, upsert or delete
            // touches at most one matching document.
            if (isSetOperator && updateMulti)
            {
                updateMulti = false;
            }



            T0 bsonDoc = (T0)theObj;


            if (dataLoadMode == DataLoadMode.BulkDelete)
            {
                AddDelete<BsonDocument>(updateMulti, query, coll, specsSpecs, dataRow, bwe);
            }
            else if (dataLoadMode == DataLoadMode.BulkInsertOrUpdateFast)
            {
                AddReplace<BsonDocument>(dataLoadMode, query, coll, specsSpecs, dataRow, bsonDoc, bwe);
            }
            else if (dataLoadMode == DataLoadMode.BulkUpdate || dataLoadMode == DataLoadMode.BulkInsertOrUpdate)
            {
                AddUpdateOrUpsert<BsonDocument>(dataLoadMode, updateMulti, query, isSetOperator, updateOpt, coll, specsSpecs, dataRow, bsonDoc, bwe);
            }
        }

        /// <summary>
        /// With noModifierTag the document's own elements become the update, since they already
        /// hold operators such as $set; otherwise the whole document is nested under updateOpt,
        /// e.g. updateOpt '$inc' with {qty: 1} gives {$inc: {qty: 1}}.
        /// </summary>
        private static UpdateDocument CreateUpdateDocument(string updateOpt, BsonDocument mainDoc, bool noModifierTag = false)
        {
            if (noModifierTag)
            {
                return new UpdateDocument(mainDoc.Elements);
            }
            return new UpdateDocument(updateOpt, mainDoc);
        }

        /// <summary>
        /// Queues an upsert in BulkInsertOrUpdate mode and a plain update otherwise, each on all
        /// matches or only the first according to updateMulti; the debug log shows the query, the
        /// update and the upsert and multi flags in effect.
        /// </summary>
        private static void AddUpdateOrUpsert<T0>(DataLoadMode dataLoadMode, bool updateMulti, IMongoQuery query, bool isSetOperator, string updateOpt, MongoCollection coll, QuerySpecs specsSpecs, int dataRow, T0 bsonDoc, BulkWriteOperation<BsonDocument> bwe) where T0 : BsonDocument
        {
            UpdateDocument update = CreateUpdateDocument(updateOpt, bsonDoc, noModifierTag: isSetOperator);

            if (dataLoadMode == DataLoadMode.BulkInsertOrUpdate)
            {
                AddUpsert<BsonDocument>(updateMulti, query, bwe, update);
            }
            else
            {
                AddUpdate<BsonDocument>(updateMulti, query, bwe, update);
            }
            if (specsSpecs.Logger != null)
            {
                if (specsSpecs.Logger.LogLevel >= LogLevelType.Debug)
                {
                specsSpecs.Logger.FireInfo(string.Format("Executing CMD UPSERT : \t{0}:{1}\n\tUpdateDoc:{2}\n\tOptions:{3}\n\tCol:{4}\n\tRow:{5}", GetCollectionName(coll), query, update,
                    "{upsert:" + (dataLoadMode == DataLoadMode.BulkInsertOrUpdate).ToString().ToLowerInvariant() + ", multi:" + updateMulti.ToString().ToLowerInvariant() + "}",
                    GetFullCollectionName(coll), dataRow + 1));
                }
            }
        }

        /// <summary>
        /// Update applies the change to every document matching the query, UpdateOne only to the
        /// first.
        /// </summary>
        private static void AddUpdate<T0>(bool updateMulti, IMongoQuery query, BulkWriteOperation<T0> bwe, UpdateDocument update) where T0 : BsonDocument
        {
            if (updateMulti)
            {
                bwe.Find(query).Update(update);
            }
            else
            {
                bwe.Find(query).UpdateOne(update);
            }
        }

        /// <summary>
        /// Upsert makes the server insert a new document when nothing matches the query.
        /// </summary>
        private static void AddUpsert<T0>(bool updateMulti, IMongoQuery query, BulkWriteOperation<T0> bwe, UpdateDocument update) where T0 : BsonDocument
        {
            if (updateMulti)
            {
                bwe.Find(query).Upsert().Update(update);
            }
            else
            {
                bwe.Find(query).Upsert().UpdateOne(update);
            }
        }

        /// <summary>
        /// Replaces the first matching document wholesale with bsonDoc; no Upsert() is chained, so
        /// a document with no match is not inserted.
        /// </summary>
        private static void AddReplace<T0>(DataLoadMode dataLoadMode, IMongoQuery query, MongoCollection coll, QuerySpecs specsSpecs, int dataRow, T0 bsonDoc, BulkWriteOperation<T0> bwe) where T0 : BsonDocument
        {
            bwe.Find(query).ReplaceOne(bsonDoc);
            if (specsSpecs.Logger != null)
            {
                if (specsSpecs.Logger.LogLevel >= LogLevelType.Debug)
                {
                specsSpecs.Logger.FireInfo(string.Format("Executing CMD REPLACE : \t{0}:{1}\n\tReplaceDoc:{2}\n\tOptions:{3}\n\tCol:{4}\n\tRow:{5}", GetCollectionName(coll), query, bsonDoc,
                    "{upsert:" + (dataLoadMode == DataLoadMode.BulkInsertOrUpdate).ToString().ToLowerInvariant() + "}",
                    GetFullCollectionName(coll), dataRow + 1));
                }
            }
        }

        /// <summary>
        /// Remove deletes every document matching the query, RemoveOne only the first.
        /// </summary>
        private static void AddDelete<T0>(bool updateMulti, IMongoQuery query, MongoCollection coll, QuerySpecs specsSpecs, int dataRow, BulkWriteOperation<T0> bwe) where T0 : BsonDocument
        {
            if (updateMulti)
            {
                bwe.Find(query).Remove();
            }
            else
            {
                bwe.Find(query).RemoveOne();
            }
            if (specsSpecs.Logger != null)
            {
                if (specsSpecs.Logger.LogLevel >= LogLevelType.Debug)
                {
                specsSpecs.Logger.FireInfo(string.Format("Executing CMD DELETE : \t{0}:{1}\n\tCol:{2}\n\tRow:{3}\n\tDmlMode:BULKOPERATION", GetCollectionName(coll), query,
                    GetFullCollectionName(coll), dataRow + 1, updateMulti ? "DeleteMany" : "DeleteOne"));
                }
            }
        }

        /// <summary>
        /// Flattens a bulk write failure into one exception message: the driver's message, then
        /// only the first write error (the loop breaks after one), then the write concern error if
        /// it has a message; other Mongo exceptions are rethrown as they are.
        /// </summary>
        private static void HandleMongoException(MongoException xEx)
        {
            if (xEx is MongoBulkWriteException)
            {
                MongoBulkWriteException wEx = (MongoBulkWriteException)xEx;
                var sbErr = new StringBuilder();
                var ln = sbErr.AppendLine(wEx.Message);
                foreach (var err in wEx.WriteErrors)
                {
                    var lnErr = sbErr.AppendLine("Error : " + err.Message + " [Details]:" + err.Details?.ToString());
                    break;
                }
                if (wEx.WriteConcernError != null)
                {
                    if (!string.IsNullOrEmpty(wEx.WriteConcernError.Message))
                        sbErr.AppendLine("WriteConcernError : " + wEx.WriteConcernError.Message + " [Details]:" + wEx.WriteConcernError.Details?.ToString());
                }

                throw new Exception(sbErr.ToString());
            }
            else
            {
                throw xEx;
            }
        }

        /// <summary>
        /// Converts rows into PartitionDocuments in one of two shapes decided by the first row
        /// alone: if its first column is named '#_json', every row is treated as a single JSON
        /// value, otherwise each row's columns become document fields. A row that fails to convert
        /// goes to errorHandlingOptions when error handling is enabled, else stops the batch with
        /// an exception giving its 1-based row number and at most 1000 characters of rawDataJson.
        /// </summary>
        private List<PartitionDocument> BuildPartitionDocuments(List<Record> rows, ErrorHandlingOptions errorHandlingOptions, QuerySpecs specs)
        {
            List<PartitionDocument> batch = new List<PartitionDocument>();

            bool isJson = false, hasCustomLookup = false;
            if (rows.Count > 0)
            {
                if (rows[0].Columns[0].ExternalColumnName == "#_json") //Raw mode with JSON payload
                {
                    isJson = true;
                    // Marks raw mode on the first row only; GetQuery reads that flag from rows[0]
                    // for the whole batch.
                    rows[0].HasRawLoadModeSet = true;
                    hasCustomLookup = specs.EnableCustomLookupQuery;
                }

            }

            int intCounter = 0;
            foreach (Record row in rows)
            {
                intCounter++;
                string rawDataJson = null;
                try
                {
                    if (isJson)
                    {
                        //keep as is when its (RAW + JSON) mode
                        if(hasCustomLookup)
                        {
                            // With custom lookup the row value is XML: Record/QueryDocument holds
                            // the filter JSON and Record/UpdateDocument the document to write; a
                            // row without UpdateDocument adds nothing to the batch and raises no
                            // error, and a missing QueryDocument leaves the filter text empty.
                            XmlDocument jsonDoc = XmlHelper.LoadXmlDocument(row.Values[0].ToString());
                            var node = jsonDoc.SelectSingleNode("Record/QueryDocument");
                            string queryDocJson = string.Empty;
                            if (node != null)
                            {
                                queryDocJson = node.InnerText;
                            }

                            var node1 = jsonDoc.SelectSingleNode("Record/UpdateDocument");
                            if (node1 != null)
                            {
                                batch.Add(new PartitionDocument(BsonDocument.Parse(node1.InnerText), row, queryDocJson));
                            }
                        }
                        else
                        {
                            rawDataJson = row.Values[0].ToString();
                            batch.Add(new PartitionDocument(BsonDocument.Parse(rawDataJson), row));
                        }


                    }
                    else  //Columnar view (Non Raw)
                    {
                        Dictionary<string, object> source = new Dictionary<string, object>();
                        List<IColumnInfo> pvColumns = row.Columns;
                        List<object> pvValues = row.Values;
                        for (int index = 0; index < pvColumns.Count; ++index)
                        {
                            // In column mode rawDataJson holds each column name in turn, so a
                            // failure reports the column being processed rather than JSON text.
                            rawDataJson = pvColumns[index].ExternalColumnName;
                            if (pvValues[index] is decimal) //Possible loss of precision cos Decimal is unsupported in mongo C#
                                FnSetField(source, rawDataJson, Convert.ToDouble(pvValues[index]));
                            else
                                FnSetField(source, rawDataJson, pvValues[index]);
                        }

                        // The nested parts built by FnSetField are already BsonDocuments; the
                        // remaining values go through the driver's BSON conversion when the
                        // document is created.
                        batch.Add(new PartitionDocument(new BsonDocument(source), row));
                    }
                }
                catch (Exception ex)
                {

                    if (errorHandlingOptions != null && errorHandlingOptions.EnableErrorHandling)
                    {
                        errorHandlingOptions.AddBadRow(row, ex);
                    }
                    else
                    {
                        throw new Exception(string.Format("{0} [Row:{1}]\n\tRecord:{2}", ex.Message, intCounter, CommonUtil.Left(rawDataJson, 1000)), ex);
                    }
                }
            }

            return batch;
        }

        public static object ParseBsonDocument(string json)
        {
            return BsonDocument.Parse(json);
        }

        /// <summary>
        /// Removes every document but keeps the collection itself.
        /// </summary>
        public void TruncateTable(string table)
        {
            var result = GetCollection(table).RemoveAll();
        }

        private MongoCollection<BsonDocument> GetCollection(string name)
        {
            return _database.GetCollection(name);
        }
        /// <summary>
        /// options, when given, must be IMongoCollectionOptions, otherwise the cast throws; with
        /// tableExistsCheck an existing collection is left untouched.
        /// </summary>
        private void CreateCollectionInternal(string tablename, object options, bool tableExistsCheck)
        {
            if (tableExistsCheck)
            {
                if (TableExists(tablename))
                {
                    return;
                }
            }
            if (options != null)
            {
                _database.CreateCollection(tablename, (IMongoCollectionOptions)options);
            }
            else
            {
                CommandResult outDocument = _database.CreateCollection(tablename);
            }
        }
        /// <summary>
        /// Checks existence first, so a missing collection is not an error.
        /// </summary>
        public void DeleteTableIfExists(string tablename, bool wait)
        {
            if (!TableExists(tablename)) return;
            DeleteTable(tablename);
        }

        private void InitDatabase(MongoDBConnection fileConnection, ref MongoDatabase MongoDatabase)
        {
            MongoDatabase = ConnectDatabase(fileConnection);
        }

        /// <summary>
        /// Treats a null StorageAccount as not yet connected and calls Connect only then; either
        /// way the connection's database is returned.
        /// </summary>
        private MongoDatabase ConnectDatabase(MongoDBConnection conn)
        {
            if (conn.StorageAccount == null)
            {
                conn.Connect();
            }
            return conn.MongoDatabase;
        }

        /// <summary>
        /// Materialises one page into a list. An empty page before any row has been processed
        /// triggers a check that the collection exists, so a wrong collection name is reported
        /// instead of returning nothing; errors from that check that mention listCollections are
        /// swallowed.
        /// </summary>
        private IEnumerable<BsonDocument> GetQueryResults(ref object continuationTokenObj, QuerySpecs specs)
        {
            var records = GetLazyEnumrator(specs, ref continuationTokenObj).ToList();
            if (records.Count <= 0)
            {
                // Check collection exists when there is no data returned

                if (specs.ProcessedRows == 0)
                {
                    //Mongo Collection
                    PageInfo info = continuationTokenObj as PageInfo;
                    // The PageInfo is available only while the token still holds it; once paging
                    // has ended the token is null and the check is skipped.
                    if (info != null)
                    {
                        var collection = (MongoCollection<BsonDocument>)info.Collection;
                        try
                        {
                            if (!collection.Exists())
                            {
                                throw new Exception($"The collection named '{collection.Name}' does not exists.");
                            }
                        }
                        catch (Exception e)
                        {
                            if (!e.Message.Contains("listCollections"))
                            {
                                throw;
                            }
                        }

                    }
                }
            }

            return records;
        }

        /// <summary>
        /// Returns the next page for specs. The first call builds the query, opens a cursor (or an
        /// aggregate or distinct result) and stores collection, query, cursor and enumerator in a
        /// PageInfo placed in the token; later calls reuse that enumerator, so each page resumes
        /// where the last one stopped. DataHelper.Fetch pulls one page from the enumerator, and
        /// ShouldEndPaging decides whether the token is cleared.
        /// </summary>
        private IEnumerable<BsonDocument> GetLazyEnumrator(QuerySpecs specs, ref object continuationTokenObj)
        {
            PageInfo pageInfo = continuationTokenObj as PageInfo;

            MongoCollection<BsonDocument> coll;
            IMongoQuery query;
            if (pageInfo != null)
            {
                coll = (MongoCollection<BsonDocument>)pageInfo.Collection;
                query = (IMongoQuery)pageInfo.CompiledQuery;
            }
            else
            {


                query = BuildQuery(specs);

                // A null query means the whole collection is read, so only the table name is
                // logged.
                if (query == null) FireInfo("Using query : " + specs.TableName);
                else FireInfo("Using query : " + query);

                coll = _database.GetCollection<BsonDocument>(specs.TableName);
                pageInfo = new PageInfo
                {
                    CurrentPageIndex = 0,
                    BatchSize = specs.BatchSize,
                    Collection = coll,
                    CompiledQuery = query
                };
                continuationTokenObj = pageInfo;
            }

            bool cancel;
            if (specs.DataLoadOptions != null)
            {
                // An 'updateopt' data load option switches reading to the aggregate or distinct
                // method run by RunDataLoadMethod; TryParseJsonQuery sets that option from the
                // JSON option block.
                if (specs.DataLoadOptions.ContainsKey("updateopt"))
                {
                    pageInfo.CurrentPageIndex++;

                    IList<BsonDocument> batch5;

                    if (pageInfo.Enumrator != null)
                    {
                        batch5 = DataHelper.Fetch(pageInfo.Enumrator, out cancel, specs);
                    }
                    else
                    {
                        pageInfo.Cursor = RunDataLoadMethod(specs, query, coll, ref continuationTokenObj);
                        pageInfo.Enumrator = pageInfo.Cursor.GetEnumerator();
                        batch5 = DataHelper.Fetch(pageInfo.Enumrator, out cancel, specs);
                    }

                    if (ShouldEndPaging(cancel, pageInfo, batch5))
                        continuationTokenObj = null;

                    return batch5;
                }
            }

            // Continuation call: keeps reading the open cursor, whose fields, sort order and limit
            // were applied when it was opened.
            if (pageInfo.Enumrator != null)
            {
                IList<BsonDocument> batch5 = DataHelper.Fetch(pageInfo.Enumrator, out cancel, specs);

                if (ShouldEndPaging(cancel, pageInfo, batch5))
                    continuationTokenObj = null;

                return batch5;
            }

            IEnumerable<BsonDocument> batch2;
            if (query == null)
            {
                // Without a filter the whole collection is read.
                batch2 = coll.FindAll();
            }
            else
            {
                batch2 = coll.Find(query);
            }

            pageInfo.Cursor = batch2;


            MongoCursor<BsonDocument> cur;
            cur = pageInfo.Cursor as MongoCursor<BsonDocument>;
            // Find and FindAll return a MongoCursor, and its options must be set before
            // enumeration starts; the cast checks that the cursor really is one.
            if (cur == null)
            {
                throw new Exception("Something went wrong while getting cursor for MongoDB");
            }

            if (!string.IsNullOrEmpty(_connection.CursorOptions))
            {
                ApplyCursorOptions(cur, _connection.CursorOptions);
            }

            if (specs.Columns != null)
            {
                // Restricts the returned fields to the requested columns.
                if (specs.Columns.Count > 0)
                    cur.SetFields(specs.Columns.ToArray());
            }

            if (specs.OrderByColumns != null)
            {
                if (specs.OrderByColumns.Count > 0)
                {
                    // Builds the sort key in the order of OrderByColumns, e.g. [a descending, b
                    // ascending] gives {a: -1, b: 1}.
                    SortByBuilder sortByBuilder = null;

                    foreach (OrderByColumn order in specs.OrderByColumns)
                    {
                        if (sortByBuilder == null)
                        {
                            if (order.Descending)
                            {
                                sortByBuilder = SortBy.Descending(order.ColumnName);
                            }
                            else
                            {
                                sortByBuilder = SortBy.Ascending(order.ColumnName);
                            }
                        }
                        else
                        {
                            if (order.Descending)
                            {
                                sortByBuilder = sortByBuilder.Descending(order.ColumnName);
                            }
                            else
                            {
                                sortByBuilder = sortByBuilder.Ascending(order.ColumnName);
                            }
                        }
                    }
                    cur.SetSortOrder(sortByBuilder);
                }
            }

            //Set it on cursor dont set pageinfo.bathsize (Its used for incrementing counter so it need to have original value)

            cur.BatchSize = specs.GetAdjustedBatchSize();

            // With batching on and MaxRows below the cursor batch size, the cursor is limited to
            // MaxRows, e.g. MaxRows 50 with a batch size of 1000 gives Limit 50.
            if (specs.BatchSize > 0)
            {
                if (specs.MaxRows < cur.BatchSize)
                {
                    cur.Limit = (int)specs.MaxRows;
                }
            }


            // The first page opened here counts as page 1, which ShouldEndPaging treats specially.
            pageInfo.CurrentPageIndex++;
            pageInfo.Enumrator = cur.GetEnumerator();
            if (pageInfo.Enumrator != null)
            {
                IList<BsonDocument> batch3 = DataHelper.Fetch(pageInfo.Enumrator, out cancel, specs);
                if (ShouldEndPaging(cancel, pageInfo, batch3))
                    continuationTokenObj = null;

                return batch3;
            }

            return pageInfo.Cursor;
        }

        /// <summary>
        /// Splits the options text on ',' into pairs and each pair on '=' into key and value, e.g.
        /// 'NOCURSORTIMEOUT,QUERYTIMEOUT=30'.
        /// </summary>
        public static Dictionary<string, string> GetCursorOptions(string cursorOptions)
        {
            return CommonUtil.GetKeyValueLookup(cursorOptions, ",", "=", false, false, false, null, true, false, false, false, false, null);
        }

        /// <summary>
        /// Collects the flag options into one QueryFlags value and sets it on the cursor once at
        /// the end, e.g. 'NoCursorTimeout, SlaveOk, QueryTimeout=30' sets both flags and a
        /// 30-second maximum time; an unknown key throws before the query runs.
        /// </summary>
        private static void ApplyCursorOptions(MongoCursor<BsonDocument> cursor, string cursorOptions)
        {
            if (cursorOptions == null) return;

            Dictionary<string, string> cursorOptionsLookup = GetCursorOptions(cursorOptions);

            // Map the cursor options
            // See: http://docs.mongodb.org/manual/reference/glossary/#term-cursor-flag

            QueryFlags flags = QueryFlags.None;

            foreach (var cursorOption in cursorOptionsLookup)
            {
                // Upper-casing here makes key matching case-insensitive against the constants.
                var key = cursorOption.Key.ToUpperInvariant();
                key = key.Trim();

                var value = "";
                if (cursorOption.Value != null)
                {
                    value = cursorOption.Value.Trim();
                }

                switch (key)
                {
                    // Prevent cursor from timing out
                    case CURSOR_OPT_NOCURSORTIMEOUT:
                        flags |= QueryFlags.NoCursorTimeout;
                        break;

                    // Use with TailableCursor. If we are at the end of the data, block for a while
                    // rather than returning no data. After a timeout period, we do return as
                    // normal.
                    case CURSOR_OPT_AWAITDATA:
                        flags |= QueryFlags.AwaitData;
                        break;

                    // Stream the data down
                    case CURSOR_OPT_EXHAUST:
                        flags |= QueryFlags.Exhaust;
                        break;

                    // Get partial results from mongos if some shards are
                    // down (instead of throwing an error)
                    case CURSOR_OPT_PARTIAL:
                        flags |= QueryFlags.Partial;
                        break;

                    // Tailable cursor 
                    case CURSOR_OPT_TAILABLECURSOR:
                        flags |= QueryFlags.TailableCursor;
                        break;

                    // Allow reading from secondary
                    case CURSOR_OPT_SLAVEOK:
                        flags |= QueryFlags.SlaveOk;
                        break;

                    // Query Timeout
                    case CURSOR_OPT_QUERY_TIMEOUT:
                        // The value must be a whole number of seconds; Convert.ToInt32 throws on
                        // any other text.
                        cursor.SetMaxTime(TimeSpan.FromSeconds(Convert.ToInt32(value)));
                        break;

                    default:
                        throw new Exception("Invalid MongoDB cursor option: " + key);
                }
            }
            cursor.SetFlags(flags);
        }

        /// <summary>
        /// Paging ends when Fetch reported cancel as false and continues when it reported true; an
        /// empty result on the first page (CurrentPageIndex at most 1) never ends paging here.
        /// </summary>
        private static bool ShouldEndPaging(bool cancel, PageInfo pageInfo, IList<BsonDocument> result)
        {
            if (pageInfo.CurrentPageIndex <= 1)
            {
                if (result.Count == 0) return false;
            }
            return !cancel;
        }

        /// <summary>
        /// Runs the read method named by the 'updateopt' option: 'aggregate' builds an aggregation
        /// from the pipeline array in the query document, 'distinct' returns the distinct values of
        /// the single requested column, and any other name throws; option names are looked up in
        /// lower case.
        /// </summary>
        private IEnumerable<BsonDocument> RunDataLoadMethod(QuerySpecs specs, IMongoQuery query, MongoCollection<BsonDocument> coll, ref object continuationTokenObj)
        {
            #region "aggregate"

            IEnumerable<BsonDocument> queryResult = null;

            string dataLoadMethod = specs.DataLoadOptions["updateopt"];
            switch (dataLoadMethod)
            {
                case "aggregate":
                    {
                        AggregateArgs cmd = new AggregateArgs();
                        var bsonDoc = query.ToBsonDocument();
                        // Visits each top-level element of the query document; an element named
                        // 'pipeline' (any case) supplies the stages, e.g. {pipeline: [{$match:
                        // {...}}, {$group: {...}}]} gives two stages.
                        var qryElements = bsonDoc.Elements.GetEnumerator();
                        while (qryElements.MoveNext())
                        {
                            var ele = qryElements.Current;
                            string attrName = ele.Name.ToLowerInvariant();

                            //A) Fetch Pipelines
                            List<BsonDocument> pipelines = new List<BsonDocument>();
                            if (attrName == "pipeline")
                            {
                                BsonArray eleArr = ele.Value as BsonArray;
                                if (eleArr != null)
                                {
                                    var eleEnumrator = eleArr.GetEnumerator();
                                    while (eleEnumrator.MoveNext())
                                    {
                                        BsonValue pipeline = eleEnumrator.Current;
                                        pipelines.Add(pipeline.AsBsonDocument);
                                    }
                                }
                            }
                            cmd.Pipeline = pipelines.ToArray();

                            //B) Fetch Other Options
                            bool outputMode = true, allowDiskUse = true;
                            // 'alloweduse' maps to AllowDiskUse and 'outputmode' true or false to
                            // cursor or inline output, both defaulting to true; Convert.ToBoolean
                            // accepts only 'true' or 'false' text.
                            if (specs.DataLoadOptions.ContainsKey("alloweduse"))
                            {
                                allowDiskUse = Convert.ToBoolean(specs.DataLoadOptions["alloweduse"]);
                            }

                            if (specs.DataLoadOptions.ContainsKey("outputmode"))
                            {
                                outputMode = Convert.ToBoolean(specs.DataLoadOptions["outputmode"]);
                                cmd.BatchSize = specs.BatchSize; //only works when output is cursor (Not inline);
                            }

                            cmd.AllowDiskUse = allowDiskUse;
                            cmd.OutputMode = outputMode ? AggregateOutputMode.Cursor : AggregateOutputMode.Inline;

                            if (specs.DataLoadOptions.ContainsKey("maxtimesec"))
                            {
                                // The value may be fractional, e.g. '2.5' gives a maximum time of
                                // 2.5 seconds.
                                cmd.MaxTime = TimeSpan.FromSeconds(Convert.ToDouble(specs.DataLoadOptions["maxtimesec"]));
                            }
                        }


                        queryResult = coll.Aggregate(cmd);
                    }
                    break;
                case "distinct":
                    {
                        // Distinct needs exactly one column, named in the select list.
                        if (specs.Columns == null || specs.Columns.Count <= 0)
                            throw new Exception("Distinct query requires Column list which are unique to pass as first one. e.g. Select unique _id from products -filter \"qty > 10\" ");
                        if (specs.Columns.Count > 1)
                            throw new Exception("Column list must be only single field with distinct query. e.g. Select unique _id from products -filter \"qty > 10\" ");

                        // Without a filter, distinct runs over the whole collection and MaxRows is
                        // not applied.
                        if (query == null)
                        {
                            // A document value is returned as it is; a scalar value is wrapped
                            // under the column name.
                            queryResult = coll.Distinct(specs.Columns[0]).Select(v => v.IsBsonDocument ? v.AsBsonDocument : new BsonDocument(specs.Columns[0], v));
                            break;
                        }

                        if (specs.MaxRows > 0)
                        {
                            // Take caps the number of distinct values on the client, after the
                            // server has returned them.
                            queryResult = coll.Distinct(specs.Columns[0], query).Take((int)specs.MaxRows).Select(v => v.IsBsonDocument ? v.AsBsonDocument : new BsonDocument(specs.Columns[0], v));
                            break;

                        }

                        queryResult = coll.Distinct(specs.Columns[0], query).Select(v => v.IsBsonDocument ? v.AsBsonDocument : new BsonDocument(specs.Columns[0], v));
                    }
                    break;
                default:
                    throw new Exception("Unsupported method of data load '" + dataLoadMethod + "'.");
            }

            #endregion
            return queryResult;
        }

        /// <summary>
        /// Renders the query built by BuildQuery as JSON text.
        /// </summary>
        public static string GetQueryString(QuerySpecs specs, bool hasOptionLine = true)
        {
            return BuildQuery(specs, hasOptionLine).ToJson();
        }

        /// <summary>
        /// Text that is not a query is tried only as a JSON filter; a query not yet parsed is tried
        /// as JSON first and otherwise parsed with the MQL parser; then the filter conditions are
        /// turned into one query. Returns null when there are no conditions, which makes the reader
        /// scan the whole collection.
        /// </summary>
        private static IMongoQuery BuildQuery(QuerySpecs specs, bool hasOptionLine = true)
        {
            IMongoQuery query = null;

            if (!specs.IsQuery)
            {
                IMongoQuery query2;
                if (TryParseJsonQuery(specs, out query2, hasOptionLine))
                {
                    return query2;
                }
                return null;
            }

            if (specs.ParsedQuery == null)
            {
                IMongoQuery query2;
                if (TryParseJsonQuery(specs, out query2))
                {
                    return query2;
                }
                specs.ParseQuery(ParserType.MqlParser);
            }


            if (specs.FilterConditions != null)
            {
                FilterCondition otherCondition = null;
                // A single condition is used directly; several are combined with the connector
                // taken from the first condition's NextOperation, since BuildFilterQueries rejects
                // mixed connectors.
                if (specs.FilterConditions.Count == 1)
                {
                    otherCondition = specs.FilterConditions[0];
                    query = BuildFilterQuery(otherCondition);
                }
                else if (specs.FilterConditions.Count > 1)
                {
                    List<IMongoQuery> mqs = BuildFilterQueries(specs.FilterConditions, ref otherCondition);

                    if (otherCondition != null && otherCondition.NextOperation == LogicalOperatorType.And)
                        query = Query.And(mqs);
                    else if (otherCondition != null && otherCondition.NextOperation == LogicalOperatorType.Or)
                        query = Query.Or(mqs);
                }
            }

            return query;
        }


        /// <summary>
        /// Treats trimmed text that starts with '{' and ends with '}' as a JSON filter. With
        /// hasOptionLine the text up to the first '}' is scanned as comma-separated options
        /// (collection, limit, columns, updateopt, $updateopt, dataloadmethod, maxtimesec), which
        /// are written into specs. Returns false for any other text so the caller can fall back to
        /// the parser.
        /// </summary>
        private static bool TryParseJsonQuery(QuerySpecs specs, out IMongoQuery query, bool hasOptionLine = true)
        {
            query = null;
            var sql = specs.OriginalSQL;

            string fullQuery = sql.Trim();
            string q = fullQuery;

            if (q.StartsWith("{") && q.EndsWith("}"))
            {
                if (hasOptionLine)
                {
                    //following syntax to define  table in Query as first line -[optional]or with statement line in the middle
                    var index = fullQuery.IndexOf("}", StringComparison.Ordinal);

                    // E.g. '{collection:orders, limit:10}' yields the options 'collection:orders'
                    // and 'limit:10'.
                    string[] arrOptions = fullQuery.Substring(0, index).Trim().Trim(",".ToCharArray()).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    foreach (string opt in arrOptions)
                    {
                        var optLower = opt.Replace("{", "").Replace("\"", "").ToLowerInvariant().Trim();
                        if (optLower.StartsWith("collection:")) //Defines collection use as first line
                        {
                            // Keeps the original case of the collection name and strips quotes and
                            // backslashes around it.
                            specs.TableName = opt.Substring(opt.IndexOf(":", StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim().Trim(@"""\".ToCharArray());
                        }

                        if (optLower.StartsWith("limit:"))
                        {
                            // limit applies only when no positive MaxRows was already set.
                            if (specs.MaxRows <= 0)
                                specs.MaxRows = Convert.ToInt32(opt.Substring(opt.IndexOf(":", StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim());
                        }

                        if (optLower.StartsWith("columns:"))
                        {
                            var colsStr = opt.Substring(opt.IndexOf(":", StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim().Trim(@"""\".ToCharArray());
                            specs.Columns = new List<string>(colsStr.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                        }

                        // Each call stores its option only when this entry starts with that
                        // option's name followed by ':'.
                        FnSetDataLoadOption("updateopt", specs, optLower, opt);
                        FnSetDataLoadOption("$updateopt", specs, optLower, opt);

                        string method = "dataloadmethod";
                        FnSetDataLoadOption(method, specs, optLower, opt);

                        string maxTime = "maxtimesec";
                        FnSetDataLoadOption(maxTime, specs, optLower, opt);

                    }
                }

                // Skips the leading option block when options are allowed and another object
                // follows it, so "{collection:x, limit:5}{...}" keeps only the filter object for
                // parsing. Otherwise the whole text is kept.
                var optEnd = fullQuery.IndexOf("}", StringComparison.Ordinal);
                if (hasOptionLine && fullQuery.Substring(optEnd + 1).TrimStart(" \t\r\n".ToCharArray()).StartsWith("{"))
                    fullQuery = fullQuery.Substring(fullQuery.IndexOf("{", optEnd, StringComparison.Ordinal));

                // Invalid JSON throws from BsonDocument.Parse rather than making the method return
                // false.
                var bsonDoc = BsonDocument.Parse(fullQuery);
                // QueryWrapper lets the parsed document be used directly as an IMongoQuery.
                var bsonQuery = QueryWrapper.Create(bsonDoc);
                query = bsonQuery;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the value under the lower-cased option name, with quotes and backslashes trimmed;
        /// keepCase false lower-cases the value too, and Dictionary.Add throws ArgumentException
        /// when the same option appears twice.
        /// </summary>
        private static void FnSetDataLoadOption(string optName, QuerySpecs specs, string optLower, string opt, bool keepCase = true)
        {
            string opt1 = optName.ToLowerInvariant();
            if (optLower.StartsWith(opt1 + ":"))
            {
                string rawValue = opt.Substring(opt.IndexOf(":", StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim();
                var val = rawValue.Trim(@"""\".ToCharArray());
                if (specs.DataLoadOptions == null)
                {
                    specs.DataLoadOptions = new Dictionary<string, string>();
                }
                if (keepCase)
                {
                    specs.DataLoadOptions.Add(opt1, val);
                }
                else
                {
                    specs.DataLoadOptions.Add(opt1, val.ToLowerInvariant());
                }
            }
        }

        private List<IMongoQuery> BuildFilterQueries(IEnumerable<FilterCondition> fcs)
        {
            FilterCondition otherCondition = null;
            return BuildFilterQueries(fcs, ref otherCondition);
        }

        /// <summary>
        /// Builds one query per condition and reports the first condition through otherCondition,
        /// filled only if it is null on entry, so the caller can read its connector. Connectors
        /// must all match: 'a=1 and b=2 or c=3' throws, while 'a=1 and b=2 and c=3' passes.
        /// </summary>
        private static List<IMongoQuery> BuildFilterQueries(IEnumerable<FilterCondition> fcs, ref FilterCondition otherCondition)
        {
            List<IMongoQuery> mqs = new List<IMongoQuery>();
            LogicalOperatorType op = LogicalOperatorType.None;
            foreach (FilterCondition fc in fcs)
            {
                if (otherCondition == null)
                {
                    otherCondition = fc;
                }
                mqs.Add(BuildFilterQuery(fc));
                if (fc.NextOperation != LogicalOperatorType.None)
                {
                    if (op != LogicalOperatorType.None && fc.NextOperation != op)
                    {
                        throw new Exception("Different type of conditional operators are not supported together. For it to work wrap it in parenthesis. ()");
                    }
                    op = fc.NextOperation;
                }
            }
            return mqs;
        }

        /// <summary>
        /// Maps one parsed condition to a driver query by its operator, then folds in any inner,
        /// parenthesised conditions. Contains and IContains build the regex without anchors, while
        /// IStarts and INotContains pass both anchor flags to CreateRegex.
        /// </summary>
        private static IMongoQuery BuildFilterQuery(FilterCondition aCondition)
        {
            IMongoQuery query = null;
            String attrName = null;
            if (aCondition.Operator != OperatorType.None)
            {
                attrName = aCondition.GetAttrName();
                // Quotes and spaces around the field name are stripped, e.g. "'price'" becomes
                // price.
                attrName = attrName.Trim("\"' ".ToCharArray());
            }
            if (aCondition.Tokens != null)
            {
                if (aCondition.Tokens.Count == 3)
                {
                    // A literal "" third token becomes an empty string, so the test compares with
                    // empty text rather than with two quote characters.
                    if (aCondition.Tokens[2].Text == "\"\"")
                    {
                        aCondition.Tokens[2].Text = "";
                    }
                }
            }

            if (aCondition.Operator == OperatorType.Equal)
            {
                query = Query.EQ(attrName, ParseExpressionValue(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.NotEqual)
            {
                query = Query.NE(attrName, ParseExpressionValue(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.GreaterThan)
            {
                query = Query.GT(attrName, ParseExpressionValue(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.GreaterThanOrEqual)
            {
                query = Query.GTE(attrName, ParseExpressionValue(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.Contains)
            {
                query = Query.Matches(attrName, CreateRegex(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.IContains)
            {
                query = Query.Matches(attrName, CreateRegex(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.IStarts)
            {
                query = Query.Matches(attrName, CreateRegex(aCondition.GetValue(), true, true));
            }
            else if (aCondition.Operator == OperatorType.NotContains)
            {
                query = Query.Not(Query.Matches(attrName, CreateRegex(aCondition.GetValue())));
            }
            else if (aCondition.Operator == OperatorType.INotContains)
            {
                query = Query.Not(Query.Matches(attrName, CreateRegex(aCondition.GetValue(), true, true)));
            }
            else if (aCondition.Operator == OperatorType.Between)
            {
                // Between is inclusive at both ends: $gte the first value and $lte the second.
                query = Query.And(Query.GTE(attrName, ParseExpressionValue(aCondition.GetValues()[0])), Query.LTE(attrName, ParseExpressionValue(aCondition.GetValues()[1])));
            }
            else if (aCondition.Operator == OperatorType.NotBetween)
            {
                query = Query.Not(Query.And(Query.GTE(attrName, ParseExpressionValue(aCondition.GetValues()[0])), Query.LTE(attrName, ParseExpressionValue(aCondition.GetValues()[1]))));
            }
            else if (aCondition.Operator == OperatorType.IsNull)
            {
                // Equality with BSON null also matches documents where the field is absent; the
                // IsNotNull branch below excludes both cases.
                query = Query.EQ(attrName, ParseExpressionValue(null));
            }
            else if (aCondition.Operator == OperatorType.IsNotNull)
            {
                query = Query.NE(attrName, ParseExpressionValue(null));
            }
            else if (aCondition.Operator == OperatorType.LessThan)
            {
                query = Query.LT(attrName, ParseExpressionValue(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.LessThanOrEqual)
            {
                query = Query.LTE(attrName, ParseExpressionValue(aCondition.GetValue()));
            }
            else if (aCondition.Operator == OperatorType.In)
            {
                query = Query.In(attrName, GetBsonValues(aCondition.ValueList));
            }
            else if (aCondition.Operator == OperatorType.NotIn)
            {
                query = Query.NotIn(attrName, GetBsonValues(aCondition.ValueList));
            }

            // Inner conditions are combined with the connector of the first inner condition; this
            // condition's own query is added to that inner list, and the result is joined with it
            // by the same connector, while without an own query the inner group stands alone.
            if (aCondition.InnerConditions.Count > 0)
            {
                FilterCondition innerOperation = null;
                IMongoQuery query2 = null;

                List<IMongoQuery> mqs = BuildFilterQueries(aCondition.InnerConditions, ref innerOperation);
                if (query != null)
                {
                    mqs.Add(query);
                }
                if (innerOperation.NextOperation == LogicalOperatorType.And)
                {
                    query2 = Query.And(mqs);
                }
                else if (innerOperation.NextOperation == LogicalOperatorType.Or)
                {
                    query2 = Query.Or(mqs);
                }

                if (query != null)
                {
                    if (innerOperation.NextOperation == LogicalOperatorType.And)
                    {
                        query = Query.And(query, query2);
                    }
                    else if (innerOperation.NextOperation == LogicalOperatorType.Or)
                    {
                        query = Query.Or(query, query2);
                    }
                }
                else
                {
                    query = query2;
                }
            }
            return query;
        }

        /// <summary>
        /// Turns a LIKE-style value into a BSON regex: '*' becomes '.*' and the optional anchors ^
        /// and $ are added, e.g. 'ab*c' with both flags gives ^ab.*c$. A trailing space-separated
        /// block made only of '|', '/' and '%' is removed and kept as options; when it contains
        /// '%', only the first word is used, with no wildcard conversion or anchors. An empty value
        /// gives an empty pattern, which matches any string.
        /// </summary>
        private static BsonRegularExpression CreateRegex(ExpressionValue exVal, bool startWith = false, bool endsWith = false)
        {
            var rawExpVal = exVal.TextNoQuotes;

            if (string.IsNullOrEmpty(rawExpVal)) return new BsonRegularExpression(rawExpVal);


            string regexOption = "";
            bool hasCaseInsensitive = false;
            string exValNoOption = rawExpVal.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[
                0]; //always just pick first block

            if (rawExpVal.Contains(" "))
            {
                var spaceIdx = rawExpVal.LastIndexOf(" ");
                string opts = rawExpVal.Substring(spaceIdx);
                opts = opts.TrimStart(" ".ToCharArray());
                if (string.IsNullOrEmpty(opts.Trim("|/% ".ToCharArray())))
                {
                    hasCaseInsensitive = opts.Contains("%");
                    rawExpVal = rawExpVal.Remove(spaceIdx);
                    regexOption = opts;
                }
            }

            if (hasCaseInsensitive)
            {
                rawExpVal = exValNoOption;
                regexOption = regexOption.Replace("%", "");
            }
            else
            {
                rawExpVal = rawExpVal.Replace("*", ".*");

                if (startWith)
                    rawExpVal = "^" + rawExpVal;

                if (endsWith)
                    rawExpVal += "$";
            }

            return new BsonRegularExpression(rawExpVal, regexOption);
        }

        /// <summary>
        /// Maps null to BsonNull.Value explicitly before any value reaches BsonValue.Create.
        /// </summary>
        private static BsonValue ToBsonValue(object value)
        {
            if (value == null) return BsonNull.Value;
            return BsonValue.Create(value);
        }

        /// <summary>
        /// Recognises two literal forms, matched in any case: 'new Date(...)', parsed with
        /// DateTime.Parse, and 'ObjectId(...)', turned into an ObjectId; any other value passes
        /// through unchanged, or is forced to an ObjectId when convertToObjectId is set. A null
        /// expression gives BSON null.
        /// </summary>
        private static BsonValue ParseExpressionValue(ExpressionValue val, bool convertToObjectId = false)
        {
            if (val == null)
                return ToBsonValue(null);
            object value = val.Value;
            // Matching uses the lower-cased text, but the value is cut from the original text, so
            // its case is kept.
            string valStr = value.ToString().ToLowerInvariant();

            string prefix = "new date";
            if (valStr.StartsWith(prefix) && valStr.EndsWith(")"))
            {
                // The cut keeps what comes after "new date" and before the closing bracket, and the
                // opening bracket is removed before the text is given to DateTime.Parse.
                var dateVal = value.ToString().Substring(prefix.Length, valStr.Length - prefix.Length - 1).Trim().TrimStart('(').Trim();
                value = DateTime.Parse(dateVal);
            }
            else
            {
                prefix = "objectid(";
                if (valStr.StartsWith(prefix) && valStr.EndsWith(")"))
                {
                    var objVal = value.ToString().Substring(prefix.Length, valStr.Length - prefix.Length - 1).Trim();
                    value = new ObjectId(objVal);
                }
                else if (convertToObjectId)
                {
                    value = new ObjectId(value.ToString());
                }
            }
            return ToBsonValue(value);
        }

        /// <summary>
        /// Pads the 12-byte ObjectId with four fixed bytes to reach the 16 bytes a Guid needs;
        /// because the other overload takes the first 12 bytes back, ObjectId → Guid → ObjectId
        /// returns the same id.
        /// </summary>
        public static Guid AsGuid(ObjectId oid)
        {
            byte[] b = oid.ToByteArray().Concat(new byte[] { 5, 5, 5, 5 }).ToArray();
            return new Guid(b);
        }

        /// <summary>
        /// Keeps only the first 12 of the Guid's 16 bytes, so only Guids made by the other overload
        /// convert back without loss.
        /// </summary>
        public static ObjectId AsGuid(Guid gid)
        {
            byte[] b = gid.ToByteArray().Take(12).ToArray();
            return new ObjectId(b);
        }

        private static IEnumerable<BsonValue> GetBsonValues(List<ExpressionValue> argList)
        {
            List<BsonValue> result = new List<BsonValue>();
            foreach (ExpressionValue val in argList)
            {
                result.Add(ParseExpressionValue(val));
            }
            return result;
        }

        /// <summary>
        /// Wraps each document as a MongoDBTableEntity; a document that fails to wrap goes to the
        /// bad-row list, as a Record holding the raw document and no columns, when error handling
        /// is enabled, or else stops the read with its 1-based position and at most 1000 characters
        /// of the document. The collected entities are then handed to the base class, whose return
        /// value is the count QueryTable uses to decide whether to keep paging.
        /// </summary>
        private int AddResultToList(QuerySpecs specs, IEnumerable<BsonDocument> records, List<INoSQLEntity> outputList)
        {
            ErrorHandlingOptions eh = specs.ErrorHandlingOptions;
            List<INoSQLEntity> sqlEntities = new List<INoSQLEntity>();
            long intCounter = 0;
            foreach (BsonDocument document in records)
            {
                intCounter++;
                try
                {
                    sqlEntities.Add(new MongoDBTableEntity(document, specs));
                }
                catch (Exception ex)
                {
                    if (eh != null && eh.EnableErrorHandling)
                    {
                        Record rec2 = new Record(null, new List<object>() { document });
                        eh.AddBadRow(rec2, CreateRowException(ex, intCounter, document));
                        continue;
                    }
                    throw CreateRowException(ex, intCounter, document);
                }
            }
            return base.AddResultToList(specs, outputList, sqlEntities);
        }

        private static Exception CreateRowException(Exception ex, long rowNumber, BsonDocument dataRow)
        {
            return new Exception(string.Format("{0} [Row:{1}]\n\tRecord:{2}", ex.Message, rowNumber, dataRow == null ? "-null-" : CommonUtil.Left(dataRow.ToString(), 1000)), ex);
        }

        /// <summary>
        /// Uses fetchFirst, so only the first collection name is wrapped; returns null when the
        /// database has no collections.
        /// </summary>
        public INoSQLTable GetFirstTable()
        {
            return GetTableInfoList(true).FirstOrDefault();
        }



        /// <summary>
        /// Lists every database on the connected server, not only the bound one.
        /// </summary>
        public IEnumerable<string> GetDatabaseNames()
        {
            return _server.GetDatabaseNames();
        }

        /// <summary>
        /// An empty name means the bound database; any other name opens that database on the same
        /// server.
        /// </summary>
        public IEnumerable<string> GetCollectionNames(string dbName = "")
        {
            if (dbName == "")
            {
                return GetTableList();
            }
            else
            {
                var db = _server.GetDatabase(dbName);
                return GetTableList(db);
            }
        }

        /// <summary>
        /// Builds nested documents from dotted column names: 'a.b.c' = 5 gives {a: {b: {c: 5}}},
        /// and a later 'a.b.d' = 6 reuses the same inner documents to give {a: {b: {c: 5, d: 6}}}.
        /// A repeated dotted leaf is overwritten, a duplicate plain name throws from
        /// Dictionary.Add, and a first segment already holding a non-document value throws from the
        /// cast, which makes the row a bad row.
        /// </summary>
        private void FnSetField(Dictionary<string, object> dict, string fieldName, object val)
        {
            if (fieldName.Contains("."))
            {
                var subFields = fieldName.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                int subFieldCounter = 1;
                BsonDocument newBson = null;
                if (dict.ContainsKey(subFields[0]))
                {
                    newBson = (BsonDocument)dict[subFields[0]];
                }
                else
                {
                    newBson = new BsonDocument();
                    dict.Add(subFields[0], newBson);
                }
                subFieldCounter++;
                do
                {
                    var cfieldName = subFields[subFieldCounter - 1];
                    if (subFieldCounter >= subFields.Length)
                    {
                        if (newBson.Contains(cfieldName))
                        {
                            newBson[cfieldName] = ToBsonValue(val);
                        }
                        else
                        {
                            var md = newBson.Add(new BsonElement(cfieldName, ToBsonValue(val)));
                        }
                        break;
                    }

                    if (newBson.Contains(cfieldName))
                    {
                        newBson = (BsonDocument)newBson[cfieldName];
                    }
                    else
                    {
                        var newDoc = new BsonDocument();
                        newBson.Add(new BsonElement(cfieldName, newDoc));
                        newBson = newDoc;
                    }
                    subFieldCounter++;
                } while (true);
            }
            else
            {
                dict.Add(fieldName, val);
            }
        }

        /// <summary>
        /// Delegates to MongoDBTestJsonGenerator for sample documents, optionally including ones
        /// meant to fail.
        /// </summary>
        public List<PartitionDocument> GetTestData(bool createErrorData = false, int maxRows = 10)
        {
            MongoDBTestJsonGenerator codeGen = new MongoDBTestJsonGenerator();
            return codeGen.GetTestData(createErrorData: createErrorData, maxRows: maxRows);
        }
        public string GetTestJson(int id, bool createError = false)
        {
            MongoDBTestJsonGenerator codeGen = new MongoDBTestJsonGenerator();
            return codeGen.GetJson(id, false, false, 4194304);
        }

        #endregion Implementation of INoSQLHelper
    }
}
