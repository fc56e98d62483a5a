using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    /// <summary>
    /// Constants for the ElasticSearch destination. DEFAULT_PROVIDER chooses the API provider that
    /// the component calls.
    /// </summary>
    public static class Consts
    {
        #region Properties

                /// <summary>
        /// Current Api provider
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;
        #endregion

        #region Base component attributes

        //Only [A-Za-z] letters and numbers
        public const string CLASSNAME = "ElasticSearchDestination";
        /// <summary>
        /// The toolbox name adds the ZS prefix to this base name.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "ElasticSearch Destination";

        /// <summary>
        /// Component description and help variables
        /// </summary>
        public const string DESCRIPTION = "Write data to ElasticSearch.";
        /// <summary>
        /// This is the name users see in the toolbox.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Destination";

        /// <summary>
        /// Component icon path
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico";

        /// <summary>
        /// Type name for component UI
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// This help page is the same one the ElasticSearch source uses.
        /// </summary>
        public const string HELP_URL = "https://telritor.com/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
        #endregion
    }
}
