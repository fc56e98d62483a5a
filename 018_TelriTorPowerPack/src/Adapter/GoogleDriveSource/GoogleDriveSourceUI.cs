/*
 * Editor for a Google Drive / Google Workspace source component. The ApiSourceUI base supplies the
 * pages, preview and form, and this class sets only the provider and display details.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    public class GoogleDriveSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.GoogleDrive, passed on to the general settings page.
        /// </summary>
        public GoogleDriveSourceUI() : base(ApiProvider.GoogleDrive)
        {
        }

        /// <summary>
        /// The form title, icon, description and help come from here, and GetClassName returns
        /// "GoogleDriveSource". The icon matches the Google Drive destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleDriveSource";
            displayName = "Google Drive / Google Workspace Source";
            description = "Connect and read Google Drive/Google Workspace data in seamless manner.";
            icoFile = "TelriTor.PowerPack.dtsawin32Pacakage.GoogleDrive.ico";
            helpFile = helpPath + "/Destinations/GoogleDriveDestination.htm";
        }
    }
}
