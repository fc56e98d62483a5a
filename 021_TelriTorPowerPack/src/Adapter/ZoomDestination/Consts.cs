/*
 * Names, resources and default provider for the Zoom destination adapter as compile-time
 * constants: class and display names, description, embedded icon, editor UI type and help link.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZoomDestination
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Zoom;
        public const string CLASSNAME = "ZoomDestination";
        public const string DISPLAY_NAME_BASE = "Zoom Destination"; // e.g. Google Feed Source
        public const string DESCRIPTION = "Write data to Zoom.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Zoom Destination";  // e.g. ZS Zoom Destination
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ZoomDestination.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        /// <summary>
        /// Names a type in the assembly given after the first comma; version, culture and public
        /// key token must match that assembly for a by-name load to succeed.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ZoomDestination.ZoomDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/zoom-connector/help/ssis/getting-started/";
    }
}
