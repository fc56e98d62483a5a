/*
 * Declares constants for the Dropbox connector. A static Consts class serves the destination, and
 * members are added to the source's partial Consts class, which is also imported with using
 * static. Both refer to ApiProvider.DropBox and a shared help page.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Cloud;
using static TelriTor.PowerPack.Adapter.DropBoxSource.Consts;

#region Destination Consts
namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    public static class Consts
    {
        /// <summary>
        /// Identical to the source's DEFAULT_PROVIDER, keeping both adapters on the DropBox
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxDestination";
        public const string DISPLAY_NAME_BASE = "Dropbox Destination";
        public const string DESCRIPTION = "Write data to Dropbox.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
    }
}
#endregion


#region Source Consts
namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    public static partial class Consts
    {
        /// <summary>
        /// Source copy of the provider and help link; it must change together with the destination
        /// values.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string HELP_URL = "https://telritor.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
    }
}
#endregion
