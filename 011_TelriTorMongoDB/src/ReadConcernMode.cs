namespace TelriTor.MongoDB
{
    /// <summary>
    /// Read concern asked of the server. None leaves the server default; the other names match the
    /// driver's ReadConcernLevel, which Connect parses them into.
    /// </summary>
    public enum ReadConcernMode
    {
        None,
        Local,
        Available,
        Majority,
        Linearizable,
        Snapshot
    }
}
