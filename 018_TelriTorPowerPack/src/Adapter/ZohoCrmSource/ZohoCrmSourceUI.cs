/*
 * Editor for a Zoho CRM source component. It reuses the ApiSourceUI editor for pages, preview and
 * form.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ZohoCrmSource
{
    public class ZohoCrmSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.ZohoCrm for the general settings page.
        /// </summary>
        public ZohoCrmSourceUI() : base(ApiProvider.ZohoCrm)
        {
        }

        /// <summary>
        /// These values feed GetClassName and the form. The icon is shared with the Zoho CRM
        /// destination.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ZohoCrmSource";
            displayName = "Zoho CRM Source";
            description = "Connect and read Zoho CRM data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.ZohoCrm.ico";
            helpFile = helpPath + "/Destinations/ZohoCrmDestination.htm";
        }
    }
}
