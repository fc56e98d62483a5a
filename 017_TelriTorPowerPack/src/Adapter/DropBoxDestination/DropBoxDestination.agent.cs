/*
 * Names the Dropbox destination: the API provider it defaults to, its class and display names,
 * icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Dropbox source's Consts shares this provider and help link, and the toolbox name
        /// prefixes DISPLAY_NAME_BASE.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxDestination";
        public const string DISPLAY_NAME_BASE = "Dropbox Destination";
        public const string DESCRIPTION = "Write data to Dropbox.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/dropbox-connector/help/ssis/getting-started/";

    }
}
