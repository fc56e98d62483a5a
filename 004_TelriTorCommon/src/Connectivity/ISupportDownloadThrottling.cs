/*
 * Caps download speed with an integer in Kbps.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportDownloadThrottling
    {
        int MaxDownloadSpeedKbps { get; set; }
    }
}
