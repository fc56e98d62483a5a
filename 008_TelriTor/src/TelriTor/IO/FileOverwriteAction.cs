namespace TelriTor.IO
{
    /// <summary>
    /// What a file operation does when the target exists. The names match Rebex's
    /// ActionOnExistingFiles, which ExtensionMethods converts to by name.
    /// </summary>
    public enum FileOverwriteAction
    {
        ThrowException,
        SkipAll,
        OverwriteAll,
        OverWrite = OverwriteAll,
        /// <summary>
        /// The file is deleted before the new one is saved (the Amazon Storage Task's key file).
        /// </summary>
        DeleteFileBeforeSaving
    }
}
