using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    /// <summary>
    /// Constants for the Dropbox destination. The class name is spelled DropBox, while the display
    /// names use Dropbox.
    /// </summary>
    public static class Consts
    {
        #region Properties

                /// <summary>
        /// Current Api provider
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;
        #endregion

        #region Base component attributes

        //Only [A-Za-z] letters and numbers
        public const string CLASSNAME = "DropBoxDestination";
        /// <summary>
        /// The toolbox name adds the ZS prefix to this base name.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "Dropbox Destination";

        /// <summary>
        /// Component description and help variables
        /// </summary>
        public const string DESCRIPTION = "Write data to Dropbox.";
        /// <summary>
        /// This is the name users see in the toolbox.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Destination";

        /// <summary>
        /// Component icon path
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico";

        /// <summary>
        /// Type name for component UI
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// This help page is the same one the Dropbox source uses.
        /// </summary>
        public const string HELP_URL = "https://telritor.com/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
        #endregion
    }
}
