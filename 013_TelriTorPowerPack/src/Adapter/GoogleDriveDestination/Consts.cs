/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Google Drive
 * destination component, tied to the GoogleDrive API provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleDriveDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleDrive;

        public const string CLASSNAME = "GoogleDriveDestination";

        public const string DISPLAY_NAME_BASE = "Google Drive Destination";
        public const string DESCRIPTION = "Write data to Google Drive.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Drive Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name whose version, culture and key token must match the
        /// UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleDriveDestination.GoogleDriveDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/google-drive-connector/help/ssis/getting-started/";
    }
}
