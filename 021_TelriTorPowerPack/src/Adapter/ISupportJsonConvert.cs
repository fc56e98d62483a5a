namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// This interface provides hooks for getting JSON out of SSIS upstream column.
    /// </summary>
    public interface ISupportJsonConvert
    {
        /// <summary>
        /// Returns the JSON for a document taken from an upstream column.
        /// </summary>
        string GetJson(string doc);
    }
}
