/*
 * Editor for an Outlook Mail source component. Everything but the provider and display details
 * comes from ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    public class OutlookMailSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.OutlookMail, which GetPages sets on the general
        /// settings page.
        /// </summary>
        public OutlookMailSourceUI() : base(ApiProvider.OutlookMail)
        {
        }

        /// <summary>
        /// The form title, icon, description and help come from here. The icon matches the Outlook
        /// Mail destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "OutlookMailSource";
            displayName = "Outlook Mail Source";
            description = "Connect and read Microsoft Exchange Email data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.OutlookMail.ico";
            helpFile = helpPath + "/Destinations/OutlookMailDestination.htm";
        }
    }
}
