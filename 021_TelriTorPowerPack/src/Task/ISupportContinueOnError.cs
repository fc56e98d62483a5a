namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// A task that can go on after a failed item (a file that failed to transfer or delete)
    /// instead of failing as a whole.
    /// </summary>
    public interface ISupportContinueOnError
    {
        bool ContinueOnError { get; set; }
    }
}
