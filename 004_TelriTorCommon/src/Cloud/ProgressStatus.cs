namespace TelriTor.Common.Cloud
{
    /// <summary>
    /// The ProgressStatus enum has values Success, Pending, Failed, and None
    /// </summary>
    public enum ProgressStatus
    {
        /// <summary>
        /// None is 0, so an uninitialised status field reads as None.
        /// </summary>
        None,
        Pending,
        Success,
        Failed,
        /// <summary>
        /// Aborted is a separate outcome from Failed.
        /// </summary>
        Aborted
    }
}
