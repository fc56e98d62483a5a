/*
 * Declares two small contracts: members describing a raw-document input port, and a method
 * returning JSON for a document string.
 */
namespace TelriTor.PowerPack.Adapter
{
    public interface ISupportDocLoad
    {
        string PortName { get; }
        string PortDescription { get; }
        string ColumnPatternToAdd { get; }

    }
    public interface ISupportJsonConvert
    {
        string GetJson(string doc);
    }
}
