namespace TelriTor.Common
{
    /// <summary>
    /// What is done with a source file once it has been processed (ArchiveSetting).
    /// </summary>
    public enum ArchiveMethod
    {
        /// <summary>
        /// The file stays where it is.
        /// </summary>
        Copy,
        /// <summary>
        /// The file is moved into ArchiveSetting.FolderPath.
        /// </summary>
        Move,
        Delete,
        /// <summary>
        /// The same as Move.
        /// </summary>
        MoveToFolder = Move,
        /// <summary>
        /// The same as Move.
        /// </summary>
        SeparateFolder = Move
    }
}
