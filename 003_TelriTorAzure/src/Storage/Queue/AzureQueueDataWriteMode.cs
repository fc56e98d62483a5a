// Operation of the Azure Queue Destination, written from its callers (the destination's
// Operation property and its mapping to the connection's write modes).
namespace TelriTor.Azure.Storage.Queue
{
    public enum AzureQueueDataWriteMode
    {
        Insert,
        Update,
        Delete,
        InsertAndUpdate
    }

    /// <summary>
    /// The queue components' batch-size description (written from its callers).
    /// </summary>
    public static class SsisQueueManager
    {
        public const string AzureBasedQueueTypes = "Number of messages processed in a single request (Azure Storage Queue).";
    }
}
