/*
 * Contract for a document-load port: its name, description and column pattern, all read-only.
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
