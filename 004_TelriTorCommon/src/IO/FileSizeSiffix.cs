namespace TelriTor.Common
{
    /// <summary>
    /// The unit of a size given as text, e.g. "10MB" (FileHelper.ParseSize).
    /// </summary>
    public enum FileSizeSiffix
    {
        Bytes,
        KB,
        MB,
        GB,
        TB
    }
}
