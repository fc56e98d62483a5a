using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Queue;
using TelriTor.Common.Data.Queue;

namespace TelriTor.Azure.Storage
{
    /// <summary>
    /// Conversions between Azure queue objects and generic queue objects
    /// </summary>
    internal static class AzureQueueExtensions
    {
        /// <summary>
        /// Converts a queue message info to an Azure queue message
        /// </summary>
        /// <param name="msg">Message info</param>
        /// <returns></returns>
        public static CloudQueueMessage ToQueueMessage(this QueueMessageInfo msg)
        {
            // The id and pop receipt come along so that a message read earlier can be updated or
            // deleted through this object.
            CloudQueueMessage cloudMsg = new CloudQueueMessage(msg.MessageId, msg.PopReceipt);
            cloudMsg.SetMessageContent(msg.Body);
            return cloudMsg;
        }

        /// <summary>
        /// Converts an Azure queue message to a queue message info
        /// </summary>
        /// <param name="msg">Azure message</param>
        /// <returns></returns>
        public static QueueMessageInfo ToQueueMessageInfo(this CloudQueueMessage msg)
        {
            // Body is read as a string, so binary message content goes through its string form.
            return new QueueMessageInfo()
            {
                Body = msg.AsString,
                MessageId = msg.Id,
                DequeueCount = msg.DequeueCount,
                ExpirationTimeUtc = msg.ExpirationTime,
                InsertionTimeUtc = msg.InsertionTime,
                NextVisibleTimeUtc = msg.NextVisibleTime,
                PopReceipt = msg.PopReceipt
            };
        }

        /// <summary>
        /// Converts an Azure queue to a queue info
        /// </summary>
        /// <param name="q">Azure queue</param>
        /// <param name="fetchAttrs">Fetch attributes flag</param>
        /// <param name="options">Request options</param>
        /// <returns></returns>
        public static QueueInfo ToQueueInfo(this CloudQueue q, bool fetchAttrs = false, QueueRequestOptions options = null)
        {
            QueueInfo info = new QueueInfo(q.Name);
            if (fetchAttrs)
            {
                // Only this call goes to the service; without it the count and metadata stay
                // unset, which keeps listing cheap.
                q.FetchAttributes(options, null);
                info.ApproximateMessageCount = q.ApproximateMessageCount;
                info.Metadata = q.Metadata;
            }
            return info;
        }

        /// <summary>
        /// Converts Azure queue messages to queue message infos
        /// </summary>
        /// <param name="messages">Azure messages</param>
        /// <returns></returns>
        public static IEnumerable<QueueMessageInfo> ToQueueMessageInfoList(this IEnumerable<CloudQueueMessage> messages)
        {
            // Lazy: each message is converted only as the result is enumerated.
            return messages.Select(qm => ToQueueMessageInfo(qm));
        }

        /// <summary>
        /// Converts Azure queues to queue infos
        /// </summary>
        /// <param name="queues">Azure queues</param>
        /// <returns></returns>
        public static IEnumerable<QueueInfo> ToQueueInfoList(this IEnumerable<CloudQueue> queues)
        {
            // Attributes are never fetched here, so listed queues carry only their names.
            return queues.Select(q => ToQueueInfo(q, false, null));
        }
    }
}
