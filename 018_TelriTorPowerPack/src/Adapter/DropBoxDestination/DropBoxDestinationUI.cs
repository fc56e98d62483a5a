using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    public class DropBoxDestinationUI : ApiDestinationUI
    {
        public DropBoxDestinationUI() : base(ApiProvider.DropBox)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "DropBoxDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>DropBoxDestination */
            displayName = "DropBox Destination";	/* Column with (Display Name) */
            description = "Connect and Work with DropBox data in seamless manner. Create account upstream and topstream leads accounts, Update or list Accounts, Invoices & many other type of records.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.DropBox.ico";
            helpFile = helpPath + "/Destinations/DropBoxDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
