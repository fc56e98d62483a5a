/*
 * Caps upload speed with an integer in Kbps.
 */
namespace TelriTor.Common.Connectivity
{
    public interface ISupportUploadThrottling
    {
        int MaxUploadSpeedKbps { get; set; }
    }
}
