/*
 * Declares constants for the Google Ads connector. A static Consts class serves the destination,
 * and the source's partial Consts class, imported with using static, gains the provider and help
 * link. Both point at ApiProvider.GoogleAds and the same help page.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Cloud;
using static TelriTor.PowerPack.Adapter.GoogleAdsSource.Consts;

#region Destination Consts
namespace TelriTor.PowerPack.Adapter.GoogleAdsDestination
{
    public static class Consts
    {
        /// <summary>
        /// Same value as the source's DEFAULT_PROVIDER, so both adapters use the GoogleAds
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleAds;

        public const string CLASSNAME = "GoogleAdsDestination";
        public const string DISPLAY_NAME_BASE = "Google Ads Destination";
        public const string DESCRIPTION = "Write data to Google Ads.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Ads Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAdsDestination.GoogleAdsDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-ads-connector/help/ssis/getting-started/";
    }
}
#endregion


#region Source Consts
namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    public static partial class Consts
    {
        /// <summary>
        /// Repeats the destination's provider and help link for the source; keep the two sides
        /// equal.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleAds;

        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-ads-connector/help/ssis/getting-started/";


    }
}
#endregion
