/*
 * Exposes a settable URL string.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportUrl
    {
        string Url { get; set; }
    }
}
