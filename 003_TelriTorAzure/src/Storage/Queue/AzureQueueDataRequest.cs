// Queue request of the Azure queue helper and connection, written from their callers
// (AzureQueueHelper.CreateQueueDataRequest, AzureStorageConnection.SaveRecords, the queue source
// and destination).
using TelriTor.Common.Data.Queue;

namespace TelriTor.Azure.Storage.Queue
{
    public class AzureQueueDataRequest : QueueDataRequest
    {
        public AzureQueueDataRequest()
        {
        }

        public AzureQueueDataRequest(string queue) : base(queue)
        {
        }
    }
}
