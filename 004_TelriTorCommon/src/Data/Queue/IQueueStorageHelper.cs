/*
 * Declares queue storage operations that all take a QueueDataRequest, which CreateQueueDataRequest
 * builds from a queue name. Callers get a request first, then pass it to the queue management
 * calls (clear, exists, create, delete, list, info) and to the message calls (push, pop, update,
 * peek, read, delete).
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Log;

namespace TelriTor.Common.Data.Queue
{
    public interface IQueueStorageHelper
    {
        /// <summary>
        /// Turns a queue name into the request object that every other member of this interface
        /// takes.
        /// </summary>
        QueueDataRequest CreateQueueDataRequest(string queue);

        void ClearQueue(QueueDataRequest queue);
        bool QueueExists(QueueDataRequest queue);
        void CreateQueue(QueueDataRequest queue, bool safe);
        void DeleteQueue(QueueDataRequest request, bool safe);
        IEnumerable<QueueInfo> ListQueues(QueueDataRequest queue);

        /// <summary>
        /// Batch push, update and delete return a QueueDataResponse, while the single-message forms
        /// return nothing or the message itself.
        /// </summary>
        QueueDataResponse PushMessageBatch(QueueDataRequest request, IEnumerable<QueueMessageInfo> messages);
        void PushMessage(QueueDataRequest request, QueueMessageInfo message);
        QueueMessageInfo PopMessage(QueueDataRequest queue);
        void UpdateMessage(QueueDataRequest queue, QueueMessageInfo message);
        QueueDataResponse UpdateMessageBatch(QueueDataRequest queue, IEnumerable<QueueMessageInfo> messages);
        IEnumerable<QueueMessageInfo> PeekMessages(QueueDataRequest request);
        IEnumerable<QueueMessageInfo> ReadMessages(QueueDataRequest request);
        void DeleteMessage(QueueDataRequest queue, QueueMessageInfo message);
        QueueDataResponse DeleteMessageBatch(QueueDataRequest queue, IEnumerable<QueueMessageInfo> messages);
        QueueInfo GetQueueInfo(QueueDataRequest queue);
    }
}
