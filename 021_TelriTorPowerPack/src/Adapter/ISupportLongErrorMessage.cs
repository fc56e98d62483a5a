namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Implemented by components whose error output takes the whole error message (an unbounded text column).
    /// </summary>
    public interface ISupportLongErrorMessage
    {
    }
}
