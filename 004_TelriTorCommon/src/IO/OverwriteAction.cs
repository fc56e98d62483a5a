namespace TelriTor.Common
{
    /// <summary>
    /// What to do when a target file or folder already exists.
    /// </summary>
    public enum OverwriteAction
    {
        Overwrite,
        Skip,
        FailIfExists,
        /// <summary>
        /// The same as Overwrite: the copy helpers test this name, the cloud helpers the other.
        /// </summary>
        AlwaysOverwrite = Overwrite,
        /// <summary>
        /// The same as Skip.
        /// </summary>
        SkipIfExists = Skip,
        /// <summary>
        /// The same as FailIfExists: an existing target stops the transfer with an error.
        /// </summary>
        ThrowException = FailIfExists,
        IfSourceNewer = 3,
        Ignore,
        Rename,
        None,
        Ask
    }
}
