namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by queue components whose messages carry attributes; QueueComponentBase then
    /// reads the attribute properties.
    /// </summary>
    public interface ISupportQueueAttributes
    {
    }
}
