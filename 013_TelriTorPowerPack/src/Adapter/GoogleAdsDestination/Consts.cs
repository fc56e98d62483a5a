/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Google Ads
 * destination component, tied to the GoogleAds provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleAdsDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default; the GoogleAdsSource constants
        /// use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleAds;

        public const string CLASSNAME = "GoogleAdsDestination";

        public const string DISPLAY_NAME_BASE = "Google Ads Destination";
        public const string DESCRIPTION = "Write data to Google Ads.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Ads Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name that must match the UI assembly in every part.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAdsDestination.GoogleAdsDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/google-ads-connector/help/ssis/getting-started/";
    }
}
