// Queue side of the Amazon connection (Amazon SQS), written from its callers: the Amazon SQS Source
// and Destination read and write through it as the Azure queue components do through
// AzureStorageConnection. The client is TelriTor.AWS.SQS.AmazonQueueHelper.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using TelriTor.AWS.SQS;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Ssis;

namespace TelriTor.AWS.Storage
{
    public partial class AmazonStorageConnection : IQueueConnection
    {
        public const string COL_MSG_ID = "MessageId";
        public const string COL_MSG = "Body";
        public const string COL_RECEIPT = "ReceiptHandle";
        public const string COL_SENT_DATETIME = "SentDateTime";
        public const string COL_RECEIVE_COUNT = "ReceiveCount";
        public const string COL_DELAY = "DelaySeconds";
        public const string COL_ALL_ATTRIBUTES = "All_Attributes";

        public List<string> GetQueueList()
        {
            return new AmazonQueueHelper(this).ListQueues().Select(q => q.Name).ToList();
        }

        /// <summary>
        /// Explicit because the S3 side of this partial class has its own public GetTables
        /// returning ArrayList; this one serves the queue metadata.
        /// </summary>
        List<string> ISupportMetadataQuery.GetTables()
        {
            return GetQueueList();
        }

        public List<string> GetViews()
        {
            return GetQueueList();
        }

        public List<string> GetTablesAndViews()
        {
            return GetQueueList();
        }

        public List<string> GetTableFields(string requestTableName)
        {
            return GetMetaData(new AmazonQueueDataRequest { TableName = requestTableName }).Select(c => c.Name).ToList();
        }

        public List<string> GetKeyFields(string requestTableName)
        {
            // MessageId is the only key column.
            return new List<string> { COL_MSG_ID };
        }

        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            // The test never returns false: a failed listing throws out of the client.
            new AmazonQueueHelper(this).ListQueues();
            return new TestConnectionResult(true);
        }

        public IColumnInfo GetColumnInfo(string name, string dbType, int len, int prec, int scale)
        {
            // Every column becomes DT_WSTR of the given length; dbType, precision and scale are
            // ignored.
            return Column(name, SsisDataType.DT_WSTR, len);
        }

        static IColumnInfo Column(string name, SsisDataType type, int length = 0)
        {
            // The external column mirrors the output column with the same name, type and length.
            return new ColumnInfoBaseGeneric(name, type, length) { ExternalColumn = new ColumnInfoBaseGeneric(name, type, length) };
        }

        /// <summary>
        /// The columns of the request's operation: a read gives the message's fields (and its
        /// attributes when asked for); a send takes the body, a delay and the attributes; a delete
        /// takes the receipt handle; deleting every message or the queue takes none.
        /// </summary>
        public List<IColumnInfo> GetMetaData(SqlDataRequest request)
        {
            // A request that is not a QueueDataRequest throws InvalidCastException.
            var req = (QueueDataRequest)request;
            var list = new List<IColumnInfo>();
            if (!request.IsWrite)
            {
                list.Add(Column(COL_MSG_ID, SsisDataType.DT_WSTR, 100));
                list.Add(Column(COL_MSG, SsisDataType.DT_NTEXT));
                list.Add(Column(COL_RECEIPT, SsisDataType.DT_WSTR, 1024));
                list.Add(Column(COL_SENT_DATETIME, SsisDataType.DT_DBTIMESTAMP));
                list.Add(Column(COL_RECEIVE_COUNT, SsisDataType.DT_I4));
                // Attribute columns are only added when attributes are fetched; all of them in one
                // JSON column only with OutputAllAttributes.
                if (req.FetchAttributes)
                {
                    list.AddRange(req.AttributeColumnsInfoList.Values);
                    if (req.OutputAllAttributes)
                        list.Add(Column(COL_ALL_ATTRIBUTES, SsisDataType.DT_NTEXT));
                }
            }
            else if (request.WriteMode == SqlDataWriteMode.Insert)
            {
                list.Add(Column(COL_MSG, SsisDataType.DT_NTEXT));
                list.Add(Column(COL_DELAY, SsisDataType.DT_I4));
                list.AddRange(req.AttributeColumnsInfoList.Values);
            }
            else if (request.WriteMode == SqlDataWriteMode.Delete)
                list.Add(Column(COL_RECEIPT, SsisDataType.DT_WSTR, 1024));
            else if (request.WriteMode != SqlDataWriteMode.ClearTableContent && request.WriteMode != SqlDataWriteMode.DropTableIfExists)
                throw new NotSupportedException("WriteMode=" + request.WriteMode + " is not supported for Amazon SQS");
            return list;
        }

        /// <summary>
        /// Receives the messages; attributes become the request's attribute columns (attr_NAME)
        /// and, when asked for, one JSON column of all of them.
        /// </summary>
        public IEnumerable<SqlDataRow> GetRows(SqlDataRequest request)
        {
            // GetRows is an iterator, so the cast, the helper and the first receive run only when
            // enumeration starts.
            var req = (QueueDataRequest)request;
            foreach (var msg in new AmazonQueueHelper(this).ReadMessages(req))
            {
                var row = new SqlDataRow();
                row.Add(COL_MSG_ID, msg.MessageId);
                row.Add(COL_MSG, msg.Body);
                row.Add(COL_RECEIPT, msg.PopReceipt);
                // Converted to local time only when OutputAsLocalTime is set.
                row.Add(COL_SENT_DATETIME, msg.GetDateTimeOffSet(msg.InsertionTimeUtc, req.OutputAsLocalTime));
                row.Add(COL_RECEIVE_COUNT, msg.DequeueCount);
                if (req.FetchAttributes)
                {
                    foreach (var name in req.AttributeNameList)
                        row.Add(req.GetAttrName(name), msg.GetAttributeValue(name));
                    if (req.OutputAllAttributes)
                        row.Add(COL_ALL_ATTRIBUTES, JsonConvert.SerializeObject(msg.Attributes));
                }
                yield return row;
            }
        }

        public DataTable GetDataTable(SqlDataRequest request)
        {
            var dt = new DataTable("QueueData");
            foreach (var col in GetMetaData(request))
                dt.Columns.Add(col.Name, typeof(object));
            foreach (var row in GetRows(request))
                dt.Rows.Add(dt.Columns.Cast<DataColumn>().Select(c => row.ContainsKey(c.ColumnName) ? row[c.ColumnName] : null).ToArray());
            return dt;
        }

        /// <summary>
        /// Sends or deletes a message per record (one result each, failed ones with their error);
        /// deleting every message or the queue happens once, at the first request.
        /// </summary>
        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest requestGen, bool firstRequest)
        {
            var request = (QueueDataRequest)requestGen;
            var h = new AmazonQueueHelper(this);
            var results = new List<ISaveResult>();
            // One result per record, in record order.
            foreach (Record record in request.Records)
            {
                var result = new SqlSaveResult { Success = true };
                try
                {
                    var msg = new QueueMessageInfo();
                    // Columns and values are paired by index, up to the shorter of the two lists.
                    for (int i = 0; i < record.Columns.Count && i < record.Values.Count; i++)
                    {
                        string name = record.Columns[i].ExternalColumnName;
                        object value = record.Values[i];
                        if (name == COL_MSG) msg.Body = CommonUtil.GetSafeString(value);
                        else if (name == COL_RECEIPT) msg.PopReceipt = CommonUtil.GetSafeString(value);
                        else if (name == COL_DELAY) msg.VisibleAfter = CommonUtil.GetSafeInt(value);
                        else if (request.FetchAttributes && name.StartsWith(request.AttrPrefix))
                            msg.Attributes[request.GetOriginalAttrName(name)] = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    switch (request.WriteMode)
                    {
                        case SqlDataWriteMode.Insert: h.PushMessage(request, msg); break;
                        case SqlDataWriteMode.Delete: h.DeleteMessage(request, msg); break;
                        // firstRequest is a copy, so this guard limits the purge to once per call.
                        // The records after it still report success without any request, and later
                        // calls must pass false themselves.
                        case SqlDataWriteMode.ClearTableContent: if (firstRequest) { h.ClearQueue(request); firstRequest = false; } break;
                        case SqlDataWriteMode.DropTableIfExists: if (firstRequest) { h.DeleteQueue(request); firstRequest = false; } break;
                        // Only AmazonSQSException becomes a failed result. This exception and any
                        // other escape and abandon the results gathered so far.
                        default: throw new ArgumentOutOfRangeException("WriteMode=" + request.WriteMode + " not supported");
                    }
                }
                catch (Amazon.SQS.AmazonSQSException ex)
                {
                    result.Success = false;
                    result.ErrorMessage = ex.Message;
                }
                results.Add(result);
            }
            return results;
        }

        public object TransactionStart(SqlDataRequest request)
        {
            // SQS has no transactions; the null handle is never used.
            return null;
        }

        public void TransactionEnd(object request)
        {
        }

        public SqlDataRequest GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause)
        {
            // No server-side filtering; a null request leaves filtering to the caller.
            return null;
        }

        public string GetDefaultQuery(string table)
        {
            throw new NotSupportedException("Amazon SQS has no queries.");
        }

        public void ExecuteNonQuery(string sql)
        {
            throw new NotSupportedException("Amazon SQS has no queries.");
        }
    }
}
