namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by components that may have more than one input.
    /// </summary>
    public interface ISupportMultiInputs
    {
    }
}
