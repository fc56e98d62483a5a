/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Dropbox destination
 * component, tied to the DropBox provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default; the DropBoxSource constants
        /// use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxDestination";

        public const string DISPLAY_NAME_BASE = "Dropbox Destination";
        public const string DESCRIPTION = "Write data to Dropbox.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name that must match the UI assembly in every part.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://help.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
    }
}
