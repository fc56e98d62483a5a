using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    /// <summary>
    /// Constants for the Amazon Selling Partner destination. DEFAULT_PROVIDER chooses the API
    /// provider, and the name strings must stay in step with the UI type.
    /// </summary>
    public static class Consts
    {
        #region Properties

        /// <summary>
        /// Current Api provider
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        #endregion

        #region Base component attributes

        //Only [A-Za-z] letters and numbers
        public const string CLASSNAME = "AmazonSPDestination";
        /// <summary>
        /// The toolbox name below adds the ZS prefix to this base name.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";

        /// <summary>
        /// Component description and help variables
        /// </summary>
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";
        /// <summary>
        /// This is the name users see in the toolbox.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";

        /// <summary>
        /// Component icon path
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";

        /// <summary>
        /// Type name for component UI
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI," +
                                           "TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// This help page is the same one the Selling Partner source uses.
        /// </summary>
        public const string HELP_URL =
            "https://telritor.com/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";

        #endregion
    }
}
