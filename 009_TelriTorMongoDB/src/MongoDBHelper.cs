/*
 * Connects a MongoDB database to the NoSQL helper contract. It lists, checks, creates, empties and
 * drops collections, reads documents page by page, and writes rows back as bulk inserts or as
 * batched update, upsert, replace and delete operations. Reads go from QueryTable through
 * GetDocumentsInBatches and FetchDocuments, which build a filter with GetFilterQuery and then open
 * a cursor or run an aggregate, distinct or raw command. Reads resume through a PageInfo object
 * passed around as the continuation token. Writes go from SaveRecords through GetMongoDocuments,
 * which turns each Record into a BsonDocument, and then to either InsertRecordBulk or
 * SaveRecordsInBatch, which queues one bulk request per document and executes the lot together.
 * The constructor resolves the database, server and client from the connection once, and most
 * collection calls then go through that shared database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using global::MongoDB.Bson;
using global::MongoDB.Bson.IO;
using global::MongoDB.Bson.Serialization;
using global::MongoDB.Driver;
using global::MongoDB.Driver.Builders;
using MongoTestSupport;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Implements INoSQLHelper for MongoDB on top of the legacy driver types (MongoServer,
    /// MongoDatabase, Query builders), with shared behaviour such as AddResultToList and
    /// HandleBatchFailure coming from NoSQLHelperBase.
    /// </summary>
    public class MongoDBHelper : NoSQLHelperBase, INoSQLHelper
    {
        /// <summary>
        /// Kept so that cursor options, the connection string and the Connection property all read
        /// from the same connection object.
        /// </summary>
        private readonly MongoDBConnection _conn;
        /// <summary>
        /// Resolved once in the constructor. GetTableInfoList refuses to run when it is still null.
        /// </summary>
        private readonly MongoDatabase _database;
        /// <summary>
        /// Used for request pinning in InsertRecordBulk, for listing databases, and for opening a
        /// database by name in GetCollectionNames.
        /// </summary>
        private readonly MongoServer _server;
        private MongoClient _client;
        private MongoDBContext _context;

        /// <summary>
        /// Self-check for BSON date round-tripping. It writes a one-field document holding the
        /// current time in two strict JSON modes, checks that each output contains the expected
        /// date fragment, and parses each output back so that any parse error surfaces. It reports
        /// by writing to the console.
        /// </summary>
        public static void TestBsonDateSerialization()
        {
            DateTime originalDate = DateTime.Now;
            // The expected ISO text is rebuilt from the epoch milliseconds, not from the local
            // DateTime. The helper returns UTC, so the "s" format (seconds, no fraction) lines up
            // with the Z suffix used later.
            long originalMilliSec = new BsonDateTime(originalDate).MillisecondsSinceEpoch;
            string originalDateStr = BsonUtils.ToDateTimeFromMillisecondsSinceEpoch(originalMilliSec).ToStringInvariant("s");

            var doc = new BsonDocument("date", originalDate);
            long originalMilliSec2 = originalMilliSec;

            // With OutputIsoDateInStrictMode off, strict mode writes the date as its epoch
            // milliseconds. That is the form the first expected fragment checks for.
            var writerSettings = new JsonWriterSettings { OutputMode = JsonOutputMode.Strict, OutputIsoDateInStrictMode = false };
            string actualJson = doc.ToJson(writerSettings);
            Console.WriteLine("Serialization Mode : " + writerSettings.OutputMode + " ; JSON = " + actualJson);
            // Builds the first expected fragment. For example, 1500 milliseconds gives "date" :
            // 1500, which is matched with Contains anywhere in the JSON output.
            string expectedDateJson = string.Format(@"""date"" : {0}", originalMilliSec2).Replace("{{", "{").Replace("}}", "}");
            bool isOk = CommonUtil.AssertValue("output should match", MatchOperator.Contains, expectedDateJson, actualJson);

            //test loading - should not throw error
            BsonDocument loadedDoc = BsonDocument.Parse(actualJson);
            Console.WriteLine("Deserialization Done. Result="+ loadedDoc);


            // Prints a separator line between the two serialization runs.
            Console.WriteLine($"--- {"\r\n"}");

            // Second run with ISO output turned on, so the same date should now appear as an
            // ISODate string instead of a number.
            writerSettings = new JsonWriterSettings { OutputMode = JsonOutputMode.Strict, OutputIsoDateInStrictMode = true };
            actualJson = doc.ToJson(writerSettings);
            Console.WriteLine("Serialization Mode : " + writerSettings.OutputMode + " ; JSON = " + actualJson);
            // For the ISO mode the expected fragment wraps the UTC seconds-precision string in
            // ISODate("...Z").
            var expectedDateJson2 = string.Format(@"""date"" : ISODate(""{0}Z"")", originalDateStr).Replace("{{", "{").Replace("}}", "}");
            bool isOk2 = CommonUtil.AssertValue("output should match", MatchOperator.Contains, expectedDateJson2, actualJson);

            //test loading - should not throw error
            loadedDoc = BsonDocument.Parse(actualJson);
            Console.WriteLine("Deserialization Done. Result="+ loadedDoc);
        }

        /// <summary>
        /// Passes the MongoDB type, factory and connection to the base class. It then resolves the
        /// database before reading the server and client from the connection, because resolving the
        /// database may first call Connect on it.
        /// </summary>
        public MongoDBHelper(MongoDBConnection connection, INoSQLFactory factory) : base(NoSQLType.MongoDB, factory, connection)
        {
            _conn = connection;
            _database = null;
            _server = null;
            SetMongoDatabaseIfRequired(_conn, ref _database);
            _server = _conn.MongoServer;
            _client = _conn.MongoClient;
        }
        /// <summary>
        /// Exposes the MongoDB connection through the generic cloud storage interface.
        /// </summary>
        public ICloudStorageConnection Connection => _conn;
        /// <summary>
        /// Convenience overload that always reads the full result in one call. It passes
        /// returnInBatch false with a fresh null token, so all pages are pulled until a stop
        /// condition is met.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, INoSQLContext ctx)
        {
            object obj = null;
            return QueryTable(specs, false, ref obj, ctx);
        }
        /// <summary>
        /// Accepts any text; it returns true without inspecting the query.
        /// </summary>
        public bool ParseQuery(string jsonQuery)
        {
            return true;
        }
        /// <summary>
        /// Reads documents into entities in one of three ways. With a null token and returnInBatch
        /// set, one page is read and the token is left holding a PageInfo so the caller can ask for
        /// the next page. With a null token and no batching, pages are read in a loop until the
        /// result is complete. With a token supplied, reading resumes from it for one more page.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, bool returnInBatch, ref object continuationTokenObj, INoSQLContext ctx1)
        {
            MongoDBContext mongoDBContext = (MongoDBContext)ctx1;
            List<INoSQLEntity> list = new List<INoSQLEntity>();
            // Stops at once when earlier calls sharing these specs have already reached the row
            // limit, returning an empty list.
            if (specs.ReachedMaxRowLimit())
            {
                return list;
            }
            try
            {
                if (continuationTokenObj == null)
                {
                 if(returnInBatch)
                    {
                        // FetchDocuments replaces the caller's null token with a PageInfo, or sets
                        // it back to null when the cursor is already exhausted after the first
                        // page.
                        IEnumerable<BsonDocument> documents = GetDocumentsInBatches(ref continuationTokenObj, specs);
                        // Only one page is returned here. The caller drives any later pages by
                        // passing the token back in.
                        int countSavedInThisBatch = AddMongoDocumentsToResultList(specs, documents, list);
                    }
                    else
                    {
                        // A local token keeps the caller's token null, because this path reads
                        // everything in one call and leaves nothing to resume.
                        object enumrator = null;
                        do
                        {
                            IEnumerable<BsonDocument> documents = GetDocumentsInBatches(ref enumrator, specs);
                            int countSavedInThisBatch = AddMongoDocumentsToResultList(specs, documents, list);
                            // Ends the loop when BatchSize is zero or less (a single fetch is
                            // treated as the whole result), when a page adds no entities, or when
                            // the row limit is reached. Otherwise it goes on until FetchDocuments
                            // clears the token at end of cursor.
                            if (specs.BatchSize <= 0 || countSavedInThisBatch <= 0 || specs.ReachedMaxRowLimit()) break;
                        } while (enumrator != null);
                    }
                }
                else
                {
                    AssertHelper.AssertNullArgument(continuationTokenObj, "ContinuationToken");

                    // Resumes the cursor or command enumerator stored in the PageInfo token from
                    // an earlier call.
                    IEnumerable<BsonDocument> documents = GetDocumentsInBatches(ref continuationTokenObj, specs);
                    int countSavedInThisBatch = AddMongoDocumentsToResultList(specs, documents, list);
                }
            }
            catch (MongoQueryException ex)
            {
                //If we will parse _id as guid it will error with below
                //Message = Element '_id' does not match any field or property of class
                if (ex.Message.Contains("does not match"))
                {
                    // Turns the driver's field-mismatch error into guidance on BatchSize=0 for
                    // this table, keeping the driver exception as the inner exception. Any other
                    // query error is rethrown unchanged by the next line.
                    throw new Exception("Error: Beacuse BsonDocument has more fields so Json converter does not know." + ProcessHelper.GetZappyLink("Please use {boxOnly}{wideBox}{hideParent}...$hide:hide$", "", "") + ".\r\n\r\nSuggested Solution: Use [DataLoadOptions = BatchSize=0] for Table [" + specs.TableName + "] in Select Statement.\r\nExample: {\"find\" : \"MyTab\", DataLoadOptions = BatchSize=0  }$end-hide$", ex);
                }

                throw;
            }

            return list;
        }

        /// <summary>
        /// Returns the collection names of the given database as reported by the driver.
        /// </summary>
        public static IEnumerable<string> GetTableList(MongoDatabase db)
        {
            return db.GetCollectionNames();
        }

        /// <summary>
        /// Lists collections of the database resolved in the constructor.
        /// </summary>
        public IEnumerable<string> GetTableList()
        {
            return GetTableList(_database);
        }


        /// <summary>
        /// Wraps each collection name in a NoSQLTable. With fetchFirst set it stops after the first
        /// name, which is how GetFirstTable gets a single table cheaply.
        /// </summary>
        public List<INoSQLTable> GetTableInfoList(bool fetchFirst = false)
        {
            List<INoSQLTable> result = new List<INoSQLTable>();

            // Guards the listing, since a null database means the connection never produced a
            // database handle.
            if (_database == null) throw new Exception("Please check connection . it seems its not able to connect.(MongoDB Database is null)");
            IEnumerable<string> tables = null; 
            //Possble error from server - Command listCollections requires authentication
            try
            {
                tables = this.GetTableList();
            }
            catch (Exception ex)
            {
                // Only failures whose message mentions listCollections get the fallback path.
                // Every other exception is rethrown as is.
                if (ex.Message.Contains("listCollections"))
                {
                    // Fallback listing that sends the listCollections command directly with
                    // nameOnly set, so the reply carries just the names.
                    CommandDocument command = new CommandDocument {
                        {"listCollections", 1},
                        { "nameOnly", true }
                    };
                    // Reads names from the reply's cursor.firstBatch array. Only names in that
                    // first batch are taken; no further getMore is issued.
                    tables = _database.RunCommand(command).Response["cursor"]["firstBatch"].AsBsonArray.Values.Select(k => k["name"].AsString).ToList();
                }
                else throw;
            }

            foreach (var t in tables)
            {
                result.Add(new NoSQLTable(t));
                // Leaves the loop after adding one table when only the first name is wanted.
                if (fetchFirst) break; //If we need First table name only
            }

            return result;
        }

        /// <summary>
        /// Creates the collection only when TableExists reports it missing.
        /// </summary>
        public void CreateTableIfNotExist(string tablename, object options)
        {
            DoCreateTable(tablename, options, true);
        }

        /// <summary>
        /// Creates the collection without checking first, so any error from the server for an
        /// existing collection reaches the caller.
        /// </summary>
        public void CreateTable(string tablename, object options)
        {
            DoCreateTable(tablename, options, false);
        }
        /// <summary>
        /// Asks the driver whether the collection exists. When this fails with a command error on
        /// Azure Cosmos DB and the message mentions both listCollections and not authorized, a
        /// message pointing to an alternative is thrown instead. Any other command error is
        /// rethrown.
        /// </summary>
        public bool TableExists(string tablename)
        {

            try
            {
                return _database.CollectionExists(tablename);
            }
            catch (MongoCommandException ex)
            {
                if (IsAzureCosmosDB(this._conn.ConnectionString))
                {
                    // IndexOf > 0 means each phrase must appear after the first character of the
                    // message to count.
                    if (ex.Message.IndexOf("listCollections") > 0)
                        if (ex.Message.IndexOf("not authorized") > 0)
                        {
                            throw new Exception("Azure CosmosDB Does not support advance features. As alternate solution Use SQL Statement with Invoke DDL Python", ex);
                        }
                }

                throw;
            }

        }

        /// <summary>
        /// Detects Azure Cosmos DB by a case-insensitive search for its host suffix in the
        /// connection string. A match at position 0 is not counted because the test is &gt; 0.
        /// </summary>
        private bool IsAzureCosmosDB(string connectionString)
        {
            return connectionString.IndexOf("cosmosdb.azure.com", StringComparison.OrdinalIgnoreCase) > 0;
        }
        /// <summary>
        /// Drops the collection and throws with the server's error message when the command result
        /// is not Ok.
        /// </summary>
        public void DeleteTable(string tablename)
        {
            var commandResult = _database.DropCollection(tablename);
            if (!commandResult.Ok) {
                throw new Exception(string.Format(commandResult.ErrorMessage));
            }

        }

        /// <summary>
        /// Inserts one document. The record must already be a BsonDocument; any other type fails at
        /// the cast.
        /// </summary>
        public void InsertRecord(object record, string tablename, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            BsonDocument bsonDoc = (BsonDocument)record;

            var collection = GetMongoCollection(tablename);
            WriteConcernResult result = collection.Insert(bsonDoc);


        }

        /// <summary>
        /// Runs the same bulk insert as InsertRecordBulk; there is no separate single-thread code
        /// path.
        /// </summary>
        public void InsertRecordBulkSingleThread(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            this.InsertRecordBulk(entities, specs, ctx, errorHandlingOptions);
        }

        /// <summary>
        /// Bulk-inserts the documents of all partition entries into the collection named by
        /// specs.TableName.
        /// </summary>
        public void InsertRecordBulk(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            // The cast is lazy, so an entry whose Document is not a BsonDocument fails only when
            // InsertBatch enumerates it.
            IEnumerable<BsonDocument> docs = entities.Select(e => e.Document).Cast<BsonDocument>();

            var collection = GetMongoCollection(specs.TableName);

            // RequestStart pins the requests in this block to one server connection, and disposing
            // the handle releases it.
            using (_server.RequestStart(_database))
            {
                IEnumerable<WriteConcernResult> result = collection.InsertBatch(docs);
            }
        }


        /// <summary>
        /// Builds the filter that locates the stored document for one row, with one equality test
        /// per join column, combined with And when and is true and Or otherwise. A join column
        /// "left = right" reads the value from the nested path left in the row document and tests
        /// field right. A column written "a-&gt;b" tests field a.b but reads the value from the
        /// top-level element named "a-&gt;b". For example, columns id and "cust = customer.id" give
        /// id equal to the row's id AND customer.id equal to the row's cust.
        /// </summary>
        private static IMongoQuery prepareFilterPredicate(QuerySpecs specs, BsonDocument bsonDoc, bool and, int rowNum, List<Record> origRows)
        {
            IMongoQuery mQ = null, tQ = null;

            int colCount = 0;

            //We must have atleast 1 column to be processed
            var row = origRows[0];
            // GetMongoDocuments sets this flag on the first row when the rows carry whole JSON
            // documents in their first column.
            bool hasRawLoadMode = row.HasRawLoadModeSet;

            foreach (var jc in specs.JoinColumns)
            {
                string colName = jc.ColumnName;

                string rightColName = jc.ColumnName;
                string rightColDelimiter = "=";
                bool forceResolveNested = false;
                // Only a "=" after the first character splits the spec. A spec that starts with
                // "=" keeps its whole text as the column name.
                int delimiterIndex = jc.ColumnName.IndexOf(rightColDelimiter, System.StringComparison.OrdinalIgnoreCase);
                if (delimiterIndex > 0)
                {
                    forceResolveNested = true;
                    colName = colName.Substring(0, delimiterIndex).Trim(); //Left Side
                    rightColName = rightColName.Substring(delimiterIndex + rightColDelimiter.Length).Trim(); //Right Side
                }
                else if (colName.Contains("->"))
                {
                    rightColName = colName.Replace("->", ".");
                }

                BsonValue val;

                if (hasRawLoadMode)
                {
                    // In raw mode with more than one column, a key can come from a separate mapped
                    // column of the original row. This is tried before the JSON document itself.
                    if (row.Columns.Count > 1)
                    {
                        Record origRow = origRows[rowNum];
                        // Looks the key up by external column name, ignoring case, in the row at
                        // rowNum.
                        int keyIdx = origRow.Columns.FindIndex(c => c.ExternalColumnName.EqualsIgnoreCase(colName));

                        if (keyIdx >= 0)
                        {
                            val = BsonValue.Create(origRow.Values[keyIdx]);
                        }
                        else
                        {
                            val = BsonValue.Create(SelectTokenByPath(bsonDoc, colName, forceResolveNested));
                        }
                    }
                    else
                    {
                        //All Columns are raw mode so we should take JSON from 1st column
                        val = BsonValue.Create(SelectTokenByPath(bsonDoc, colName, forceResolveNested));
                    }
                }
                else
                {
                    val = BsonValue.Create(SelectTokenByPath(bsonDoc, colName, forceResolveNested));
                }
                

                if (val == null)
                {
                    // Stops the whole batch with a message naming the filter field when no key
                    // value could be obtained for this row.
                    throw new Exception(string.Format("Please ReCheck Primary Key and Load Mode Setting. we dont find '{0}' in  RowJSON. If you are using Json in 1st col then provide NONRAW mode and map other columns to first col.  Target JSON may look like {{'key':7909, 'title':'test1', 'json': '{{\"id\" : \"1100\", \"name\" : \"Dummy Data-Id:1\"}}' }} and do not use * character", rightColName));
                }


                tQ = Query.EQ(rightColName, val);
                if (colCount > 0)
                {
                    // Later columns wrap the query built so far. Three columns with and set
                    // produce And(And(q1, q2), q3).
                    mQ = (and) ? Query.And(mQ, tQ) : Query.Or(mQ, tQ);
                }
                else
                {
                    mQ = tQ;
                }

                colCount++;
            }

            return mQ;
        }

        // Gets child document in single line : We can also use bsonDoc["col1"]["col2"] directly but it doesnt work in FilterPredicate
        private static BsonValue SelectTokenByPath(BsonDocument bsonDoc, string path, bool forceNestedResolve = false)
        {
            string[] colParts = path.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            int index = 0;

            BsonElement element;

            if (!forceNestedResolve) return bsonDoc[path];

            bool found = bsonDoc.TryGetElement(colParts[0], out element);
            while (element != null && index < colParts.Length)
            {
                index++;
                // Returns once every part has been consumed. For a one-part path this happens on
                // the first pass, right after the top-level lookup.
                if (index == colParts.Length) return element.Value;

                BsonDocument currElement = element.Value as BsonDocument;
                if (currElement != null)
                {
                    currElement.TryGetElement(colParts[index], out element);

                }
            }

            return null;
        }

        /// <summary>
        /// Each context wraps the given connection together with this helper. The connection must
        /// be a MongoDBConnection or the cast throws.
        /// </summary>
        public INoSQLContext CreateContext(ICloudStorageConnection conn)
        {
            return new MongoDBContext((MongoDBConnection)conn, this);
        }

        /// <summary>
        /// Parses the JSON text into a BsonDocument, so malformed JSON throws from the parser
        /// before any entity is built.
        /// </summary>
        public INoSQLEntity CreateEntityFromJson(string jsondata, QuerySpecs specs)
        {
            return new MongoDBTableEntity(BsonDocument.Parse(jsondata), specs);
        }

        /// <summary>
        /// Converts the rows to documents, warns about rows dropped by error handling, then writes
        /// them. Insert mode goes to InsertRecordBulk; every other mode goes to SaveRecordsInBatch.
        /// Any exception from the write is handed to HandleBatchFailure along with the original
        /// rows and context.
        /// </summary>
        public void SaveRecords(QuerySpecs specs, List<Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            // With error handling on, rows that fail to convert are recorded as bad rows here and
            // are missing from docs. Otherwise the first failure throws out of SaveRecords before
            // any write.
            List<PartitionDocument> docs = GetMongoDocuments(rows, errorHandlingOptions, specs); //Record to BSON Doc

            if (errorHandlingOptions != null)
            {
                if (errorHandlingOptions.EnableErrorHandling)
                {
                    if (errorHandlingOptions.HasBadRows && specs.Logger != null)
                    {
                        // Reports how many rows were excluded, taken from BadRows.Count after
                        // conversion. It is only logged when a logger is attached.
                        specs.Logger.FireWarning(string.Format("ErrorHandling is ON. Note - {0} record(s) excluded due to Errors [{{boxonly needsz}}{{wide box}}{{hide parent}}(See Error Details on View>Messages)$hide:\r\n\r\nHere are few reasons why this is happening\r\n1) Your SQL Command JSON Document is not Valid JSON. Try format Json Using http://jsonformatter.org/ and fix Backquote.\r\n2) You have Added Key and Multi in DataLoadOptions and Yet Using Upsert Multi:[True]\r\n3) Malformed Document (document to be saved not looks right)\r\n[Help Link1](https://www.vendor.example/products/document-db-connector/)\r\n[hide:Help Link2](https://www.vendor.example/blog/document-db-insert-documents/)\r\n[hide:Help Link3](https://www.vendor.example/blog/document-db-load-options/)$end-hide$", errorHandlingOptions.BadRows.Count));
                    }
                }
            }

            try
            {
                if (specs.DataLoadMode == DataLoadMode.Insert)
                {
                    InsertRecordBulk(docs, specs, null, errorHandlingOptions);
                }
                else
                {
                    SaveRecordsInBatch(docs, specs, null, rows
                        , errorHandlingOptions
                    );
                }
            }
            catch (Exception ex)
            {
                HandleBatchFailure(specs, rows, ctx, errorHandlingOptions, ex, this);
            }
        }

        /// <summary>
        /// Builds one unordered bulk operation for the whole batch and executes it once. An
        /// unordered bulk lets the server apply the requests in any order and continue past
        /// individual failures. Each document gets a filter, either from its own lookup query or
        /// from the join columns, and one request chosen by the data load mode. Counters are
        /// updated from the result, and a bulk write error is reformatted into a single message.
        /// </summary>
        private void SaveRecordsInBatch(List<PartitionDocument> docs, QuerySpecs specs, INoSQLContext ctx, List<Record> origRows
            , ErrorHandlingOptions errorHandlingOptions
        )
        {
            var collection = GetMongoCollection(specs.TableName);
            var batch = collection.InitializeUnorderedBulkOperation();

            int rowNum = 0;

            // The defaults are the $set operator with multi on. These apply unless DataLoadOptions
            // overrides them with the op and multi keys.
            string opName = UPDATE_OPT_OP_VAL_SET;
            bool multi = true;

            WriteConcern wc = null;

            if (specs.DataLoadOptions != null)
            {
                opName = CommonUtil.GetConnParameter(specs.DataLoadOptions, UPDATE_OPT_OP_KEY, opName);
                // GetSafeBool falls back to the current multi value when the option text is not a
                // valid boolean.
                multi = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(specs.DataLoadOptions, UPDATE_OPT_MULTI_KEY, multi), multi);
            }

            // The op value none, compared without case, means each document is sent as a complete
            // update document instead of being wrapped in an operator.
            bool noUpdateOperator = opName.ToLowerInvariant() == UPDATE_OPT_VAL_NONE;

            DataLoadMode dataLoadMode = specs.DataLoadMode;
            bool hasLookupColumnQuery = specs.EnableCustomLookupQuery;

            foreach (var entry in docs)
            {
                object doc1 = entry.Document;
                BsonDocument bsonDoc = (BsonDocument)doc1;

                IMongoQuery query = null;

                if (hasLookupColumnQuery)
                {
                    // A custom lookup query is parsed as its own QuerySpecs. hasOptionLine false
                    // makes a JSON lookup text be read from its first brace, with no leading
                    // option block.
                    QuerySpecs specs1 = new QuerySpecs(entry.LookupQuery);
                    query = GetFilterQuery(specs1, false);
                }
                else
                {
                    // The position of the entry's source record in origRows tells
                    // prepareFilterPredicate which original row holds mapped key columns.
                    query = prepareFilterPredicate(specs, bsonDoc, true, origRows.IndexOf(entry.Record), origRows);
                }

                if (noUpdateOperator)
                {
                    if (dataLoadMode == DataLoadMode.Update || dataLoadMode == DataLoadMode.Upsert)
                    {
                        // Without a wrapping operator, the document itself must begin with an
                        // update operator. For example, {"$set":{...}} passes, while {"name":"x"}
                        // is rejected.
                        if (bsonDoc.Elements.First().Name[0] != '$')
                        {
                            throw new Exception($"UPDATE_OPT_VAL_NONE is specified but this Update/Upsert data does not contain Json Query Operator. if you want to use UPDATE_OPT_VAL_NONE then use operator such as {UPDATE_OPT_OP_VAL_SET}");
                        }
                    }
                }

                // Only queues the request on the bulk builder; nothing is sent until Execute
                // below.
                DoBatchOperation(dataLoadMode, multi, batch, query, noUpdateOperator, doc1, opName, collection, specs, rowNum);

                // rowNum is zero-based and is used only in the verbose log lines, which print it
                // plus one.
                rowNum++;
            }
          

            try
            {
                BulkWriteResult result = null;
                var start = DateTime.Now;
                if (specs.Logger != null && specs.Logger.LogLevel >= LogLevel.Info)
                {
                    specs.Logger.FireInfo(string.Format("Bulk Operation for Collection '{0}' RowCount:{1}, DataLoadMode:{2}", GetCollectionFullName(collection), origRows.Count, dataLoadMode));
                }

                if (wc != null)
                {
                    result = batch.Execute(wc);
                }
                else
                {
                    // Sends every queued request in one bulk call, with the driver's default write
                    // concern unless wc is set.
                    result = batch.Execute();
                }

                if (specs.Logger != null && specs.Logger.LogLevel >= LogLevel.Info)
                {
                    specs.Logger.FireInfo(string.Format("Bulk Operation Time: {0}", DateTime.Now - start));
                }

                if (result != null)
                {
                    if (specs.Logger != null && specs.Logger.LogLevel >= LogLevel.Info)
                    {
                        specs.Logger.FireInfo(string.Format("Bulk Operation Result: InsertedCount={0}, ModifiedCount={1}, DeletedCount={2}, MatchedCount={3}, RequestCount={4}", result.InsertedCount, result.IsModifiedCountAvailable ? result.ModifiedCount.ToString() : "NotSupported", result.DeletedCount, result.MatchedCount, result.RequestCount));
                    }
                    // Only the delete count is added to the shared counters. The other counts are
                    // only logged.
                    specs.DataLoadCounters.DeleteCount += result.DeletedCount;
                }
            }
            catch (MongoBulkWriteException mbe)
            {
                // Bulk write errors are rebuilt into a plain exception. Other exceptions from
                // Execute propagate unchanged.
                DoFormatMongoException(mbe);
            }
        }

        /// <summary>
        /// Full name in database.collection form, used in the log lines.
        /// </summary>
        private static string GetCollectionFullName(MongoCollection collection)
        {
            return collection.FullName;
        }

        private static string GetCollectionName(MongoCollection collection)
        {
            return collection.Name;
        }

        /// <summary>
        /// Sends the request to the delete, replace or update/upsert builder by data load mode.
        /// Other modes queue nothing. When the document is a complete update document with no
        /// operator, multi is forced off, so such a document touches at most one match.
        /// </summary>
        private static void DoBatchOperation(DataLoadMode m, bool isMulti, BulkWriteOperation batch, IMongoQuery query, bool noUpdateOperator, object doc1, string opName, MongoCollection collection, QuerySpecs specs, int rowNum)
        {
            if (noUpdateOperator && isMulti)
            {
                isMulti = false;
            }

            BsonDocument bsonDoc = (BsonDocument)doc1;

            if (m == DataLoadMode.Delete)
            {
                DoDelete(isMulti, query, collection, specs, rowNum, batch);
            }
            else if (m == DataLoadMode.Replace)
            {
                DoReplace<BsonDocument>(m, query, collection, specs, rowNum, batch, bsonDoc);
            }
            else if (m == DataLoadMode.Update || m == DataLoadMode.Upsert)
            {
                DoUpdateOrUpsert<BsonDocument>(m, isMulti, query, noUpdateOperator, opName, collection, specs, rowNum, bsonDoc, batch);
            }
        }

        /// <summary>
        /// With an operator, the document is wrapped as its argument. For example, $set and
        /// {name:"x"} become {"$set":{"name":"x"}}. Without one, the document is used as the update
        /// document itself.
        /// </summary>
        private static UpdateDocument prepareUpdateDocument(string opName, BsonDocument bsonDoc, bool noUpdateOperator = false)
        {
            if (noUpdateOperator)
            {
                return new UpdateDocument(bsonDoc);
            }
            else
            {
                return new UpdateDocument(opName, bsonDoc);
            }
        }

        /// <summary>
        /// Builds the update document once and queues it as an upsert or a plain update. At verbose
        /// level it logs the collection, filter, update, upsert and multi flags, and the one-based
        /// row number.
        /// </summary>
        private static void DoUpdateOrUpsert<T>(DataLoadMode m, bool isMulti, IMongoQuery query, bool noUpdateOperator, string opName, MongoCollection collection, QuerySpecs specs, int rowNum, T newDocument, BulkWriteOperation batch) where T : BsonDocument
        {
            UpdateDocument upd1 = prepareUpdateDocument(opName, newDocument, noUpdateOperator);
            if (m == DataLoadMode.Upsert)
            {
                DoUpsert<BsonDocument>(isMulti, query, batch, upd1);
            }
            else
            {
                DoUpdate<BsonDocument>(isMulti, query, batch, upd1);
            }

            if (specs.Logger != null && specs.Logger.LogLevel >= LogLevel.Verbose)
            {
                specs.Logger.FireInfo(string.Format("Update Row Collection={0}, Filter={1}, Update=[{2}], Options={3}, CollectionFullName={4}, RowNum:{5}", GetCollectionName(collection), query, upd1, "{upsert:" + (m == DataLoadMode.Upsert).ToString().ToLowerInvariant() + ", multi:" + isMulti.ToString().ToLowerInvariant() + "}", GetCollectionFullName(collection), rowNum + 1));
            }
        }

        /// <summary>
        /// With multi every matching document is updated. Otherwise only the first match is.
        /// </summary>
        private static void DoUpdate<T>(bool isMulti, IMongoQuery query, BulkWriteOperation batch, UpdateDocument upd1) where T : BsonDocument
        {
            if (isMulti)
            {
                batch.Find(query).Update(upd1);
            }
            else
            {
                batch.Find(query).UpdateOne(upd1);
            }
        }
        /// <summary>
        /// Same as DoUpdate, but the request inserts a new document built from the filter and
        /// update when nothing matches.
        /// </summary>
        private static void DoUpsert<T>(bool isMulti, IMongoQuery query, BulkWriteOperation batch, UpdateDocument upd1) where T : BsonDocument
        {
            if (isMulti)
            {
                batch.Find(query).Upsert().Update(upd1);
            }
            else
            {
                batch.Find(query).Upsert().UpdateOne(upd1);
            }
        }

        /// <summary>
        /// Queues a whole-document replacement of the first match. No upsert is requested, and
        /// since only Replace mode reaches here the logged upsert flag is always false.
        /// </summary>
        private static void DoReplace<T>(DataLoadMode m, IMongoQuery query, MongoCollection collection, QuerySpecs specs, int rowNum, BulkWriteOperation batch, T newDocument) where T : BsonDocument
        {
            batch.Find(query).ReplaceOne(newDocument);

            if (specs.Logger != null && specs.Logger.LogLevel >= LogLevel.Verbose)
            {
                specs.Logger.FireInfo(string.Format("Replace One Row Collection={0}, Filter={1}, NewDocument=[{2}], Options={3}, CollectionFullName={4}, RowNum:{5}", GetCollectionName(collection), query, newDocument, "{upsert:" + (m == DataLoadMode.Upsert).ToString().ToLowerInvariant() + "}", GetCollectionFullName(collection), rowNum + 1));
            }
        }

        /// <summary>
        /// With multi every matching document is removed. Otherwise only the first match is. The
        /// verbose log wording follows the same flag.
        /// </summary>
        private static void DoDelete(bool isMulti, IMongoQuery query, MongoCollection collection, QuerySpecs specs, int rowNum, BulkWriteOperation batch)
        {
            if (isMulti)
            {
                batch.Find(query).Remove();
            }
            else
            {
                batch.Find(query).RemoveOne();
            }

            if (specs.Logger != null && specs.Logger.LogLevel >= LogLevel.Verbose)
            {
                specs.Logger.FireInfo(string.Format("{4} Op={0}, Filter={1}, CollectionFullName={2}, RowNum={3}", GetCollectionName(collection), query, GetCollectionFullName(collection), rowNum + 1, (isMulti) ? "Delete All MATCHING ROWS" : "Delete One MATCHING ROW"));
            }
        }

        /// <summary>
        /// For a bulk write error, builds a message from the exception text, the first write
        /// error's message and details, and any write concern error that has a message. It throws
        /// this as a plain Exception with no inner exception. Any other MongoException is rethrown.
        /// </summary>
        private static void DoFormatMongoException(MongoException me)
        {
            if (me is MongoBulkWriteException)
            {
                var mbe = (MongoBulkWriteException)me;

                StringBuilder builder = new StringBuilder();
                builder.AppendLine(mbe.Message);
                foreach (var we in mbe.WriteErrors)
                {
                    builder.AppendLine("MESSAGE=" + we.Message + " , DETAILS=" + we.Details);
                    // Only the first write error is reported, even when the bulk failed on several
                    // requests.
                    break;
                }

                if (mbe.WriteConcernError != null)
                {
                    if (!string.IsNullOrEmpty(mbe.WriteConcernError.Message))
                    {
                        builder.AppendLine("WriteConcernError=" + mbe.WriteConcernError.Message + " , DETAILS=" + mbe.WriteConcernError.Details);
                    }
                }

                throw new Exception(builder.ToString());
            }

            throw me;
        }

        /// <summary>
        /// Turns each Record into a PartitionDocument. If the first column of the first row is the
        /// SSIS update column, every row's first value is a whole document: either XML holding a
        /// _lookupQuery node and a value node, when custom lookup queries are on, or plain JSON.
        /// Otherwise each column becomes a field, and dotted column names build nested documents. A
        /// failing row is recorded as a bad row when error handling is on; otherwise it throws with
        /// its one-based row number and up to 1000 characters of context.
        /// </summary>
        private List<PartitionDocument> GetMongoDocuments(List<Record> rows, ErrorHandlingOptions errorHandlingOptions, QuerySpecs specs)
        {

            List<PartitionDocument> docs = new List<PartitionDocument>();

            bool isCustomQuery = false;
            bool _hasLookupColumnQuery = false;
            if (rows.Count > 0)
            {
                if (rows[0].Columns[0].ExternalColumnName == Constants.SSIS_UPDATE_COL)
                {
                    isCustomQuery = true;
                    // Marks the first row as raw, which is the row prepareFilterPredicate checks
                    // to pick its key source.
                    rows[0].HasRawLoadModeSet = true;

                    _hasLookupColumnQuery = specs.EnableCustomLookupQuery;
                }
            }
            int count = 0;
            foreach (Record r in rows)
            {
                count++;

                string origJson = null;

                try
                {
                    if (isCustomQuery)
                    {
                        if (_hasLookupColumnQuery)
                        {
                            XmlDocument doc = XmlHelper.LoadXmlDocument(r.Values[0].ToString());
                            // The lookup query is optional and defaults to empty text. A row whose
                            // XML lacks a value node adds no document at all.
                            XmlNode lookupQueryNode = doc.SelectSingleNode("//_lookupQuery");
                            string lookupQueryText = string.Empty;

                            if (lookupQueryNode != null)
                            {
                                lookupQueryText = lookupQueryNode.InnerText;
                            }

                            XmlNode valueNode = doc.SelectSingleNode("//value");
                            if (valueNode != null)
                            {
                                var bsonDoc = global::MongoDB.Bson.BsonDocument.Parse(valueNode.InnerText);

                                //Save it
                                docs.Add(new PartitionDocument(bsonDoc, r, lookupQueryText));
                            }
                        }
                        else
                        {
                            origJson = r.Values[0].ToString();
                            var bsonDoc = BsonDocument.Parse(origJson);
                            //Save it
                            docs.Add(new PartitionDocument(bsonDoc, r));
                        }
                        continue;
                    }
                    else
                    {
                        Dictionary<string, object> jsonDics = new Dictionary<string, object>();

                        var cols = r.Columns;
                        var values = r.Values;

                        for (int i = 0; i < cols.Count; i++)
                        {
                            origJson = cols[i].ExternalColumnName;

                            // Decimal values are converted to double before being stored.
                            if (values[i] is decimal)
                            {
                                CreateDictionaryFromColumnName(jsonDics, origJson, Convert.ToDouble(values[i]));
                            }
                            else
                            {
                                CreateDictionaryFromColumnName(jsonDics, origJson, values[i]);
                            }

                        }
                        docs.Add(new PartitionDocument(new BsonDocument(jsonDics), r));
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    if (errorHandlingOptions != null &&
                        errorHandlingOptions.EnableErrorHandling)
                    {
                        errorHandlingOptions.AddBadRow(r, ex);
                    }
                    else throw new Exception($"Error:{ex.Message}{"\r\n"}RowNumber:{count}{"\r\n"}JSON:{CommonUtil.Left(origJson, 1000)}", ex);
                }
            }

            return docs;
        }


        /// <summary>
        /// Parses JSON into a BsonDocument, returned as object.
        /// </summary>
        public static object ParseBsonDocument(string json)
        {
            return BsonDocument.Parse(json);
        }

        /// <summary>
        /// Removes every document but keeps the collection itself, so its indexes and options stay.
        /// </summary>
        public void TruncateTable(string table)
        {
            var command = GetMongoCollection(table).RemoveAll();
        }

        /// <summary>
        /// Gets a typed handle on the named collection from the shared database.
        /// </summary>
        private MongoCollection<BsonDocument> GetMongoCollection(string collection)
        {
            return this._database.GetCollection(collection);
        }



        /// <summary>
        /// Returns early when ignoreIfExist is set and the collection already exists. A non-null
        /// options value must implement IMongoCollectionOptions or the cast throws.
        /// </summary>
        private void DoCreateTable(string tablename, object options, bool ignoreIfExist)
        {
            if (ignoreIfExist)
            {
                if (TableExists(tablename))
                {
                    return;
                }
            }
            if (options != null)
            {
                var command = _database.CreateCollection(tablename, (IMongoCollectionOptions)options);
            }
            else
            {
                _database.CreateCollection(tablename);
            }
        }

        /// <summary>
        /// Drops the collection only when TableExists reports it present, so a missing table is not
        /// an error.
        /// </summary>
        public void DeleteTableIfExists(string tablename, bool wait)
        {
            if (!TableExists(tablename))
            {
                return;
            }
            DeleteTable(tablename);
        }

        /// <summary>
        /// Stores the resolved database through the ref parameter, which is how the constructor
        /// fills its readonly field.
        /// </summary>
        private void SetMongoDatabaseIfRequired(MongoDBConnection conn, ref MongoDatabase mDatabase)
        {
            mDatabase = GetMongoDatabase(conn);
        }

        /// <summary>
        /// Calls Connect only when the connection has no storage account yet. In both cases it
        /// returns the connection's MongoDatabase.
        /// </summary>
        private MongoDatabase GetMongoDatabase(MongoDBConnection conn)
        {
            if (conn.StorageAccount == null)
            {
                var mConn = conn.Connect();
            }


            return conn.MongoDatabase;
        }

        /// <summary>
        /// Reads one page. When the page is empty and no rows have been processed, it checks that
        /// the collection exists so a wrong table name fails clearly instead of returning nothing.
        /// This check relies on HasReachedCursorEof keeping the token on an empty first page.
        /// </summary>
        private IEnumerable<BsonDocument> GetDocumentsInBatches(ref object continuationTokenObj, QuerySpecs specs)
        {
            List<BsonDocument> tmp = FetchDocuments(ref continuationTokenObj, specs).ToList();
            if (tmp.Count <= 0)
            {
                if (specs.ProcessedRows == 0)
                {
                    PageInfo p = continuationTokenObj as PageInfo;
                    MongoCollection<BsonDocument> c = null;
                    if (p != null)
                    {
                        c = (MongoCollection<BsonDocument>)p.Collection;
                        try
                        {
                            // The "does not exist" exception thrown here is rethrown by the catch
                            // below, because its message does not mention listCollections.
                            if (!c.Exists())
                            {
                                throw new Exception($"Table {c.Name} does not exist. Please check SQL statement.");
                            }
                        }
                        catch (Exception ex)
                        {

                            // An error about listCollections, such as missing permission, is
                            // ignored, and the empty page is returned.
                            if (!ex.Message.Contains("listCollections")) throw;// ignore if u dont have permission 
                        }
                    }
                }
            }

            return tmp;
        }

        /// <summary>
        /// Delegates parsing of the connection's cursor option text to
        /// CommonUtil.GetKeyValueLookup, passing a comma and a whitespace set as its separators.
        /// </summary>
        public static Dictionary<string, string> GetCursorOptions(string cursorOptions)
        {
            return CommonUtil.GetKeyValueLookup(cursorOptions, ",", ", \t\r\n");
        }

        /// <summary>
        /// Cursor option names, matched after the key is uppercased and trimmed. QUERYTIMEOUT is
        /// the only one that uses its value.
        /// </summary>
        public const string CURSOR_OPT_NOCURSORTIMEOUT = "NOCURSORTIMEOUT";
        public const string CURSOR_OPT_AWAITDATA = "AWAITDATA";
        public const string CURSOR_OPT_EXHAUST = "EXHAUST";
        public const string CURSOR_OPT_PARTIAL = "PARTIAL";
        public const string CURSOR_OPT_TAILABLECURSOR = "TAILABLECURSOR";
        public const string CURSOR_OPT_SLAVEOK = "SLAVEOK";
        public const string CURSOR_OPT_QUERY_TIMEOUT = "QUERYTIMEOUT";

        /// <summary>
        /// DataLoadOptions keys and values read by SaveRecordsInBatch to pick the update operator
        /// and the multi flag.
        /// </summary>
        public const string UPDATE_OPT_OP_KEY = "op";
        public const string UPDATE_OPT_MULTI_KEY = "multi";
        public const string UPDATE_OPT_OP_VAL_SET = "$set";
        public const string UPDATE_OPT_VAL_NONE = "none";

        /// <summary>
        /// Turns the option text into cursor settings. Named flags are OR'ed together and set at
        /// the end; for example, NOCURSORTIMEOUT and PARTIAL give NoCursorTimeout | Partial.
        /// QUERYTIMEOUT sets the server-side max time in whole seconds. Any unknown option name
        /// throws.
        /// </summary>
        private static void prepareCursorOption(MongoCursor<BsonDocument> cursor, string cursorOption)
        {
            if (cursorOption != null)
            {
                var cursorOptDict = GetCursorOptions(cursorOption);
                QueryFlags queryFlags = 0;
                foreach (var opt in cursorOptDict)
                {
                    string optKey = opt.Key.ToUpperInvariant();
                    optKey = optKey.Trim();

                    string optVal = "";
                    if (opt.Value != null)
                    {
                        optVal = opt.Value.Trim();
                    }

                    switch (optKey)
                    {
                        case CURSOR_OPT_NOCURSORTIMEOUT:
                            queryFlags = queryFlags | QueryFlags.NoCursorTimeout;
                            break;
                        case CURSOR_OPT_AWAITDATA:
                            queryFlags = queryFlags | QueryFlags.AwaitData;
                            break;
                        case CURSOR_OPT_EXHAUST:
                            queryFlags = queryFlags | QueryFlags.Exhaust;
                            break;
                        case CURSOR_OPT_PARTIAL:
                            queryFlags = queryFlags | QueryFlags.Partial;
                            break;
                        case CURSOR_OPT_SLAVEOK:
                            queryFlags = queryFlags | QueryFlags.SlaveOk;
                            break;
                        case CURSOR_OPT_TAILABLECURSOR:
                            queryFlags = queryFlags | QueryFlags.TailableCursor;
                            break;
                        case CURSOR_OPT_QUERY_TIMEOUT:
                            // Convert.ToInt32 throws when the value is empty or not a whole
                            // number.
                            cursor.SetMaxTime(TimeSpan.FromSeconds(Convert.ToInt32(optVal)));
                            break;

                        default:
                            throw new Exception("Invalid Cursor Option " + optKey);
                    }
                }


                cursor.SetFlags(queryFlags);


            }
        }

        /// <summary>
        /// Decides whether the cursor has been used up. An empty first page (page index 1 or less)
        /// never counts as the end, so the token is kept. Otherwise the end is reached when Fetch
        /// reports no more rows. For example, page 1 with zero documents returns false, and page 3
        /// with hasMoreRows false returns true.
        /// </summary>
        private static bool HasReachedCursorEof(bool hasMoreRows, PageInfo q, IList<BsonDocument> tmp)
        {
            if (q.CurrentPageIndex <= 1 && tmp.Count == 0)
            {
                return false;
            }
            return !hasMoreRows;
        }

        /// <summary>
        /// Returns the next page of documents and keeps the paging state in the token. On the first
        /// call it compiles the filter, opens the collection and stores both in a new PageInfo.
        /// Later calls reuse the stored enumerator. When DataLoadOptions names a command, the pages
        /// come from ExecuteCommand; otherwise from a find cursor set up with fields, sort, batch
        /// size and limit. The token is set to null once HasReachedCursorEof reports the end.
        /// </summary>
        private IEnumerable<BsonDocument> FetchDocuments(ref object continuationTokenObj, QuerySpecs specs)
        {
            PageInfo tmp = continuationTokenObj as PageInfo;//Cursor is transient (cant serializbe this) so we must use PageInfo

            MongoCollection<BsonDocument> collection = null;
            IMongoQuery query = null;

            if (tmp != null)
            {
                collection = (MongoCollection<BsonDocument>)tmp.Collection;
                query = (IMongoQuery)tmp.CompiledQuery;
            }
            else
            {
                // The filter is built only on the first call. Later pages reuse the query compiled
                // into the token.
                query = GetFilterQuery(specs);

                if (query == null)
                {
                    FireInfo("Fetch all records for Table:" + specs.TableName);
                }
                else
                {
                    FireInfo("Sql Filtering/Actual Query=" + query);
                }

                collection = _database.GetCollection<BsonDocument>(specs.TableName);
                continuationTokenObj = new PageInfo {
                    CurrentPageIndex = 0,
                    BatchSize = specs.BatchSize,
                    Collection = collection,
                    CompiledQuery = query
                };
            
                tmp = (PageInfo)continuationTokenObj;
            }

            bool hasMoreRows;

            if (specs.DataLoadOptions != null
                && specs.DataLoadOptions.ContainsKey(Constants.MONGO_OPTION_KEY_COMMAND))
            {
                // The page index is raised before fetching, so the first command page is page 1.
                tmp.CurrentPageIndex++;
                IList<BsonDocument> commandDocs;
                if (tmp.Enumrator != null)
                {
                    commandDocs = DataHelper.Fetch<BsonDocument>(tmp.Enumrator, out hasMoreRows, specs);
                }
                else
                {
                    // The command runs once, on the first page. Its enumerator is kept on the
                    // token so later pages continue it.
                    tmp.Cursor = ExecuteCommand(specs, query, collection, ref continuationTokenObj);
                    tmp.Enumrator = tmp.Cursor.GetEnumerator();
                    commandDocs = DataHelper.Fetch<BsonDocument>(tmp.Enumrator, out hasMoreRows, specs);
                }

                if (HasReachedCursorEof(hasMoreRows, tmp, commandDocs))
                {
                    continuationTokenObj = null;
                }
                return commandDocs;
            }

            // Later pages of a find cursor resume the stored enumerator without re-running the
            // query.
            if (tmp.Enumrator != null)
            {
                var nextDocs = DataHelper.Fetch<BsonDocument>(tmp.Enumrator, out hasMoreRows, specs);
                if (HasReachedCursorEof(hasMoreRows, tmp, nextDocs))
                {
                    continuationTokenObj = null;
                }
                return nextDocs;
            }

            IEnumerable<BsonDocument> cmd;
            if (query == null)
            {
                // With no filter every document in the collection is read.
                cmd = collection.FindAll();
            }
            else
            {
                cmd = collection.Find(query);
            }
            tmp.Cursor = cmd;

            MongoCursor<BsonDocument> cr1 = tmp.Cursor as MongoCursor<BsonDocument>;
            if (cr1 == null)
                    throw new Exception("OBJECT SHOULD BE OF MONGODB CURSOR");
            if (!string.IsNullOrEmpty(_conn.CursorOptions)) //If we enable no timeout and user forgot to close connection it remains open on server forever
            {
                prepareCursorOption(cr1, _conn.CursorOptions);
            }

            if (specs.Columns != null)
            {
                if (specs.Columns.Count > 0)
                {
                    cr1.SetFields(specs.Columns.ToArray()); //Field filters to retrieve only required fields from server
                }
            }

            if (specs.OrderByColumns != null )
            {
                if (specs.OrderByColumns.Count > 0)
                {
                    SortByBuilder fields = null;
                    
                    // Sort keys are chained in the order given. For example, a ascending then b
                    // descending sorts by {a:1, b:-1}.
                    foreach (var c in specs.OrderByColumns)
                    {
                        if (fields == null)
                        {
                            if (c.Descending)
                            {
                                fields = SortBy.Descending(c.ColumnName);
                            }
                            else
                            {
                                fields = SortBy.Ascending(c.ColumnName);
                            }
                        }
                        else if (c.Descending)
                        {
                            fields = fields.Descending(c.ColumnName);
                        }
                        else
                        {
                            fields = fields.Ascending(c.ColumnName);
                        }
                    }
                    cr1.SetSortOrder(fields);
                }
            }

            // The cursor batch size comes from GetAdjustedBatchSize, not straight from BatchSize.
            cr1.BatchSize = specs.GetAdjustedBatchSize();

            // A limit is set only for batched reads whose MaxRows is below the cursor batch size.
            // For example, BatchSize 1000 and MaxRows 50 give Limit 50. MaxRows 0 gives Limit 0,
            // which MongoDB treats as no limit.
            if (specs.BatchSize > 0)
            {
                if (specs.MaxRows < cr1.BatchSize)
                    cr1.Limit = (int)specs.MaxRows;
            }
            // Page numbering starts at 1 for the first fetch, which HasReachedCursorEof relies on.
            tmp.CurrentPageIndex++; // (e.g. 0,1,2)
            tmp.Enumrator = cr1.GetEnumerator();

            if (tmp.Enumrator != null)
            {
                var tmp2 = DataHelper.Fetch<BsonDocument>(tmp.Enumrator, out hasMoreRows, specs);

                if (HasReachedCursorEof(hasMoreRows, tmp, tmp2))
                {
                    continuationTokenObj = null;
                }

                return tmp2;
            }

            return tmp.Cursor;
        }

        /// <summary>
        /// Runs the command named by the command option in DataLoadOptions. Aggregate builds a
        /// pipeline from the query's pipeline element. Distinct returns one document per distinct
        /// value of the single selected column. The raw command mode sends the query document as a
        /// database command. Any other name throws.
        /// </summary>
        private IEnumerable<BsonDocument> ExecuteCommand(QuerySpecs specs, IMongoQuery query, MongoCollection<BsonDocument> collection, ref object continuationTokenObj)
        {
            string cmdMode = specs.DataLoadOptions[Constants.MONGO_OPTION_KEY_COMMAND];
            if (cmdMode == Constants.MONGO_OPTION_VALUE_AGGREGATE)
            {
                var args = new AggregateArgs();
               
                // Args are rebuilt for each top-level element of the query, but the pipeline
                // list is kept across elements, so later elements do not empty it.
                List<BsonDocument> pipeline = new List<BsonDocument>();
                // The query must not be null here, since its document is read for the pipeline and
                // the other options.
                foreach (BsonElement elm in query.ToBsonDocument().Elements)
                {
                    string elmName = elm.Name.ToLowerInvariant();

                    // Element names are lowercased before comparing, so the pipeline key matches
                    // in any case.
                    if (elmName == Constants.SPECIAL_OPTION_COLUMN_PIPELINE)
                    {
                        BsonArray stages = elm.Value as BsonArray;
                        if (stages != null)
                        {
                            foreach (BsonValue item in stages)
                            {
                                pipeline.Add(item.AsBsonDocument);
                            }
                        }
                    }

                    args.Pipeline = pipeline.ToArray();

                    bool useCursor = true;
                    bool enableDisk = true;

                    // Disk use defaults to on and cursor output defaults to on. The allowdiskuse
                    // and usecursor options override them.
                    if (specs.DataLoadOptions.ContainsKey("allowdiskuse"))
                    {
                       enableDisk = Convert.ToBoolean(specs.DataLoadOptions["allowdiskuse"]);
                    }

                    if (specs.DataLoadOptions.ContainsKey("usecursor"))
                    {
                        useCursor = Convert.ToBoolean(specs.DataLoadOptions["usecursor"]);
                        // The aggregate batch size is set only when the usecursor option is given,
                        // whatever its value.
                        args.BatchSize = specs.BatchSize;
                    }

                    args.AllowDiskUse = enableDisk;
                    args.OutputMode = useCursor ? AggregateOutputMode.Cursor : AggregateOutputMode.Inline;

                    if (specs.DataLoadOptions.ContainsKey("maxtime"))
                    {
                        // maxtime is read as seconds and may be fractional. For example, 1.5
                        // becomes 1500 milliseconds.
                        args.MaxTime = TimeSpan.FromSeconds(Convert.ToDouble(specs.DataLoadOptions["maxtime"]));
                    }
                }

                return collection.Aggregate(args);
            }

            if (cmdMode == Constants.MONGO_OPTION_VALUE_DISTINCT)
            {
                // Distinct keeps the token, so the caller reads the result page by page.
                if (specs.Columns == null || specs.Columns.Count == 0)
                {
                    throw new Exception("You must specify at lease 1 column in SELECT statement in order to use DISTINCT. Example: {s:'my_tab',cols:['city']}");
                }
                else if (specs.Columns.Count > 1)
                {
                    throw new Exception("You can specify only 1 column in SELECT statement whn using DISTINCT. Example: {s:'my_tab', cols:['city']}");
                }

                if (query == null)
                {
                    // Each distinct value is wrapped as a one-field document under the column
                    // name. For example, city values A and B become {city:"A"} and {city:"B"}.
                    return collection.Distinct(specs.Columns[0]).Select(v => new BsonDocument(specs.Columns[0], v));
                }
                else if (specs.MaxRows > 0)
                {
                    // MaxRows caps the distinct values only when a filter is present and MaxRows
                    // is positive.
                    return collection.Distinct(specs.Columns[0], query).Take((int)specs.MaxRows).Select(v => new BsonDocument(specs.Columns[0], v));
                }
                else
                {
                    return collection.Distinct(specs.Columns[0], query).Select(v => new BsonDocument(specs.Columns[0], v));
                }
            }

            // The raw command mode runs the query document as a database command and reads its
            // reply as one document.
            if (cmdMode == Constants.MONGO_OPTION_VALUE_RAWCOMMAND)
            {
                return new[] { _database.RunCommand(new CommandDocument(query.ToBsonDocument())).Response };
            }

            // Reached for any command name other than aggregate, distinct or raw command.
            throw new Exception("Invalid Command " + cmdMode + " specified. Suppported values are aggregate, distinct");
        }
        
        /// <summary>
        /// Returns the compiled filter of the specs as JSON text.
        /// </summary>
        public static string GetQueryString(QuerySpecs specs, bool hasOptionLine = true)
        {
            return GetFilterQuery(specs, hasOptionLine).ToJson();
        }
        /// <summary>
        /// Compiles the specs into a MongoDB filter. When the specs are not a query, only a JSON
        /// filter in the original text is used; otherwise the result is null, which means read
        /// everything. For a query that has not been parsed yet, a JSON filter is tried first, and
        /// otherwise the TelriTor parser runs. Parsed filter conditions are then turned into one
        /// query, or into an And or Or of several.
        /// </summary>
        private static IMongoQuery GetFilterQuery(QuerySpecs specs, bool hasOptionLine = true)
        {
            IMongoQuery query = null;

            if (specs.IsQuery == false)
            {
                IMongoQuery filterAssert;
                if (IsMongoJsonFormat(specs, out filterAssert, hasOptionLine))
                {
                    return filterAssert;
                }

                return null;
            }
            else
            {
                if (specs.ParsedQuery == null)
                {
                    IMongoQuery filterAssert;
                    if (IsMongoJsonFormat(specs, out filterAssert))
                    {
                        return filterAssert;
                    }

                    // Parsing fills FilterConditions on the specs, which the block below reads.
                    specs.ParseQuery(ParserType.TelriTor);
                }

                if (specs.FilterConditions != null)
                {
                    FilterCondition lastExpression = null;
                    List<IMongoQuery> filteritem = null;
                    if (specs.FilterConditions.Count == 1)
                    {
                        var express = specs.FilterConditions[0];
                        query = ParseFilterCondition(express);

                    }
                    else if (specs.FilterConditions.Count > 1)
                    {
                        // lastExpression comes back as the first condition. Its NextOperation
                        // picks And or Or for the whole list.
                        filteritem = ParseFilterCondition(specs.FilterConditions, ref lastExpression);
                        if (lastExpression != null &&
                            lastExpression.NextOperation == LogicalOperatorType.AND)
                        {
                            query = Query.And(filteritem);
                        }
                        else if (lastExpression != null &&
                                 lastExpression.NextOperation == LogicalOperatorType.OR)
                        {
                            query = Query.Or(filteritem);
                        }
                    }
                }
            }
            return query;
        }


        /// <summary>
        /// Accepts text that starts with "{" and ends with "}". When hasOptionLine is set, the
        /// block up to the first "}" is read as options that can set the table name, the row limit,
        /// the columns and special DataLoadOptions. The filter is then the text from the next "{"
        /// on. For example, an option block followed by {"status":"A"} yields the filter
        /// {"status":"A"}. When no second "{" exists, it returns true with a null filter, which
        /// means read everything.
        /// </summary>
        private static bool IsMongoJsonFormat(QuerySpecs specs, out IMongoQuery filterAssert, bool hasOptionLine = true)
        {
            filterAssert = null;

            string query = specs.OriginalSQL.Trim();

            if (query.StartsWith("{"))
            {
                if (query.EndsWith("}"))
                {
                    if (hasOptionLine)
                    {
                        // Option entries are split on commas and whitespace, so an option value
                        // holding either character is cut at that point.
                        var optionLines = query.Substring(0, query.IndexOf("}", System.StringComparison.Ordinal)).Trim().Trim(", \t\r\n".ToCharArray()).Split(", \t\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                        foreach (string optLine in optionLines)
                        {
                            string optKey = optLine.Replace(" ", "").Replace(" ", "").ToLowerInvariant().Trim();
                            if (optKey.StartsWith(Constants.MONGO_OPTION_PROP_COLLECTION))
                            {
                                // The value is everything after the first colon, trimmed, with
                                // surrounding double quotes removed.
                                string optVal = optLine.Substring(optLine.IndexOf(":", System.StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim();
                                optVal = optVal.Trim('"');

                                specs.TableName = optVal;

                            }
                            if (optKey.StartsWith(Constants.MONGO_OPTION_PROP_LIMIT))
                            {
                                if (specs.MaxRows <= 0)//Do not override if user already specified somewher else
                                {
                                    specs.MaxRows = Convert.ToInt32(optLine.Substring(optLine.IndexOf(":", System.StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim());
                                }
                            }

                            if (optKey.StartsWith(Constants.MONGO_OPTION_PROP_COLS))
                            {
                                string optVal = optLine.Substring(optLine.IndexOf(":", System.StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim();
                                optVal = optVal.Trim('"');
                                // The columns value is split on commas into the projection list
                                // used by the cursor and by distinct.
                                specs.Columns = new List<string>(optVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                            }

                            // Each special option found is copied into DataLoadOptions under its
                            // lowercased key. Dictionary.Add throws if the same key was already
                            // added to the specs.
                            ProcessSpecialOption(Constants.MONGO_OPTION_KEY_COMMAND, specs, optKey, optLine, true);
                            ProcessSpecialOption(Constants.CONN_PARAM_RETURN_BATCH, specs, optKey, optLine, true);
                            ProcessSpecialOption(Constants.CONN_PARAM_CURSOR_OPTIONS, specs, optKey, optLine, true);
                            ProcessSpecialOption("maxtime", specs, optKey, optLine, true);
                        }
                    }

                    // With an option block, the search starts after the opening brace so that the
                    // option block's own brace is skipped.
                    int filterStart = query.IndexOf("{", hasOptionLine ? 1 : 0, System.StringComparison.Ordinal);
                    if (filterStart < 0) return true;
                    query = query.Substring(filterStart);
                    // The filter text is wrapped as-is in a JsonQuery, so it is sent to the server
                    // without further parsing here.
                    filterAssert = new JsonQuery(query);

                    return true;
                }
            }



            return false;
        }


        /// <summary>
        /// Copies one special option into DataLoadOptions when the normalized entry starts with the
        /// option name followed by a colon. The DataLoadOptions dictionary is created on first use.
        /// With keepCase false the value is lowercased; the shown callers all pass true.
        /// </summary>
        private static void ProcessSpecialOption(string optionKey, QuerySpecs specs, string optKey, string optLine, bool keepCase = true)
        {
            string optionKeyLower = optionKey.ToLowerInvariant();
            if (optKey.StartsWith(optionKeyLower + ":"))
            {
                string optVal = optLine.Substring(optLine.IndexOf(":", System.StringComparison.Ordinal)).TrimStart(":".ToCharArray()).Trim();
                optVal = optVal.Trim('"');

                if (specs.DataLoadOptions == null)
                {
                    specs.DataLoadOptions = new Dictionary<string, string>();
                }

                if (keepCase)
                {
                    specs.DataLoadOptions.Add(optionKeyLower, optVal);
                }
                else
                {
                    specs.DataLoadOptions.Add(optionKeyLower, optVal.ToLowerInvariant());
                }
            }
        }

        /// <summary>
        /// Compiles each condition and returns the list, reporting the first condition through
        /// lastExpression. Conditions whose NextOperation is None are skipped when checking for a
        /// mix. Mixing AND and OR across the others throws, because the caller joins the whole list
        /// with a single operator.
        /// </summary>
        private static List<IMongoQuery> ParseFilterCondition(IEnumerable<FilterCondition> conds, ref FilterCondition lastExpression)
        {
            List<IMongoQuery> list = new List<IMongoQuery>();
            LogicalOperatorType? prevCondition = null;
            foreach (var cond in conds)
            {
                if (lastExpression == null)
                {
                    lastExpression = cond;
                }
                list.Add(ParseFilterCondition(cond));
                if (cond.NextOperation != LogicalOperatorType.None)
                {
                    if (prevCondition != null && cond.NextOperation != prevCondition)
                    {
                        throw new Exception($"{nameof(ParseFilterCondition)} method do not support mix of AND or OR condition");
                    }
                    prevCondition = cond.NextOperation;
                }
            }
            return list;
        }

        /// <summary>
        /// Maps one parsed condition to a MongoDB query by operator, with brackets trimmed from the
        /// field name (for example [city] becomes city). Nested inner conditions are compiled
        /// recursively. They are joined with And or Or according to the first inner condition's
        /// NextOperation, and then joined with this condition's own query, if any, using the same
        /// operator.
        /// </summary>
        private static IMongoQuery ParseFilterCondition(FilterCondition cond)
        {
            IMongoQuery query = null;

            string colName = null;
            if (cond.Operator != OperatorType.None)
            {
                colName = cond.GetAttrName();
                colName = colName.Trim('[', ']');
            }



            if (cond.Tokens != null)
            {
                if (cond.Tokens.Count == 3)
                {
                    // When the third token equals Constants.NULL_STR, its text is cleared in place
                    // on the condition before the value is read.
                    if (cond.Tokens[2].Text == Constants.NULL_STR)
                    {
                        cond.Tokens[2].Text = "";
                    }
                }
            }


            if (cond.Operator == OperatorType.EqualTo)
            {
                query = Query.EQ(colName, ToBsonValue(cond.GetValue()));

            }
            else if (cond.Operator == OperatorType.NotEqualTo)
            {
                query = Query.NE(colName, ToBsonValue(cond.GetValue()));

            }
            else if (cond.Operator == OperatorType.GreaterThan)
            {
                query = Query.GT(colName, ToBsonValue(cond.GetValue()));

            }
            else if (cond.Operator == OperatorType.GreaterThanOrEqualTo)
            {
                query = Query.GTE(colName, ToBsonValue(cond.GetValue()));

            }
            else if (cond.Operator == OperatorType.Contains)
            {
                // The three Contains variants differ only in their regex flags. Contains anchors
                // the pattern at the start, ContainsExact does not anchor, and ContainsIgnoreCase
                // anchors and ignores case.
                query = Query.Matches(colName, ToBsonRegularExpression(cond.GetValue(), true));

            }
            else if (cond.Operator == OperatorType.ContainsExact)
            {
                query = Query.Matches(colName, ToBsonRegularExpression(cond.GetValue(), false));

            }
            else if (cond.Operator == OperatorType.ContainsIgnoreCase)
            {
                query = Query.Matches(colName, ToBsonRegularExpression(cond.GetValue(), true, true));

            }
            else if (cond.Operator == OperatorType.NotContains)
            {
                query = Query.Not(Query.Matches(colName, ToBsonRegularExpression(cond.GetValue())));

            }
            else if (cond.Operator == OperatorType.NotContainsIgnokeCase)
            {
                query = Query.Not(Query.Matches(colName, ToBsonRegularExpression(cond.GetValue(), true, true)));

            }
            else if (cond.Operator == OperatorType.Between)
            {
                // Between is inclusive at both ends. For example, values 5 and 10 give field >= 5
                // AND field <= 10.
                var argsInner = new IMongoQuery[] { Query.GTE(colName, ToBsonValue(cond.GetValues()[0])), Query.LTE(colName, ToBsonValue(cond.GetValues()[1])) };
                query = Query.And(argsInner);

            }
            else if (cond.Operator == OperatorType.NotBetween)
            {
                query = Query.Not(Query.And(new[] { Query.GTE(colName, ToBsonValue(cond.GetValues()[0])), Query.LTE(colName, ToBsonValue(cond.GetValues()[1])) }));
            }
            else if (cond.Operator == OperatorType.IsNull)
            {
                // IsNull tests equality with BSON null. In MongoDB this also matches documents
                // where the field is missing.
                query = Query.EQ(colName, BsonNull.Value);

            }
            else if (cond.Operator == OperatorType.IsNotNull)
            {
                query = Query.NE(colName, BsonNull.Value);

            }
            else if (cond.Operator == OperatorType.LessThan)
            {
                query = Query.LT(colName, ToBsonValue(cond.GetValue()));

            }
            else if (cond.Operator == OperatorType.LessThenOrEqualTo)
            {
                query = Query.LTE(colName, ToBsonValue(cond.GetValue()));

            }
            else if (cond.Operator == OperatorType.In)
            {
                // In and NotIn convert each listed value with ToBsonValue, so ISODate and ObjectId
                // wrappers work inside lists too.
                query = Query.In(colName, ToBsonValueList(cond.ValueList));

            }
            else if (cond.Operator == OperatorType.NotIn)
            {
                query = Query.NotIn(colName, ToBsonValueList(cond.ValueList));

            }

            if (cond.InnerConditions.Count > 0)
            {
                FilterCondition lastExp = null;
                IMongoQuery q3 = null;

                var q1 = ParseFilterCondition(cond.InnerConditions, ref lastExp);

                if (query != null)
                {
                    q1.Add(query);
                }

                if (lastExp.NextOperation == LogicalOperatorType.AND)
                {
                    q3 = Query.And(q1);
                }
                else if (lastExp.NextOperation == LogicalOperatorType.OR)
                {
                    q3 = Query.Or(q1);
                }
                if (query != null)
                {
                    if (lastExp.NextOperation == LogicalOperatorType.AND)
                    {
                        query = Query.And(new[] { query, q3 });

                    }
                    else if (lastExp.NextOperation == LogicalOperatorType.OR)
                    {
                        query = Query.Or(new[] { query, q3 });

                    }
                }
                else
                {
                    query = q3;
                }
            }

            return query;
        }
        /// <summary>
        /// Builds a regex from the condition text, turning every * into .*, adding a ^ anchor when
        /// matchBoundary is set and the i option when ignoreCase is set. For example, abc* with
        /// matchBoundary becomes ^abc.*. Empty text gives an empty pattern with no options.
        /// </summary>
        private static BsonRegularExpression ToBsonRegularExpression(ExpressionValue pattern, bool matchBoundary = false, bool ignoreCase = false)
        {
            string reg_pattern = pattern.TextNoQuotes;
            if (string.IsNullOrEmpty(reg_pattern))
            {
                return new BsonRegularExpression(reg_pattern);
            }

            string reg_pattern_options = "";
            bool isRegexRaw = false;


            string nonRegText = reg_pattern.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0];

            if (reg_pattern.Contains(","))
            {
                int idx1 = reg_pattern.LastIndexOf(",");
                string regTextToken = reg_pattern.Substring(idx1);

                regTextToken = regTextToken.TrimStart(",".ToCharArray());
                if (string.IsNullOrEmpty(regTextToken.Trim('/', '"')))
                {
                    isRegexRaw = regTextToken.Contains("REGEXRAW");

                    reg_pattern = reg_pattern.Remove(idx1);
                    reg_pattern_options = regTextToken;
                }
            }

            if (isRegexRaw)
            {
                reg_pattern = nonRegText;
                reg_pattern_options = reg_pattern_options.Replace("REGEXRAW", "");
            }
            else
            {
                reg_pattern = reg_pattern.Replace("*", ".*");

                if (matchBoundary)
                {
                    reg_pattern = '^' + reg_pattern;
                }

                if (ignoreCase)
                {
                    // With ignoreCase, "i" is added to the options.
                    reg_pattern_options += "i";
                }
            }
            return new BsonRegularExpression(reg_pattern, reg_pattern_options);
        }

        /// <summary>
        /// Maps null to BsonNull so that null row values and null filter values become BSON nulls.
        /// </summary>
        private static BsonValue ExToBsonValue(object val)
        {
            if (val == null) return BsonNull.Value;
            return BsonValue.Create(val);
        }

        /// <summary>
        /// Converts a parsed filter value to BSON. Text wrapped in the ISO date function, compared
        /// without case, becomes a DateTime parsed from the inner text. Text wrapped in the
        /// ObjectId function becomes an ObjectId. With attemptObjectCreate set, any other text is
        /// read as an ObjectId. Everything else passes through BsonValue.Create.
        /// </summary>
        private static BsonValue ToBsonValue(ExpressionValue val, bool attemptObjectCreate = false)
        {
            if (val == null) return ExToBsonValue(null);

            object valParsed = val.Value;
            var valLower = valParsed.ToString().ToLowerInvariant();
            string optdate = Constants.FUNC_ISO_DATE_VALUE;
            if (valLower.StartsWith(optdate) && valLower.EndsWith(")"))
            {
                //ISODate('2201-01-01') => 2201-01-01
                valParsed = DateTime.Parse(valParsed.ToString().Substring(optdate.Length, valLower.Length - optdate.Length - 1).Trim());
            }
            else
            {
                optdate = Constants.BSON_OBJECT_ID_VALUE;
                if (valLower.StartsWith(optdate) && valLower.EndsWith(")"))
                {
                    //ObjectId('xx-xx-xx') => xx-xx-xx
                    valParsed = new ObjectId(valParsed.ToString().Substring(optdate.Length, valLower.Length - optdate.Length - 1).Trim());
                }
                else if (attemptObjectCreate)
                {
                    valParsed = new ObjectId(valParsed.ToString());
                }
            }

            return ExToBsonValue(valParsed);
        }

        /// <summary>
        /// Widens the 12-byte ObjectId to a 16-byte Guid by appending four fixed bytes. The
        /// overload below takes the first 12 bytes back, so ObjectId to Guid to ObjectId returns
        /// the same id.
        /// </summary>
        public static Guid AsGuid(ObjectId oid)
        {
            byte[] bytes = oid.ToByteArray().Concat(new byte[] { 0x05, 0x05, 0x05, 0x05 }).ToArray();
            return new Guid(bytes);
        }
        /// <summary>
        /// Keeps only the first 12 bytes of the Guid, so the last four are lost and two Guids that
        /// differ only there map to the same ObjectId.
        /// </summary>
        public static ObjectId AsGuid(Guid gid)
        {
            byte[] bytes = gid.ToByteArray().Take(12).ToArray();
            return new ObjectId(bytes);
        }

        /// <summary>
        /// Converts each value in list order. An empty input gives an empty list.
        /// </summary>
        private static IEnumerable<BsonValue> ToBsonValueList(List<ExpressionValue> vals)
        {
            List<BsonValue> list = new List<BsonValue>();
            foreach (ExpressionValue val in vals)
            {
                list.Add(ToBsonValue(val));
            }
            return list;
        }

        /// <summary>
        /// Wraps each document in a MongoDBTableEntity and hands the new entities to
        /// AddResultToList. QueryTable uses the value it returns as the number saved from this
        /// page. A document that fails to wrap becomes a bad row holding the document as its only
        /// value when error handling is on. Otherwise it throws with its one-based position in this
        /// page.
        /// </summary>
        private int AddMongoDocumentsToResultList(QuerySpecs specs, IEnumerable<BsonDocument> docs, List<INoSQLEntity> list)
        {
            var errorHandlingOptions = specs.ErrorHandlingOptions;
            var list1 = new List<INoSQLEntity>();
            long count = 0;
            foreach (BsonDocument doc in docs)
            {
                count++;
                try
                {
                    list1.Add((INoSQLEntity) new MongoDBTableEntity(doc, specs));

                }
                catch (Exception ex)
                {
                    if (errorHandlingOptions != null)
                    {
                        if (errorHandlingOptions.EnableErrorHandling)
                        {
                            errorHandlingOptions.AddBadRow(new Record(null, new List<object> { doc }), CreateException(ex, count, doc));

                            continue;
                        }
                    }
                    throw CreateException(ex, count, doc);
                }
            }

            return base.AddResultToList(specs, list, list1);
        }

        /// <summary>
        /// Builds the message from the error text, the row number and up to the first 1000
        /// characters of the document, keeping the original exception as the inner one.
        /// </summary>
        private static Exception CreateException(Exception ex, long count, BsonDocument doc)
        {
            return new Exception($"Error:{ex.Message}{"\r\n"}RowNumber:{count}{"\r\n"}JSON:{(doc == null ? "null" : CommonUtil.Left(doc.ToString(), 1000))}", ex);

        }

        /// <summary>
        /// Returns null when the database has no collections.
        /// </summary>
        public INoSQLTable GetFirstTable()
        {
            return this.GetTableInfoList(true).FirstOrDefault();
        }

        /// <summary>
        /// Lists every database name visible to the server connection.
        /// </summary>
        public IEnumerable<string> GetDatabaseNames()
        {
            return this._server.GetDatabaseNames();
        }

        /// <summary>
        /// An empty name lists collections of the database from the connection. Any other name
        /// opens that database on the same server.
        /// </summary>
        public IEnumerable<string> GetCollectionNames(string dbName = "")
        {
            if (dbName == "")
            {
                return this.GetTableList();
            }
            return MongoDBHelper.GetTableList(this._server.GetDatabase(dbName));
        }


        /// <summary>
        /// Adds a column value to the row dictionary. A dotted name builds or extends nested
        /// documents. For example, a.b.c with 123 gives a = {b:{c:123}}, and a later a.b.d with 4
        /// extends it to {b:{c:123, d:4}}. Intermediate levels that already exist are reused, so
        /// they must be BsonDocuments, or the cast throws. A leaf already present is overwritten.
        /// </summary>
        private void CreateDictionaryFromColumnName(Dictionary<string, object> objDic, string colName, object val)
        {
            if (colName.Contains(".")) //=> a.b.c=123
            {
                var tmp = colName.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                int cIdx = 1;
                BsonDocument retDoc = null;
                if (objDic.ContainsKey(tmp[0]))
                {
                    retDoc = (BsonDocument)objDic[tmp[0]];
                }
                else
                {
                    retDoc = new BsonDocument();
                    objDic.Add(tmp[0], retDoc);
                }

                // The walk starts at the second part, because the first part is the top-level
                // dictionary key handled just above.
                cIdx++;
                while (true)
                {
                    string key = tmp[cIdx - 1];
                    if (cIdx < tmp.Length)
                    {
                        if (retDoc.Contains(key))
                        {
                            retDoc = (BsonDocument)retDoc[key];
                        }
                        else
                        {
                            var retDoc2 = new BsonDocument();
                            var tmp2 = retDoc.Add(new BsonElement(key, retDoc2));
                            retDoc = retDoc2;
                        }
                        cIdx++;
                    }
                    else
                    {
                        if (retDoc.Contains(key))
                        {
                            retDoc[key] = ExToBsonValue(val);
                        }
                        else
                        {
                            retDoc.Add(new BsonElement(key, ExToBsonValue(val)));
                        }
                        break;
                    }
                }
                return;
            }

            // A plain name is added with Dictionary.Add, so two columns with the same plain name
            // throw ArgumentException for the row.
            objDic.Add(colName, val);
        }


        /// <summary>
        /// Returns sample partition documents from MongoTestDataCreator, passing createErrorData
        /// and a row count of ten.
        /// </summary>
        public List<PartitionDocument> GetTestData(bool createErrorData = false, int maxRows = 10)
        {
            MongoTestDataCreator creator = new MongoTestDataCreator();
            return creator.GetTestData(createErrorData, 10);
        }


        /// <summary>
        /// Returns one sample JSON document for the given id, built by MongoTestDataCreator with
        /// fixed flag and size arguments.
        /// </summary>
        public string GetTestJson(int id, bool createError = false)
        {
            return new MongoTestDataCreator().GetJson(id, false, false, 4194304);
        }
    }
}
