/*
 * Editor for a Google Sheets source component. It inherits the full ApiSourceUI editor and sets
 * only the provider and display details.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.GoogleSheetsSource
{
    public class GoogleSheetsSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.GoogleSheets, which GetPages sets on the general
        /// settings page.
        /// </summary>
        public GoogleSheetsSourceUI() : base(ApiProvider.GoogleSheets)
        {
        }

        /// <summary>
        /// GetClassName and the form read these values. The icon is the one named by the Google
        /// Sheets destination.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleSheetsSource";
            displayName = "Google Sheets Source";
            description = "Connect and read Google Sheets data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.GoogleSheetsDestination.ico";
            helpFile = helpPath + "/Destinations/GoogleSheetsDestination.htm";
        }
    }
}
