namespace TelriTor.Common
{
    /// <summary>
    /// Marks a file writer that can append to an existing target file; the CSV destinations'
    /// base then offers the Append setting. Written from its callers (in no part).
    /// </summary>
    public interface ISupportAppend
    {
    }
}
