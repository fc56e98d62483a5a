/*
 * Editor for a Microsoft OneDrive (Business) source component. It reuses the ApiSourceUI editor
 * and sets only the provider and display details.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    public class OneDriveSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.OneDrive for the general settings page.
        /// </summary>
        public OneDriveSourceUI() : base(ApiProvider.OneDrive)
        {
        }

        /// <summary>
        /// GetClassName and the editor form read these values. The icon name is the same as the
        /// OneDrive destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "OneDriveSource";
            displayName = "Microsoft OneDrive (Business) Source";
            description = "Connect and read OneDrive / Sharepoint Drive data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.OneDrive.ico";
            helpFile = helpPath + "/Destinations/OneDriveDestination.htm";
        }
    }
}
