/*
 * Editor for a ServiceNow source component. It inherits its pages, preview and form from
 * ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    public class ServiceNowSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.ServiceNow, which GetPages passes to the general
        /// settings page.
        /// </summary>
        public ServiceNowSourceUI() : base(ApiProvider.ServiceNow)
        {
        }

        /// <summary>
        /// These values feed GetClassName and the form. The icon is the one the ServiceNow
        /// destination also uses.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ServiceNowSource";
            displayName = "ServiceNow Source";
            description = "Connect and read ServiceNow data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.ServiceNow.ico";
            helpFile = helpPath + "/Destinations/ServiceNowDestination.htm";
        }
    }
}
