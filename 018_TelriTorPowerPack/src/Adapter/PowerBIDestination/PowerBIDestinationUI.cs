using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.PowerBIDestination
{
    public class PowerBIDestinationUI : ApiDestinationUI
    {
        public PowerBIDestinationUI() : base(ApiProvider.PowerBI)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "PowerBIDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>PowerBIDestination */
            displayName = "PowerBI Destination";	/* Column with (Display Name) */
            description = "Connect and Work with PowerBI JSON data in seamless manner. Create PowerBI Workspace, Pubish PowerBI Report, Create PowerBI Dataset, Embed token";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.PowerBI.ico";
            helpFile = helpPath + "/Destinations/PowerBIDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
