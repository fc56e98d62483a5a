// Amazon SQS queue client, written from its callers (the Amazon SQS Source and Destination and the
// queue side of AmazonStorageConnection), the way AzureQueueHelper serves the Azure queue. Requests
// go through the AWSSDK.SQS client, at the connection's ServiceUrl when one is set.
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon;
using Amazon.SQS;
using Amazon.SQS.Model;
using TelriTor.AWS.Storage;
using TelriTor.Common.Cloud;
using TelriTor.Common.Data.Queue;

namespace TelriTor.AWS.SQS
{
    public class AmazonQueueDataRequest : QueueDataRequest
    {
    }

    /// <summary>
    /// Operation of the Amazon SQS Destination.
    /// </summary>
    public enum AmazonQueueDataWriteMode
    {
        SendMessage,
        DeleteMessage,
        DeleteQueue,
        DeleteAllMessage
    }

    public class AmazonQueueHelper : CloudStorageHelper
    {
        /// <summary>
        /// SQS returns at most 10 messages for one receive.
        /// </summary>
        const int MaxBatchSize = 10;

        readonly AmazonSQSClient _client;

        public AmazonQueueHelper(AmazonStorageConnection conn) : base(CloudType.AWS)
        {
            var config = new AmazonSQSConfig();
            if (conn.MaxRetryOnError > 0) config.MaxErrorRetry = conn.MaxRetryOnError;
            if (!string.IsNullOrEmpty(conn.ProxyHost))
            {
                config.ProxyHost = conn.ProxyHost;
                config.ProxyPort = conn.ProxyPort;
            }
            if (!string.IsNullOrEmpty(conn.ServiceUrl))
            {
                config.ServiceURL = conn.ServiceUrl;
                config.AuthenticationRegion = string.IsNullOrEmpty(conn.RegionName) ? "us-east-1" : conn.RegionName;
            }
            else
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(string.IsNullOrEmpty(conn.RegionName) ? "us-east-1" : conn.RegionName);
            _client = new AmazonSQSClient(conn.GetCredentials(), config);
        }

        public List<QueueInfo> ListQueues()
        {
            return _client.ListQueues(new ListQueuesRequest()).QueueUrls.Select(u => new QueueInfo(u)).ToList();
        }

        /// <summary>
        /// The queue's URL: the one the request names, else the URL of the queue of that name (a
        /// missing queue throws QueueDoesNotExistException).
        /// </summary>
        string GetQueueUrl(QueueDataRequest request)
        {
            return request.Url ?? _client.GetQueueUrl(request.TableName).QueueUrl;
        }

        /// <summary>
        /// Receives messages (they stay in the queue, hidden for the visibility timeout, until they
        /// are deleted) in batches of BatchSize (at most 10) until MaxRows or an empty receive.
        /// </summary>
        public IEnumerable<QueueMessageInfo> ReadMessages(QueueDataRequest request)
        {
            return GetQueueMessageInfosGeneric(request, false, 0, MaxBatchSize, GetQueueUrl,
                (req, url, pick, batchSize) =>
                {
                    var receive = new ReceiveMessageRequest((string)url)
                    {
                        MaxNumberOfMessages = Math.Min(batchSize, MaxBatchSize),
                        WaitTimeSeconds = req.WaitTimeout,
                        AttributeNames = new List<string> { "All" }
                    };
                    if (req.VisibilityTimeout > 0)
                        receive.VisibilityTimeout = req.VisibilityTimeout;
                    if (req.FetchAttributes)
                        receive.MessageAttributeNames = req.OutputAllAttributes || req.AttributeNameList.Count == 0 ? new List<string> { "All" } : req.AttributeNameList;
                    return _client.ReceiveMessage(receive).Messages.ToDictionary(m => m.MessageId, m => (object)m);
                },
                (req, m) => ToQueueMessageInfo((Message)m));
        }

        static QueueMessageInfo ToQueueMessageInfo(Message m)
        {
            var info = new QueueMessageInfo(m.Body) { MessageId = m.MessageId, PopReceipt = m.ReceiptHandle };
            string value;
            if (m.Attributes.TryGetValue("ApproximateReceiveCount", out value))
                info.DequeueCount = int.Parse(value);
            if (m.Attributes.TryGetValue("SentTimestamp", out value))
                info.InsertionTimeUtc = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(value));
            if (m.Attributes.TryGetValue("MessageGroupId", out value))
                info.MessageGroupId = value;
            foreach (var attr in m.MessageAttributes)
                info.Attributes[attr.Key] = attr.Value.StringValue;
            return info;
        }

        /// <summary>
        /// Sends the message with the message attributes of the request's attribute names that it
        /// holds (as strings, or the type the attribute's column names).
        /// </summary>
        public void PushMessage(QueueDataRequest request, QueueMessageInfo message)
        {
            var send = new SendMessageRequest(GetQueueUrl(request), message.Body);
            if (message.VisibleAfter > 0)
                send.DelaySeconds = message.VisibleAfter;
            foreach (var attr in message.Attributes.Where(a => a.Value != null))
                send.MessageAttributes[attr.Key] = new MessageAttributeValue { DataType = AttributeDataType(request, attr.Key), StringValue = attr.Value };
            _client.SendMessage(send);
        }

        static string AttributeDataType(QueueDataRequest request, string name)
        {
            return request.AttributeColumnsInfoList.TryGetValue(name, out var info) && Common.Ssis.SsisCommonUtil.IsNumericDataType(info.DataTypeBase) ? "Number" : "String";
        }

        public void DeleteMessage(QueueDataRequest request, QueueMessageInfo message)
        {
            _client.DeleteMessage(GetQueueUrl(request), message.PopReceipt);
        }

        public void ClearQueue(QueueDataRequest request)
        {
            _client.PurgeQueue(GetQueueUrl(request));
        }

        public void DeleteQueue(QueueDataRequest request)
        {
            _client.DeleteQueue(GetQueueUrl(request));
        }
    }
}
