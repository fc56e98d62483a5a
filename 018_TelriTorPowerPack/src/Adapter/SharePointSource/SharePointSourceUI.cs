/*
 * Editor for a Microsoft SharePoint (Online) source component. It is built wholly on ApiSourceUI,
 * with only the provider and display details set here.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.SharePointSource
{
    public class SharePointSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.SharePoint for the general settings page.
        /// </summary>
        public SharePointSourceUI() : base(ApiProvider.SharePoint)
        {
        }

        /// <summary>
        /// GetClassName and the form read these values. The icon name matches the SharePoint
        /// destination's.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "SharePointSource";
            displayName = "Microsoft SharePoint (Online) Source";
            description = "Connect and read Microsoft SharePoint Online data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.SharePoint.ico";
            helpFile = helpPath + "/Destinations/SharePointDestination.htm";
        }
    }
}
