using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    public class AzureDevOpsDestinationUI : ApiDestinationUI
    {
        public AzureDevOpsDestinationUI() : base(ApiProvider.AzureDevOps)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "AzureDevOpsDestination";   /* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>AzureDevOpsDestination */
            displayName = "Azure DevOps Destination";	/* Column with (Display Name) */
            description = "Connect and Work with  Azure DevOps data in seamless manner. Work Item (Feature, Bug, Task, Epic, User Story), Work Item Comments, Attachents, Comments, etc.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.AzureDevOps.ico";
            helpFile = helpPath + "/Destinations/AzureDevOpsDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
