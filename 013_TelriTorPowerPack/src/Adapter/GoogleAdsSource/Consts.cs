/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Google Ads source
 * component, tied to the GoogleAds provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the destination constants, so both components name one
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleAds;

        public const string CLASSNAME = "GoogleAdsSource";

        public const string DISPLAY_NAME_BASE = "Google Ads Source";
        public const string DESCRIPTION = "Read data from Google Ads.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Ads Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsSource.ico";

        /// <summary>
        /// Assembly-qualified editor type name that must match the UI assembly in every part.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    
      
        public const string HELP_URL = "https://help.example/api/integration-hub/google-ads-connector/help/ssis/getting-started/";
    }
}
