using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ZoomDestination
{
    public class ZoomDestinationUI : ApiDestinationUI
    {
        public ZoomDestinationUI() : base(ApiProvider.Zoom)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ZoomDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>ZoomDestination */
            displayName = "Zoom Destination";	/* Column with (Display Name) */
            description = "Connect and Update Zoom meetings Meeting Register Participants JSON REST API in seamless manner.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.Zoom.ico";   //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/ZoomDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
