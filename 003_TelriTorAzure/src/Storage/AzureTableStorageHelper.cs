/*
 * Runs Azure Table Storage operations for one connection: building the CloudTableClient, reading
 * entities segment by segment, listing, creating and deleting tables, and writing records in
 * batches. Reads enter through QueryTable, which has the AzureTableContext build the query and
 * store it on the specs; QueryTableForRead then pulls segments and appends each one until the row
 * cap, a single batch, or the last continuation token. Writes enter through SaveRecords, which
 * hands records to the base class with InsertRecordBulk as the writer; BatchOperation maps the
 * load mode to a table operation and sends groups of at most 100. Storage errors are passed to
 * AzureStorageHelperUtils.ThrowStorageException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using TelriTor.Common.NoSql;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using System.Threading;
using TelriTor.Common.Util;
using TelriTor.Common.Parser;

using Microsoft.WindowsAzure.Storage.Shared.Protocol;

namespace TelriTor.Azure.Storage
{
    /// <summary>
    /// Derives from NoSQLHelperBase, which supplies the save, result-collecting and batch-failure
    /// logic that the methods here call with Azure-specific callbacks.
    /// </summary>
    public class AzureTableStorageHelper : NoSQLHelperBase,INoSQLHelper
    {
        AzureStorageConnection _connection;
        CloudTableClient _client;
        /// <summary>
        /// The service accepts at most 100 operations in one batch transaction, so every batch size
        /// is clamped to this.
        /// </summary>
        private const int MAX_ALLOWED_BATCHSIZE = 100;
       public ICloudStorageConnection Connection { get { return _connection; } }
       public object TableClient { get { return _client; } }
       /// <summary>
       /// The client is built once here and exposed through TableClient, so every context created
       /// from this helper shares it.
       /// </summary>
       public AzureTableStorageHelper(AzureStorageConnection connection, INoSQLFactory factory) : base(NoSQLType.AzureTableStorage,factory, connection)
       {
           this._connection = connection;
           this._client =null;
           this.InitConnection(_connection, out _client);
        }

        private void InitConnection(AzureStorageConnection conn, out CloudTableClient retclient)
        {
            retclient = GetClient(conn); 

        }

        private CloudTableClient GetClient(AzureStorageConnection conn)
        {
            // A connection that already holds a storage account is reused as is; otherwise Connect
            // is called to obtain one before the client is created.
            if (conn.StorageAccount == null)
                conn.Connect();

            CloudTableClient tableClient = conn.StorageAccount.CreateCloudTableClient();

            var timeout = TimeSpan.FromSeconds(conn.Timeout >= 0 ? conn.Timeout : DefaultReqestTimeout);

            return tableClient;
        }


        /// <summary>
        /// Queries table using the given query specs
        /// </summary>
        /// <param name="specs">Query specs (table name or query)</param>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, INoSQLContext ctx)
        {
                // The token starts null so reading begins at the first segment, and returnInBatch
                // false keeps reading until the row cap or the end of the table.
                try
                {
                    object ref_obj = null;
                    return this.QueryTable(specs, false, ref ref_obj, ctx);
                }
                catch (StorageException exp)
                {
                    AzureStorageHelperUtils.ThrowStorageException(exp);
                }

            return null;
        }

        /// <summary>
        /// Reads one segment when returnInBatch is true, otherwise segments up to specs.MaxRows,
        /// and writes the next continuation token back to continuationTokenInOut; a null token out
        /// means the table is exhausted. The context must be an AzureTableContext, because its
        /// CreateQuery prepares specs.LinqQuery and specs.TableObject for the read loop.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs
           ,bool returnInBatch, ref object continuationTokenInOut, INoSQLContext ctx1)
        {
            if(specs.IsQuery && specs.ParsedQuery == null)
            {
                specs.ParseQuery(TelriTor.Common.Parser.Query.ParserType.AzureTableStorageSQL);
            }

            List<INoSQLEntity> records = new List<INoSQLEntity>();
            AzureTableContext ctx = (AzureTableContext)(ctx1);

            // When the row cap is already met, the token is left untouched and an empty list comes
            // back.
            if (specs.ReachedMaxRowLimit()) //NOTE: -1 = All rows
                return records;

            // The caller's token is held as object between pages and cast back here; null starts
            // from the first segment.
            TableContinuationToken tokenObj = (TableContinuationToken)continuationTokenInOut;

            TableQuery<AzureTableEntity> query = ctx.CreateQuery(specs);

            long maxRows = specs.MaxRows;
            if (query == null)
                throw new Exception("Failed to create query");

            // Delete specs are refused after the query is built, since this path only reads.
            if (specs.IsDelete)
            {
                throw new InvalidOperationException("specs.IsDelete");
            }

            try
            {
                continuationTokenInOut = QueryTableForRead(specs, returnInBatch, tokenObj, records, maxRows);
            }
            catch (StorageException exp)
            {
                AzureStorageHelperUtils.ThrowStorageException(exp);
            }

            return records;
           
        }


        /// <summary>
        /// Runs a fixed filter query against the table CustomerTest and returns the entity count of
        /// the segment it reads; tokenObj is never assigned inside the loop, so the body runs once.
        /// </summary>
        public long ExecuteQueryTest()
        {
            TableContinuationToken tokenObj = null;

            TableRequestOptions reqOptions = new TableRequestOptions();
            OperationContext operationContext = new OperationContext { ClientRequestID = "" };

            long count = 0;
            do
            {

                var table = _client.GetTableReference("CustomerTest");

                var ctx = new AzureTableContext(this.Connection as AzureStorageConnection, this);
                TableQuery<AzureTableEntity> query = ctx.CreateQuery(new QuerySpecs("select * from CustomerTest where Age>5"));

                using (ManualResetEvent mre = new ManualResetEvent(false))
                {
                    var response = table.ExecuteQuerySegmented (query, tokenObj, reqOptions, operationContext);
                    count = response.Results.Count();

                }
            } while (tokenObj != null);

            return count;
        }
        /// <summary>
        /// Executes the prepared query segment by segment, adding each segment's entities to
        /// recordList, and returns the last continuation token. It stops after one segment when
        /// returnInBatch is true, when specs.ProcessedRows reaches a positive maxRows, or when the
        /// service returns no token. With maxRows zero or negative, only a null token ends the
        /// loop.
        /// </summary>
        private TableContinuationToken QueryTableForRead(QuerySpecs specs, bool returnInBatch,TableContinuationToken continuationToken, List<INoSQLEntity> recordList, long maxRows)
        {
            TableContinuationToken tokenReturn = null;
            TableQuery<AzureTableEntity> query = (TableQuery<AzureTableEntity>)specs.LinqQuery;
            CloudTable table = (CloudTable)specs.TableObject;
            // Both objects come from CreateQuery; without that call on these specs,
            // specs.LinqQuery is null.
            CommonUtil.AssertNotNull("query", query);

            while (true)
            {
                string error = "";
                var segmentedResult = table.ExecuteQuerySegmented(query, continuationToken);
                // Passed no async result and no event, so the call only consumes the synchronous
                // segmentedResult.
                tokenReturn = CompletionCallbackAction(specs, query, null/*result*/, null/*Manual reset event*/, recordList
                    , out error
                    , segmentedResult
                    );
                if (!string.IsNullOrEmpty(error))
                    throw new Exception(error);

                // The row cap is checked only between segments, never inside one.
                if ((maxRows > 0 && specs.ProcessedRows >= maxRows) || returnInBatch == true || tokenReturn == null)
                    break;
                continuationToken = tokenReturn;
            }

            return tokenReturn;
        }

        /// <summary>
        /// Appends a segment's entities to recordList and returns that segment's continuation
        /// token. With asyncResult set, the response is replaced by the result of ending that
        /// pending call; with an event, the waiter is signalled. Any failure is rethrown with the
        /// query's original SQL added to the message.
        /// </summary>
        private TableContinuationToken CompletionCallbackAction(QuerySpecs specs, TableQuery<AzureTableEntity> query
            , IAsyncResult asyncResult, ManualResetEvent mre, List<INoSQLEntity> recordList
            , out string errorInfo
            , TableQuerySegment<AzureTableEntity> response = null)
        {
            errorInfo = null;

            // A missing segment is treated as the end of data: the null token stops the caller's
            // loop.
            if (response == null)
                return null;

            try
            {
                if (asyncResult != null)
                    response = query.EndExecuteSegmented(asyncResult);

                AddResultToAzureList(specs, response, recordList);

                var conToken = response.ContinuationToken;
                if (mre != null) TrySet(mre);
                return conToken;
            }
            catch (Exception exp)
            {
                errorInfo = string.Format("Error:{0} \r\nQuery: {1}", CommonUtil.GetError(exp), specs.OriginalSQL);
                throw new Exception(errorInfo);
            }
            finally
            {
                // Runs even after an exception, so a waiter on an open event is released either
                // way.
                if (mre != null && !mre.SafeWaitHandle.IsInvalid && !mre.SafeWaitHandle.IsClosed)
                    mre.Set();
            }
        }
        /// <summary>
        /// Sets the event only while its handle is not closed.
        /// </summary>
        public static void TrySet(ManualResetEvent mre)
        {
            if (!mre.SafeWaitHandle.IsClosed)
                mre.Set();
        }

        /// <summary>
        /// Casts the segment's entities to INoSQLEntity and lets the base class's AddResultToList
        /// add them to recordList; its count is passed through.
        /// </summary>
        private int AddResultToAzureList(QuerySpecs specs
                , TableQuerySegment<AzureTableEntity> response
                , List<INoSQLEntity> recordList)
        {
            List<AzureTableEntity> tableEntities = response.Results;
            List<INoSQLEntity> tmpRecordList = null;
            tmpRecordList = tableEntities.Cast<INoSQLEntity>().ToList();

            return AddResultToList(specs, recordList, tmpRecordList);
        }


        /// <summary>
        /// Get table in storage account
        /// </summary>
        /// <returns></returns>
        public INoSQLTable GetFirstTable()
        {
            return this.GetTableInfoList(true).FirstOrDefault();
        }

        /// <summary>
        /// Get list of table in storage account
        /// </summary>
        /// <returns></returns>
        public List<INoSQLTable> GetTableInfoList(bool fetchFirst = false)
        {           
            var ret = new List<INoSQLTable>();
            try
            {
                foreach (var t in _client.ListTables())
                {
                    ret.Add(new NoSQLTable(t.Name));
                    if (fetchFirst)
                        break;
                }
            }
            catch (StorageException ex)
            {
                var reqInfo = ex.RequestInformation;
                if (reqInfo != null && reqInfo.HttpStatusCode == 403 &&
                    _client.Credentials.IsSAS)
                {
                    throw new StorageException("ListTables failed. Check your SAS Token has \"List\" permission for Tables. Enter Table name manually to avoid this error.", ex);
                }
                throw ex;
            }
            return ret;
            
        }

       public void CreateTableIfNotExist(string tableName, object options)
       {
           this.CreateTable(tableName, options,true);
       }
        /// <summary>
        /// safe true uses CreateIfNotExists, which accepts an existing table; safe false uses
        /// Create, which fails when the table exists. options must be a TableRequestOptions or
        /// null.
        /// </summary>
        private void CreateTable(string tableName, object options, bool safe)
        {
            try
            {
                CloudTable table =  _client.GetTableReference(tableName);
                if (safe)
                    table.CreateIfNotExists((TableRequestOptions)options);
                else
                    table.Create((TableRequestOptions)options);
            }

            catch (StorageException exp)
            {
                AzureStorageHelperUtils.ThrowStorageException(exp);
            }
        }

        /// <summary>
        /// Creates the table on azure
        /// </summary>
        /// <param name="tableName"></param>
        public void CreateTable(string tableName, object options)
        {
            this.CreateTable(tableName, options, false);
        }

        /// <summary>
        /// Returns what the service reports for the table; storage errors go to
        /// ThrowStorageException.
        /// </summary>
        public bool TableExists(string tablename)
        {
            try
            {
                var table = _client.GetTableReference(tablename);
                return table.Exists();
            }
            catch (StorageException exp)
            {
                AzureStorageHelperUtils.ThrowStorageException(exp);
            }

            return false;
        }


        /// <summary>
        /// Sends entities in list order as batches of one transaction each. Batch size is
        /// specs.BatchSize when positive, clamped to 100, otherwise 100. Example: 250 entities with
        /// BatchSize 0 go out as 100, 100 and a final 50. The service requires every operation in
        /// one batch to share a PartitionKey, so each run of entities that lands in one batch must
        /// share one.
        /// </summary>
        internal void BatchOperation(List<PartitionDocument> entities, QuerySpecs specs, TableOperationType opType, ErrorHandlingOptions errorHandlingOptions, INoSQLContext ctx)
        {
            try
            {
                var adjustedBatchSize = MAX_ALLOWED_BATCHSIZE;

                if (specs.BatchSize > 0)
                    adjustedBatchSize = specs.BatchSize;

                if (adjustedBatchSize > MAX_ALLOWED_BATCHSIZE)
                    adjustedBatchSize = MAX_ALLOWED_BATCHSIZE;

                CloudTable table =  _client.GetTableReference(specs.TableName);

                TableBatchOperation batchOp = new TableBatchOperation();
                var processedRows = 0;
                var totalRows = entities.Count;

                foreach (var row in entities)
                {
                    var obj = row.Document;
                    ITableEntity tableEntObj = (ITableEntity)obj;

                    // Merge and Delete need an ETag; * makes the operation unconditional, so it
                    // applies whatever version is stored.
                    if (opType == TableOperationType.Merge || opType == TableOperationType.Delete)
                    {
                        if (String.IsNullOrEmpty(tableEntObj.ETag))
                            tableEntObj.ETag = "*";
                    }

                    switch (opType)
                    {
                        case TableOperationType.Insert:
                            batchOp.Add(TableOperation.Insert(tableEntObj));
                            break;
                        case TableOperationType.Delete:
                            batchOp.Add(TableOperation.Delete(tableEntObj));
                            break;
                        case TableOperationType.Replace:
                            batchOp.Add(TableOperation.Replace(tableEntObj));
                            break;
                        case TableOperationType.Merge:
                            batchOp.Add(TableOperation.Merge(tableEntObj));
                            break;
                        case TableOperationType.InsertOrReplace:
                            batchOp.Add(TableOperation.InsertOrReplace(tableEntObj));
                            break;
                        case TableOperationType.InsertOrMerge:
                            batchOp.Add(TableOperation.InsertOrMerge(tableEntObj));
                            break;
                        case TableOperationType.Retrieve:
                            batchOp.Add(TableOperation.Retrieve(tableEntObj.PartitionKey, tableEntObj.RowKey));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("BatchOperation >> opType");
                    }

                    processedRows++;

                    // A batch is sent as soon as it is full; processedRows counts queued rows, and
                    // a partial remainder is sent after the loop.
                    if (processedRows % adjustedBatchSize == 0)
                    {
                        ExecuteBatch(opType, table, batchOp, specs, entities, ctx, errorHandlingOptions);

                        // The progress message inside the loop needs a log level above Low. The
                        // one for the final batch also fires at Low.
                        if (specs.Logger != null && specs.Logger.LogLevel > LogDetailLevel.Low)
                            this.FireInfo(string.Format(opType.ToString() + " for [{0}]... {1} of {2}", specs.TableName, processedRows, totalRows));
                        // Cleared only after sending, so no row is sent in two batches.
                        batchOp.Clear();
                    }

                }

                //Execute what is left
                if (batchOp.Count > 0)
                {
                    ExecuteBatch(opType, table, batchOp, specs, entities, ctx, errorHandlingOptions);
                    if (specs.Logger != null && specs.Logger.LogLevel >= LogDetailLevel.Low)
                        this.FireInfo(string.Format(opType.ToString() + " for [{0}]... {1} of {2}", specs.TableName, processedRows, totalRows));
                }
            }
            catch (StorageException ex)
            {
                AzureStorageHelperUtils.ThrowStorageException(ex);
            }
        }

        /// <summary>
        /// A failed batch goes to HandleBatchFailure with the whole entity list, not only that
        /// batch, and null is returned in place of the results.
        /// </summary>
        private IList<TableResult> ExecuteBatch(TableOperationType opType, CloudTable table, TableBatchOperation batchOp, QuerySpecs specs,IEnumerable<PartitionDocument> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {

            try
            {
                return table.ExecuteBatch(batchOp);
            }
            catch (Exception batchException)
            {
                HandleBatchFailure(specs, rows,ctx, errorHandlingOptions, batchException, this);
            }

            return null;
        }

        
        /// <summary>
        /// Same as InsertRecordBulk, whose batches are sent one after another on the calling
        /// thread.
        /// </summary>
        public void InsertRecordBulkSingleThread(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            this.InsertRecordBulk(entities, specs, ctx, errorHandlingOptions);
        }

        /// <summary>
        /// Maps load modes to table operations: Update becomes Merge, which changes only the
        /// properties sent; Merge becomes Replace, which overwrites the whole entity; Upsert
        /// becomes InsertOrMerge. Any other mode throws ArgumentOutOfRangeException.
        /// </summary>
        private static TableOperationType ToTableOpMode(DataLoadMode mode)
        {
            switch (mode)
            {
                case DataLoadMode.Insert: return TableOperationType.Insert;
                case DataLoadMode.Update: return TableOperationType.Merge;
                case DataLoadMode.Delete: return TableOperationType.Delete;
                case DataLoadMode.Upsert: return TableOperationType.InsertOrMerge;
                case DataLoadMode.Merge: return TableOperationType.Replace;
                default:
                    throw new ArgumentOutOfRangeException("ToTableOpMode > mode");
            }

        }
        /// <summary>
        /// Any exception, including one for an unmapped load mode, is handed to HandleBatchFailure
        /// with all the entities.
        /// </summary>
        public void InsertRecordBulk(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            try
            {
                this.BatchOperation(entities, specs, ToTableOpMode(specs.DataLoadMode), errorHandlingOptions, ctx);
            }
            catch (Exception exp)
            {
                HandleBatchFailure(specs, entities, ctx, errorHandlingOptions, exp,this);
            }
        }

        /// <summary>
        /// The base class builds entities with AzureTableEntity.FromJson, keyed on PartitionKey,
        /// and writes them through InsertRecordBulk; ProcessedRows then grows by rows.Count.
        /// </summary>
        public void SaveRecords(QuerySpecs specs, List<Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            base.SaveRecords(specs, rows, ctx, this.InsertRecordBulk, errorHandlingOptions, "PartitionKey", true, AzureTableEntity.FromJson);

            specs.ProcessedRows += rows.Count;
        }

        /// <summary>
        /// Checks existence first, so a missing table is not an error.
        /// </summary>
        public void DeleteTableIfExists(string tableName, bool wait)
        {
            if(this.TableExists(tableName))
                this.DeleteTable(tableName);
        }

        /// <summary>
        /// Delete a table on azure
        /// </summary>
        /// <param name="tableName"></param>
        public void DeleteTable(string tableName)
        {
            // Delete raises a StorageException when the table does not exist; DeleteTableIfExists
            // checks first.
            _client.GetTableReference(tableName).Delete();
        }
        /// <summary>
        /// Creates a table context for the given connection
        /// </summary>
        /// <param name="conn">connection</param>
        /// <returns></returns>
        public INoSQLContext CreateContext(ICloudStorageConnection conn)
        {
            return new AzureTableContext((AzureStorageConnection)conn, this);
        }

        /// <summary>
        /// Writes one entity with a single Insert; record must implement ITableEntity, and the
        /// service rejects a key that already exists.
        /// </summary>
        public void InsertRecord(object record, string tablename, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            _client.GetTableReference(tablename).Execute(TableOperation.Insert((ITableEntity)record));
        }

        public INoSQLEntity CreateEntityFromJson(string jsondata, QuerySpecs specs)
        {
            return AzureTableEntity.FromJson(jsondata);
        }

        public INoSQLEntity CreateEntity(string partKey, string rowKey)
        {
            return new AzureTableEntity { PartitionKey = partKey, RowKey = rowKey ,Timestamp=DateTimeOffset.Now /*Default value is 01/01/0001 00:00:00 +00:00  Which causes error in insert*/ };
        }
    }
}
