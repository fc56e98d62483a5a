using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Cloud;
using TelriTor.Azure.Storage.Queue;
using TelriTor.Common.Connectivity;

namespace TelriTor.Azure.Storage
{
    /// <summary>
    /// Represents an Azure QueueStorage provider
    /// </summary>
    public class AzureQueueHelper : AzureStorageHelperBase, IQueueStorageHelper
    {

        /// <summary>
        /// Azure queue connection
        /// </summary>
        private AzureStorageConnection _connection;

        /// <summary>
        /// Azure queue client
        /// </summary>
        private CloudQueueClient _client;

        /// <summary>
        /// Default queue request options
        /// </summary>
        private QueueRequestOptions DefaultRequestOptions
        {
            get;
            set;
        }

        /// <summary>
        /// Default batch size
        /// </summary>
        private int DefaultBatchSize=32;
        /// <summary>
        /// Insustanciates the AzureQueueHelpper object.
        /// </summary>
        /// <param name="conn">Connection</param>
        public AzureQueueHelper(ICloudStorageConnection conn)
            : base(CloudType.AzureStorage)
        {
            // The cast fails for any connection that is not an AzureStorageConnection.
            _connection = (AzureStorageConnection)conn;
            InitConnection();
            DefaultRequestOptions = new QueueRequestOptions();
        }
        /// <summary>
        /// Initializes the connection
        /// </summary>
        private void InitConnection()
        {
            // The client has to exist before the base class is initialized with the same
            // connection.
            _client = GetClient(_connection);
            base.InitConnectionBase(_connection);
        }

        /// <summary>
        /// Gets Azure queue client
        /// </summary>
        /// <param name="conn">Connection </param>
        /// <returns></returns>
        private CloudQueueClient GetClient(AzureStorageConnection conn)
        {
            // Connects lazily, so an unconnected connection is still accepted.
            if (conn.StorageAccount == null)
                conn.Connect();
            return conn.StorageAccount.CreateCloudQueueClient();
        }


        /// <summary>
        /// Clear a queue
        /// </summary>
        /// <param name="queue"></param>
        public void ClearQueue(QueueDataRequest queue)
        {
            try
            {
                GetQueue(queue).Clear(DefaultRequestOptions);
            }
            catch (StorageException ex)
            {
                // Rethrown as a plain Exception that carries both the general and the storage
                // message.
                ThrowStorageException(ex);
            }
        }


        /// <summary>
        /// Checks if a queue exists
        /// </summary>
        /// <param name="queue">Queue info</param>
        /// <returns></returns>
        public bool QueueExists(QueueDataRequest queue)
        {
            try
            {
                return GetQueue(queue).Exists();
            }
            catch (StorageException ex)
            {
                // 404 and 400 both count as "no such queue" here; any other storage error goes to
                // the caller.
                if (ex.RequestInformation.HttpStatusCode == 404 || ex.RequestInformation.HttpStatusCode == 400)
                    return false;
                throw;
            }
        }

        /// <summary>
        /// Creates a queue
        /// </summary>
        /// <param name="queue">Queue info</param>
        /// <param name="safe">Safe flag</param>
        public void CreateQueue(QueueDataRequest queue, bool safe)
        {
            QueueSpecs specs = queue.Queue;
            // Either the safe argument or the specs' ContinueOnError flag makes CreateQueueInternal
            // use its safe path.
            base.ExecuteAzureAction(
                  (continueOnErr) =>
                  {
                      CreateQueueInternal(specs, safe || continueOnErr);
                      return;
                  },
                  specs.ContinueOnError);
        }

        /// <summary>
        /// Actually creates a queue
        /// </summary>
        /// <param name="queue">Queue info</param>
        /// <param name="safe">Safe flag</param>
        private void CreateQueueInternal(QueueSpecs queue, bool safe)
        {
            // CreateIfNotExists leaves an existing queue alone, while Create fails when the queue
            // is already there.
            if (safe)
                this._client.GetQueueReference(queue.Name).CreateIfNotExists();
            else
                this._client.GetQueueReference(queue.Name).Create();
        }

        /// <summary>
        /// Deletes a queue
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <param name="safe">Safe flag</param>
        public void DeleteQueue(QueueDataRequest request, bool safe)
        {
            QueueSpecs queue = request.Queue;
            // DeleteIfExists does nothing for a missing queue, while Delete throws.
            if (safe)
                _client.GetQueueReference(queue.Name).DeleteIfExists();
            else
                _client.GetQueueReference(queue.Name).Delete();
        }

        /// <summary>
        /// Lists queues
        /// </summary>
        /// <param name="queue">Queue info</param>
        public IEnumerable<QueueInfo> ListQueues(QueueDataRequest queue)
        {
            // The request is not used; every queue on the account is listed without attributes.
            return _client.ListQueues().ToQueueInfoList();
        }


        /// <summary>
        /// Pushes a message batch
        /// </summary>
        /// <param name="request">The queue info</param>
        /// <param name="messages">The messages</param>
        public QueueDataResponse PushMessageBatch(QueueDataRequest request, IEnumerable<QueueMessageInfo> messages)
        {
            // One service call per message, stopping at the first failure, so messages before it
            // stay queued.
            foreach (var message in messages)
                PushMessage(request, message);
            return new QueueDataResponse();
        }

        /// <summary>
        /// Pushes a message
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <param name="message">Message</param>
        public void PushMessage(QueueDataRequest request, QueueMessageInfo message)
        {
            CloudQueue queue = GetQueue(request);
            TimeSpan? timeout = null;
            if (request.VisibilityTimeout > 0)
                timeout = TimeSpan.FromSeconds(request.VisibilityTimeout);

            // A per-message delay wins over the request's timeout; for example request 30 and
            // message 10 give a 10 second delay.
            if (message.VisibleAfter > 0)
                timeout = TimeSpan.FromSeconds(message.VisibleAfter);

            TimeSpan? ttl = null;
            // Zero or less leaves the TTL to the service default.
            if (message.TimeToLive > 0)
                ttl = TimeSpan.FromSeconds(message.TimeToLive);

            queue.AddMessage(message.ToQueueMessage(), ttl, timeout);
        }

        /// <summary>
        /// Pops a message
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <returns>Message</returns>
        public QueueMessageInfo PopMessage(QueueDataRequest request)
        {
            return GetQueue(request).GetMessage()?.ToQueueMessageInfo();
        }

        /// <summary>
        /// Updates a message
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <param name="message">Message</param>
        public void UpdateMessage(QueueDataRequest request, QueueMessageInfo message)
        {
            CloudQueue queue = GetQueue(request);
            // Both visibility and content are written, so the body in the message replaces the
            // stored one.
            MessageUpdateFields fields = (MessageUpdateFields.Visibility | MessageUpdateFields.Content);
            TimeSpan in_visibility = new TimeSpan();

            int visibility_timeout = 0;
            if (request.VisibilityTimeout > 0)
                visibility_timeout = request.VisibilityTimeout;

            // The message value overrides the request value, just as it does in PushMessage.
            if (message.VisibleAfter > 0)
                visibility_timeout = message.VisibleAfter;

            // Updating with zero would make the message visible again at once, so a positive value
            // is required.
            if (visibility_timeout <= 0)
                throw new Exception("Visibility timeout must be greater than zero for Update");
            
            in_visibility  = TimeSpan.FromSeconds(visibility_timeout);
            // Needs the id and pop receipt of the last read; an older receipt is rejected by the
            // service.
            queue.UpdateMessage(message.ToQueueMessage(), in_visibility, fields, this.DefaultRequestOptions);
        }

        /// <summary>
        /// Updates message batch. Cant implement this without loop (so not supported and its not used by import outside.. its reserverd)
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <param name="messages">Messages</param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public QueueDataResponse UpdateMessageBatch(QueueDataRequest request, IEnumerable<QueueMessageInfo> messages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deletes a message
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <param name="message">Message</param>
        public void DeleteMessage(QueueDataRequest request, QueueMessageInfo message)
        {
            // The pop receipt must come from the read that made the message invisible.
            GetQueue(request).DeleteMessage(message.MessageId, message.PopReceipt, this.DefaultRequestOptions);
        }

        /// <summary>
        /// Deletes a message batch. Cant implement this without loop (so not supported)
        /// </summary>
        /// <param name="queue"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public QueueDataResponse DeleteMessageBatch(QueueDataRequest queue, IEnumerable<QueueMessageInfo> messages)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Gets queue message infos
        /// </summary>
        /// <param name="request">Queue info</param>
        /// <param name="pick">Show only flag</param>
        /// <param name="maxMsgs">Max messages</param>
        /// <returns></returns>
        private IEnumerable<QueueMessageInfo> GetQueueMessageInfos(QueueDataRequest request, bool pick, int maxMsgs=0)
        {
            // Messages are fetched in batches of DefaultBatchSize (32); maxMsgs of 0 is passed
            // through to the generic loop.
            return GetQueueMessageInfosGeneric(request, pick, maxMsgs, this.DefaultBatchSize,
                                              GetQueue,
                                              (request_, client, pick_, batchsize) =>
                                              {
                                                  TimeSpan? timeout = null;
                                                  // Used only when reading; peeking does not change
                                                  // visibility, so it ignores the timeout.
                                                  if (request_.VisibilityTimeout > 0)
                                                      timeout = TimeSpan.FromSeconds(request_.VisibilityTimeout);
                                                  var queue = client as CloudQueue;
                                                  // The service returns at most 32 messages per
                                                  // call, so a larger batch size is capped.
                                                  batchsize = Math.Min(batchsize, this.DefaultBatchSize);

                                                  IEnumerable<CloudQueueMessage> messages = null;
                                                  if (pick_)
                                                      messages = queue.PeekMessages(batchsize,this.DefaultRequestOptions);
                                                  else
                                                      messages = queue.GetMessages(batchsize, timeout, this.DefaultRequestOptions);

                                                  // Keyed by message id; a repeated id in one batch
                                                  // would make Add throw.
                                                  Dictionary<string, object> items = new Dictionary<string, object>();
                                                  foreach (var item in messages)
                                                      items.Add(item.Id, item);
                                                  return items;
                                              },
                                              (request_, m) =>
                                              {
                                                  return (m as CloudQueueMessage).ToQueueMessageInfo();
                                              });
        }

        /// <summary>
        /// Peeks messages from a queue
        /// </summary>
        /// <param name="queue">The queue info</param>
        /// <returns></returns>
        public IEnumerable<QueueMessageInfo> PeekMessages(QueueDataRequest queue)
        {
            // The iterator wrapper delays any service call until the caller starts enumerating.
            foreach (var message in GetQueueMessageInfos(queue, pick: true))
                yield return message;
        }

        /// <summary>
        /// Reads from a queue
        /// </summary>
        /// <param name="queue">Queue info</param>
        /// <returns></returns>
        public IEnumerable<QueueMessageInfo> ReadMessages(QueueDataRequest queue)
        {
            // Reading hides each returned message for the visibility timeout, or for the service
            // default when none is set.
            foreach (var message in GetQueueMessageInfos(queue, pick: false))
                yield return message;
        }

        /// <summary>
        /// Gets queue info
        /// </summary>
        /// <param name="queue">Queue info</param>
        /// <returns></returns>
        public QueueInfo GetQueueInfo(QueueDataRequest queue)
        {
            return GetQueue(queue).ToQueueInfo(queue.FetchAttributes, this.DefaultRequestOptions);
        }

        /// <summary>
        /// Gets queue reference
        /// </summary>
        /// <param name="request">The queue info</param>
        /// <returns></returns>
        private CloudQueue GetQueue(QueueDataRequest request)
        {
            return GetQueue(request.Queue);
        }

        /// <summary>
        /// Gets queue reference
        /// </summary>
        /// <param name="queue">The queue info</param>
        /// <returns></returns>
        private CloudQueue GetQueue(QueueSpecs queue)
        {
            // A queue object already attached to the specs is reused; otherwise a reference is
            // built by name, with no service call.
            var queueRef = queue.InnerQueue as CloudQueue;
            if (queueRef == null)
                queueRef = _client.GetQueueReference(queue.Name);
            return queueRef;
        }

        public QueueDataRequest CreateQueueDataRequest(string queue)
        {
            return new AzureQueueDataRequest(queue);
        }
    }
}
