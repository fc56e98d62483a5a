using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.OneDriveDestination
{
    public class OneDriveDestinationUI : ApiDestinationUI
    {
        public OneDriveDestinationUI() : base(ApiProvider.OneDrive)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "OneDriveDestination";   /* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>OneDriveDestination */
            displayName = "Microsoft OneDrive (Business) Destination";	/* Column with (Display Name) */
            description = "Connect and write OneDrive / Sharepoint Drive or Team Site Destination Data. Add Files, Add Folders, Copy Files/Folders, Delete Files/Folder, Upload Base64 File, Share Item,";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.OneDrive.ico";   //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/OneDriveDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
