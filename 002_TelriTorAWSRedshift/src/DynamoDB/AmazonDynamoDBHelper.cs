// Amazon DynamoDB side of the NoSQL engine (helper and context), written from their callers (the
// NoSQL components, AmazonNoSQLFactory and the DynamoDB Execute SQL Task) the way
// AzureTableStorageHelper/AzureTableContext serve Azure tables. Requests go through the
// AWSSDK.DynamoDBv2 client, at the connection's ServiceUrl when one is set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Amazon;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.AWS.Storage
{
    public class AmazonDynamoDBHelper : NoSQLHelperBase, INoSQLHelper
    {
        /// <summary>
        /// BatchWriteItem takes at most 25 puts or deletes.
        /// </summary>
        const int MaxWriteBatchSize = 25;

        readonly AmazonStorageConnection _connection;
        readonly Dictionary<string, List<KeySchemaElement>> _keys = new Dictionary<string, List<KeySchemaElement>>();

        public AmazonDynamoDBHelper(AmazonStorageConnection connection, INoSQLFactory factory)
            : base(NoSQLType.AmazonDynamoDB, factory, connection)
        {
            _connection = connection;
            var config = new AmazonDynamoDBConfig();
            if (connection.MaxRetryOnError > 0) config.MaxErrorRetry = connection.MaxRetryOnError;
            if (!string.IsNullOrEmpty(connection.ProxyHost))
            {
                config.ProxyHost = connection.ProxyHost;
                config.ProxyPort = connection.ProxyPort;
            }
            string region = string.IsNullOrEmpty(connection.RegionName) ? "us-east-1" : connection.RegionName;
            if (!string.IsNullOrEmpty(connection.ServiceUrl))
            {
                config.ServiceURL = connection.ServiceUrl;
                config.AuthenticationRegion = region;
            }
            else
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(region);
            Client = new AmazonDynamoDBClient(connection.GetCredentials(), config);
        }

        public ICloudStorageConnection Connection { get { return _connection; } }

        public AmazonDynamoDBClient Client { get; private set; }

        /// <summary>
        /// The table's key attributes (hash key first, then the range key).
        /// </summary>
        public List<KeySchemaElement> GetKeySchema(string tableName)
        {
            List<KeySchemaElement> keys;
            if (!_keys.TryGetValue(tableName, out keys))
                _keys[tableName] = keys = Client.DescribeTable(tableName).Table.KeySchema.OrderBy(k => k.KeyType == KeyType.HASH ? 0 : 1).ToList();
            return keys;
        }

        public List<INoSQLEntity> QueryTable(QuerySpecs specs, INoSQLContext ctx)
        {
            object token = null;
            return QueryTable(specs, false, ref token, ctx);
        }

        /// <summary>
        /// Scans the table in pages of the batch size (the token is the last key read), up to
        /// MaxRows; with returnInBatch one page a call.
        /// </summary>
        public List<INoSQLEntity> QueryTable(QuerySpecs specs, bool returnInBatch, ref object continuationTokenObj, INoSQLContext ctx)
        {
            var records = new List<INoSQLEntity>();
            var token = (Dictionary<string, AttributeValue>)continuationTokenObj;
            while (!specs.ReachedMaxRowLimit())
            {
                var scan = new ScanRequest(specs.TableName) { ExclusiveStartKey = token };
                int batchSize = specs.GetAdjustedBatchSize();
                if (batchSize > 0) scan.Limit = batchSize;
                Delay(specs);
                var response = Client.Scan(scan);
                AddResultToList(specs, records, response.Items.Select(i => (INoSQLEntity)new AmazonDynamoDBEntity(i)).ToList());
                token = response.LastEvaluatedKey != null && response.LastEvaluatedKey.Count > 0 ? response.LastEvaluatedKey : null;
                if (token == null || returnInBatch) break;
            }
            continuationTokenObj = token;
            return records;
        }

        static void Delay(QuerySpecs specs)
        {
            if (specs.RequestDelayMs > 0)
                Thread.Sleep(specs.RequestDelayMs);
        }

        public List<INoSQLTable> GetTableInfoList(bool fetchFirst = false)
        {
            var request = new ListTablesRequest();
            if (fetchFirst) request.Limit = 1;
            var names = Client.ListTables(request).TableNames;
            return names.Select(n => (INoSQLTable)new NoSQLTable(n)).ToList();
        }

        public void CreateTableIfNotExist(string tableName, object options)
        {
            if (!TableExists(tableName))
                CreateTable(tableName, options);
        }

        /// <summary>
        /// options: the CreateTableRequest (key schema, attributes, throughput) of the table.
        /// </summary>
        public void CreateTable(string tablename, object options)
        {
            var request = (CreateTableRequest)options;
            request.TableName = tablename;
            Client.CreateTable(request);
        }

        public bool TableExists(string tablename)
        {
            try
            {
                Client.DescribeTable(tablename);
                return true;
            }
            catch (ResourceNotFoundException)
            {
                return false;
            }
        }

        public void DeleteTable(string tablename)
        {
            Client.DeleteTable(tablename);
            _keys.Remove(tablename);
        }

        public void DeleteTableIfExists(string tableName, bool wait)
        {
            if (TableExists(tableName))
                DeleteTable(tableName);
        }

        public void InsertRecord(object record, string tablename, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            Client.PutItem(tablename, ((AmazonDynamoDBEntity)record).ToItem());
        }

        public void InsertRecordBulkSingleThread(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            InsertRecordBulk(entities, specs, ctx, errorHandlingOptions);
        }

        /// <summary>
        /// Insert puts the items, Delete deletes them by the table's key, in batches of the batch
        /// size (at most 25); Update and Upsert set each item's other attributes (Update only where
        /// the item exists). A failed batch goes to the row-by-row error handling.
        /// </summary>
        public void InsertRecordBulk(List<PartitionDocument> entities, QuerySpecs specs, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            try
            {
                var items = entities.Select(e => ((AmazonDynamoDBEntity)e.Document).ToItem()).ToList();
                switch (specs.DataLoadMode)
                {
                    case DataLoadMode.Insert:
                        WriteBatches(specs, items.Select(i => new WriteRequest(new PutRequest(i))).ToList());
                        break;
                    case DataLoadMode.Delete:
                        var keys = GetKeySchema(specs.TableName);
                        WriteBatches(specs, items.Select(i => new WriteRequest(new DeleteRequest(KeyOf(i, keys)))).ToList());
                        break;
                    case DataLoadMode.Update:
                    case DataLoadMode.Upsert:
                        foreach (var item in items)
                            UpdateItem(specs, item, specs.DataLoadMode == DataLoadMode.Update);
                        break;
                    default:
                        throw new NotSupportedException("DynamoDB does not support the operation " + specs.DataLoadMode);
                }
            }
            catch (Exception ex)
            {
                HandleBatchFailure(specs, entities, ctx, errorHandlingOptions, ex, this);
            }
        }

        static Dictionary<string, AttributeValue> KeyOf(Dictionary<string, AttributeValue> item, List<KeySchemaElement> keys)
        {
            return keys.ToDictionary(k => k.AttributeName, k =>
            {
                AttributeValue v;
                if (!item.TryGetValue(k.AttributeName, out v))
                    throw new Exception("Key attribute " + k.AttributeName + " is not mapped.");
                return v;
            });
        }

        void WriteBatches(QuerySpecs specs, List<WriteRequest> writes)
        {
            int batchSize = specs.BatchSize > 0 ? Math.Min(specs.BatchSize, MaxWriteBatchSize) : MaxWriteBatchSize;
            for (int i = 0; i < writes.Count; i += batchSize)
            {
                var pending = new Dictionary<string, List<WriteRequest>> { [specs.TableName] = writes.Skip(i).Take(batchSize).ToList() };
                // The service may leave some writes unprocessed (throttling); they are sent again.
                while (pending.Count > 0 && pending.Values.Any(l => l.Count > 0))
                {
                    Delay(specs);
                    pending = Client.BatchWriteItem(pending).UnprocessedItems;
                }
            }
        }

        void UpdateItem(QuerySpecs specs, Dictionary<string, AttributeValue> item, bool onlyExisting)
        {
            var keys = GetKeySchema(specs.TableName);
            var request = new UpdateItemRequest { TableName = specs.TableName, Key = KeyOf(item, keys) };
            var others = item.Where(kv => !request.Key.ContainsKey(kv.Key)).ToList();
            for (int i = 0; i < others.Count; i++)
            {
                request.ExpressionAttributeNames["#a" + i] = others[i].Key;
                request.ExpressionAttributeValues[":v" + i] = others[i].Value;
            }
            if (others.Count > 0)
                request.UpdateExpression = "SET " + string.Join(", ", others.Select((kv, i) => "#a" + i + " = :v" + i));
            if (onlyExisting)
            {
                request.ExpressionAttributeNames["#k"] = keys[0].AttributeName;
                request.ConditionExpression = "attribute_exists(#k)";
            }
            Delay(specs);
            Client.UpdateItem(request);
        }

        public void SaveRecords(QuerySpecs specs, List<Record> rows, INoSQLContext ctx, ErrorHandlingOptions errorHandlingOptions)
        {
            base.SaveRecords(specs, rows, ctx, InsertRecordBulk, errorHandlingOptions, "", true, AmazonDynamoDBEntity.FromJson);
            specs.ProcessedRows += rows.Count;
        }

        public INoSQLContext CreateContext(ICloudStorageConnection conn)
        {
            return new AmazonDynamoDBContext(this);
        }

        public INoSQLEntity CreateEntity(string partKey, string rowKey)
        {
            throw new NotSupportedException("A DynamoDB item's keys have the table's own names; build it from its attributes.");
        }

        public INoSQLEntity CreateEntityFromJson(string jsondata, QuerySpecs specs)
        {
            return AmazonDynamoDBEntity.FromJson(jsondata);
        }
    }

    public class AmazonDynamoDBContext : INoSQLContext, ICloneable, IDisposable
    {
        readonly AmazonDynamoDBHelper _helper;

        public AmazonDynamoDBContext(AmazonDynamoDBHelper helper)
        {
            _helper = helper;
        }

        /// <summary>
        /// The table's key attributes, typed as their key types (S text, N a number, B bytes).
        /// </summary>
        public List<IColumnInfo> GetRequiredColumns(string tableName)
        {
            var table = _helper.Client.DescribeTable(tableName).Table;
            return _helper.GetKeySchema(tableName).Select(k =>
            {
                var type = table.AttributeDefinitions.First(a => a.AttributeName == k.AttributeName).AttributeType;
                return (IColumnInfo)(type == ScalarAttributeType.N ? new ColumnInfoBaseGeneric(k.AttributeName, SsisDataType.DT_I8)
                    : type == ScalarAttributeType.B ? new ColumnInfoBaseGeneric(k.AttributeName, SsisDataType.DT_IMAGE)
                    : new ColumnInfoBaseGeneric(k.AttributeName, SsisDataType.DT_WSTR, 255));
            }).ToList();
        }

        public INoSQLEntity GetFirstRow(string tableOrQuery)
        {
            return _helper.QueryTable(new QuerySpecs(tableOrQuery) { MaxRows = 1, BatchSize = 1 }, this).FirstOrDefault();
        }

        public IEnumerable<INoSQLEntity> GetRows(string tableOrQuery)
        {
            return _helper.QueryTable(new QuerySpecs(tableOrQuery), this);
        }

        public IEnumerable<INoSQLEntity> GetRows(QuerySpecs tableOrQuery, bool returnInBatch, ref object segmentToken)
        {
            return _helper.QueryTable(tableOrQuery, returnInBatch, ref segmentToken, this);
        }

        public void SaveRecords(QuerySpecs specs, List<Record> rows, ErrorHandlingOptions errorHandlingOptions)
        {
            _helper.SaveRecords(specs, rows, this, errorHandlingOptions);
        }

        public HashSet<string> GetColumnsToSkip(QuerySpecs specs)
        {
            return null;
        }

        /// <summary>
        /// Deletes every item (by its key) of the table.
        /// </summary>
        public void TruncateTable(string tableName)
        {
            var specs = new QuerySpecs(tableName) { DataLoadMode = DataLoadMode.Delete };
            var docs = _helper.QueryTable(new QuerySpecs(tableName), this)
                .Select(e => new PartitionDocument(e, null)).ToList();
            _helper.InsertRecordBulk(docs, specs, this, null);
        }

        public object Clone()
        {
            return new AmazonDynamoDBContext(_helper);
        }

        public void Dispose()
        {
        }
    }
}
