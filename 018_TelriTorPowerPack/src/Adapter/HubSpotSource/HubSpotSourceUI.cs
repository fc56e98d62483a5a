/*
 * Editor for a HubSpot source component. It relies on ApiSourceUI for its pages, preview and form.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    public class HubSpotSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.HubSpot for the general settings page.
        /// </summary>
        public HubSpotSourceUI() : base(ApiProvider.HubSpot)
        {
        }

        /// <summary>
        /// These values feed GetClassName and the form. The icon matches the HubSpot destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "HubSpotSource";
            displayName = "HubSpot Source";
            description = "Connect and read HubSpot data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.HubSpot.ico";
            helpFile = helpPath + "/Destinations/HubSpotDestination.htm";
        }
    }
}
