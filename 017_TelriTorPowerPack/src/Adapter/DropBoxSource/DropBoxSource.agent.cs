/*
 * Names the Dropbox source: the API provider it defaults to, its class and display names, icon
 * resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    public static class Consts
    {
        /// <summary>
        /// The provider and help link match the destination's, and no version or support flags are
        /// declared.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxSource";
        public const string DISPLAY_NAME_BASE = "Dropbox Source";
        public const string DESCRIPTION = "Read data from Dropbox.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";

    }
}
