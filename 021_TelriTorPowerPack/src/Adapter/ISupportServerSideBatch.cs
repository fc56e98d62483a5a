namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by destinations whose connection returns one save result per row of a batch;
    /// SqlDataComponentBase then matches each result to its buffer row.
    /// </summary>
    public interface ISupportServerSideBatch
    {
    }
}
