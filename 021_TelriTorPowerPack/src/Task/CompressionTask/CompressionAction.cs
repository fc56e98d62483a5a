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
        UnCompress,
        /// <summary>
        /// The editor's name for UnCompress.
        /// </summary>
        Decompress = UnCompress,
        /// <summary>
        /// The editor's action for a Tar archive, which the task writes per file (one Tar of all
        /// files, Compress, it refuses).
        /// </summary>
        Archive = CompressIndividual
    }
}
