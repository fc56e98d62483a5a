/*
 * Describes a document input port by its name, description and column pattern.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportDocLoad
    {
        string PortName { get; }
        string PortDescription { get; }
        string ColumnPatternToAdd { get; }
    }
}
