namespace TelriTor.PowerPack.Task.CompressionTask
{
    /// <summary>
    /// Action of the Compression Task, written from CompressionTask (in no part). None reads a value
    /// into a result variable, so none is numbered above 1000 (HasActionResultMode).
    /// </summary>
    public enum CompressionAction
    {
        Compress,
        CompressIndividual,
        CompressIndividualWithFolders,
        UnCompress
    }
}
