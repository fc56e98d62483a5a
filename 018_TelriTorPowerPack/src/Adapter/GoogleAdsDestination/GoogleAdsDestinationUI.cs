using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.GoogleAdsDestination
{
    public class GoogleAdsDestinationUI : ApiDestinationUI
    {
        public GoogleAdsDestinationUI() : base(ApiProvider.GoogleAds)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleAdsDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>GoogleAdsDestination */
            displayName = "Google Ads Destination";	/* Column with (Display Name) */
            description = "Connect and Update Google Ads / AdWords accounts & Rports in seamless manner.  Ad Group, Campaigns, Keywords reports can be downloaded789";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.GoogleAds.ico";
            helpFile = helpPath + "/Destinations/GoogleAdsDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
