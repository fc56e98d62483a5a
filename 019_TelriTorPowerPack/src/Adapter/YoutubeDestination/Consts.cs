/*
 * Fixes the identity of the YouTube write component as compile-time constants: the API provider,
 * class name, designer and toolbox text, description, embedded icon, editor type and help page.
 */
using static Microsoft.SqlServer.Dts.Pipeline.DataType;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.Windows.Forms;
using Needle.Tasks;
using TelriTor.Core;
using TelriTor.PowerPack.Common;
using System;
using TelriTor.PowerPack.Helpers;
using TelriTor.PowerPack.Helpers.Exceptions;
using Microsoft.SqlServer.Dts.Pipeline.Localization;
using Microsoft.SqlServer.Dts.Runtime;

namespace TelriTor.PowerPack.Adapter.YoutubeDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// The enum member and display names use YouTube, while the class, icon and UI type strings
        /// use Youtube.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.YouTube;
        public const string CLASSNAME = "YoutubeDestination";
        public const string DISPLAY_NAME_BASE = "YouTube Destination";
        public const string DESCRIPTION = "Write data to YouTube.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS YouTube Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.YoutubeDestination.ico";
        /// <summary>
        /// Type and resource names are case-sensitive, so this string must keep the Youtube casing
        /// of the namespace and class.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.YoutubeDestination.YoutubeDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/youtube-connector/help/ssis/getting-started/";
    }
}
