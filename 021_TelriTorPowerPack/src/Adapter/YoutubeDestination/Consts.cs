/*
 * Fixed identity values for the YouTube destination adapter: default API provider, class and
 * display names, description, embedded icon resource, editor UI type and help link. All are const,
 * so each value is compiled into every assembly that reads it.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.YoutubeDestination
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Youtube;
        public const string CLASSNAME = "YoutubeDestination";
        public const string DISPLAY_NAME_BASE = "YouTube Destination"; // e.g. Google Feed Source
        public const string DESCRIPTION = "Write data to YouTube.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS YouTube Destination";  // e.g. ZS YouTube Destination
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.YoutubeDestination.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        /// <summary>
        /// Assembly-qualified .NET type name: the type, then assembly name, version, culture and
        /// public key token, all of which must match for a load by this name to find the UI type.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.YoutubeDestination.YoutubeDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/youtube-connector/help/ssis/getting-started/";
    }
}
