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
        OverWrite = OverwriteAll
    }
}
