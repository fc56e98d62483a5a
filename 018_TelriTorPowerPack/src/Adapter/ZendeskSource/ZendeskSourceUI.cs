/*
 * Editor for a Zendesk source component. Pages, preview and form come unchanged from ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    public class ZendeskSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.Zendesk, which GetPages passes to the general settings
        /// page.
        /// </summary>
        public ZendeskSourceUI() : base(ApiProvider.Zendesk)
        {
        }

        /// <summary>
        /// GetClassName returns "ZendeskSource" from here. The icon matches the Zendesk
        /// destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ZendeskSource";
            displayName = "Zendesk Source";
            description = "Connect and read Zendesk data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.Zendesk.ico";
            helpFile = helpPath + "/Destinations/ZendeskDestination.htm";
        }
    }
}
