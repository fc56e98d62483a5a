using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public class AmazonSPDestinationUI : ApiDestinationUI
    {
        public AmazonSPDestinationUI() : base(ApiProvider.AmazonSPDestination)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "AmazonSPDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>AmazonSPDestination */
            displayName = "Amazon S3 Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Amazon S3 in seamless manner.  You can read and write S3 files in CSV and JSON (support for XML and EXCEL coming soon). SSIS Amazon S3 Destination can perform upsert too";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.AmazonSPDestination.ico";
            helpFile = helpPath + "/Destinations/AmazonSPDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
