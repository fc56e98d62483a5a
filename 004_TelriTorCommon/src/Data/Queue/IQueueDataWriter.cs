namespace TelriTor.Common.Data.Queue
{
    /// <summary>
    /// A connection that writes to message queues.
    /// </summary>
    public interface IQueueDataWriter
    {
    }
}
