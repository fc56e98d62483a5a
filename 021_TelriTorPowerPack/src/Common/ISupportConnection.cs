namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from the tasks that implement it (in no part): a task that takes its URL from a
    /// connection names the kind of connection it lists and says whether it also takes a bare URL.
    /// </summary>
    public interface ISupportConnection
    {
        string GetConnectionList();

        bool SupportConnectionLessUrl { get; }
    }
}
