/*
 * Editor for an Azure DevOps source component. It reuses the whole ApiSourceUI editor and only
 * fixes the provider and the display details.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public class AzureDevOpsSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.AzureDevOps, which GetPages hands to the general
        /// settings page.
        /// </summary>
        public AzureDevOpsSourceUI() : base(ApiProvider.AzureDevOps)
        {
        }

        /// <summary>
        /// GetClassName and the form read these values. The icon name matches the Azure DevOps
        /// destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "AzureDevOpsSource";
            displayName = "Azure DevOps Source";
            description = "Connect and read Azure DevOps data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.AzureDevOps.ico";
            helpFile = helpPath + "/Destinations/AzureDevOpsDestination.htm";
        }
    }
}
