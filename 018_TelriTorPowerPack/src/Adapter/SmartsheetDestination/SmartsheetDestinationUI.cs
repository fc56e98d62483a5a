using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.SmartsheetDestination
{
    public class SmartsheetDestinationUI : ApiDestinationUI
    {
        public SmartsheetDestinationUI() : base(ApiProvider.Smartsheet)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "SmartsheetDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>SmartsheetDestination */
            displayName = "Smartsheet Destination";	/* Column with (Display Name) */
            description = "Connect and Work with  Smartsheet data in seamless manner. Workspace, Folder, Sheet, Report, Webhook, Users, Groups, etc.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.Smartsheet.ico";
            helpFile = helpPath + "/Destinations/SmartsheetDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
