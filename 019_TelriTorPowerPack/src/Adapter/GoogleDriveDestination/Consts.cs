/*
 * Fixes the identity of the Google Drive write component as compile-time constants: the API
 * provider it starts with, the class name, the designer and toolbox text, the embedded icon, the
 * editor type and the help page.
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

namespace TelriTor.PowerPack.Adapter.GoogleDriveDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// CType is an alias for the ApiProvider enum, so this selects its GoogleDrive member
        /// rather than a string.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.GoogleDrive;
        public const string CLASSNAME = "GoogleDriveDestination";
        public const string DISPLAY_NAME_BASE = "Google Drive Destination";
        public const string DESCRIPTION = "Write data to Google Drive.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Drive Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveDestination.ico";
        /// <summary>
        /// An assembly-qualified type name that the compiler does not check, so renaming the editor
        /// class, namespace or assembly, or changing the version or key token, leaves it stale.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleDriveDestination.GoogleDriveDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-drive-connector/help/ssis/getting-started/";
    }
}
