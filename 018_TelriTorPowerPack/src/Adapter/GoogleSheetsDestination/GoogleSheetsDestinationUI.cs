using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.GoogleSheetsDestination
{
    public class GoogleSheetsDestinationUI : ApiDestinationUI
    {
        public GoogleSheetsDestinationUI() : base(ApiProvider.GoogleSheets)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleSheetsDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>GoogleSheetsDestination */
            displayName = "Google Sheets Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Google Sheets in seamless manner.  You can read and write Google Sheet data using simple SQL Select/Insert"; /* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.GoogleSheetsDestination.ico";   //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/GoogleSheetsDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
