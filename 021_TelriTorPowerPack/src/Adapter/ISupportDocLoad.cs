namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// This interface helps in defining output column as output column where help text can be set
    /// </summary>
    /// <remarks>This is useful in scenario where we might process some data which needs to be further can pass as output column.</remarks>
    public interface ISupportDocLoad
    {
        /// <summary>
        /// This is the name of the column that carries the whole document.
        /// </summary>
        string PortName { get; }
        /// <summary>
        /// This is the help text shown for that column.
        /// </summary>
        string PortDescription { get; }
        /// <summary>
        /// This may be null when the implementing class never sets it.
        /// </summary>
        string ColumnPatternToAdd { get; }
    }
}
