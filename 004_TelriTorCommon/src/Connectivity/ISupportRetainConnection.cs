/*
 * Flag for keeping the same connection between uses.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportRetainConnection
    {
        bool RetainSameConnection { get; set; }
    }
}
