using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleAdsDestination
{
    /// <summary>
    /// Constants for the Google Ads destination. DEFAULT_PROVIDER chooses the API provider that the
    /// component calls.
    /// </summary>
    public static class Consts
    {
        #region Properties

                /// <summary>
        /// Current Api provider
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleAds;
        #endregion

        #region Base component attributes

        //Only [A-Za-z] letters and numbers
        public const string CLASSNAME = "GoogleAdsDestination";
        /// <summary>
        /// The toolbox name adds the ZS prefix to this base name.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Google Ads Destination";

        /// <summary>
        /// Component description and help variables
        /// </summary>
        public const string DESCRIPTION = "Write data to Google Ads.";
        /// <summary>
        /// This is the name users see in the toolbox.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Ads Destination";

        /// <summary>
        /// Component icon path
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsDestination.ico";

        /// <summary>
        /// Type name for component UI
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAdsDestination.GoogleAdsDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// This help page is the same one the Google Ads source uses.
        /// </summary>
        public const string HELP_URL = "https://telritor.com/api/integration-hub/google-ads-connector/help/ssis/getting-started/";
        #endregion
    }
}
