namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by destinations that can retry a failed batch one row at a time.
    /// </summary>
    public interface ISupportRowByRowOnBatchFail
    {
    }
}
