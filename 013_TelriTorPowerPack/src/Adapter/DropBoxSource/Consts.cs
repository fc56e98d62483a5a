/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Dropbox source
 * component, tied to the DropBox provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the destination constants, so both components name one
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxSource";

        public const string DISPLAY_NAME_BASE = "Dropbox Source";
        public const string DESCRIPTION = "Read data from Dropbox.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxSource.ico";

        /// <summary>
        /// Assembly-qualified editor type name that must match the UI assembly in every part.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string HELP_URL = "https://help.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";
    }
}
