namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Marks a connection manager whose connection reads and writes files as streams
    /// (IStreamConnection), so a task writes its output through the connection instead of to the
    /// connection string's path.
    /// </summary>
    public interface ISupportStream
    {
    }
}
