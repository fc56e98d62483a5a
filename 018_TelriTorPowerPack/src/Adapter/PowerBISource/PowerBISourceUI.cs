/*
 * Editor for a PowerBI source component. Pages, preview and form setup come from ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    public class PowerBISourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.PowerBI for the general settings page.
        /// </summary>
        public PowerBISourceUI() : base(ApiProvider.PowerBI)
        {
        }

        /// <summary>
        /// GetClassName returns "PowerBISource" from here. The icon is shared with the PowerBI
        /// destination.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "PowerBISource";
            displayName = "PowerBI Source";
            description = "Connect and read PowerBI data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.PowerBI.ico";
            helpFile = helpPath + "/Destinations/PowerBIDestination.htm";
        }
    }
}
