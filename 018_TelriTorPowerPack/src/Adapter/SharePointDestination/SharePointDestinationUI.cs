using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.SharePointDestination
{
    public class SharePointDestinationUI : ApiDestinationUI
    {
        public SharePointDestinationUI() : base(ApiProvider.SharePoint)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "SharePointDestination";   /* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>SharePointDestination */
            displayName = "Microsoft SharePoint (Online) Destination";	/* Column with (Display Name) */
            description = "Connect and perform various operations in Microsoft SharePoint Online (supports both SaaS and Online version).";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.SharePoint.ico";   //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/SharePointDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
