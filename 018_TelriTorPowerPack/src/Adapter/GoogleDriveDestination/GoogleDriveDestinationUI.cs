using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.GoogleDriveDestination
{
    public class GoogleDriveDestinationUI : ApiDestinationUI
    {
        public GoogleDriveDestinationUI() : base(ApiProvider.GoogleDrive)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleDriveDestination";   /* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>GoogleDriveDestination */
            displayName = "Google Drive / Google Workspace Destination";	/* Column with (Display Name) */
            description = "Connect and perform various operations in Google Drive/Google Workspace.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.dtsawin32Pacakage.GoogleDrive.ico";   //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/GoogleDriveDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
