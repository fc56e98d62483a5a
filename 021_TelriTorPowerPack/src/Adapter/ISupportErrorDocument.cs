namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by components whose error output also carries the document that failed.
    /// </summary>
    public interface ISupportErrorDocument
    {
    }
}
