/*
 * Editor for a Smartsheet source component. It inherits every page and preview step from
 * ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    public class SmartsheetSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.Smartsheet for the general settings page.
        /// </summary>
        public SmartsheetSourceUI() : base(ApiProvider.Smartsheet)
        {
        }

        /// <summary>
        /// These values feed GetClassName, the form title, icon and help. The icon matches the
        /// Smartsheet destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "SmartsheetSource";
            displayName = "Smartsheet Source";
            description = "Connect and read Smartsheet data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.Smartsheet.ico";
            helpFile = helpPath + "/Destinations/SmartsheetDestination.htm";
        }
    }
}
