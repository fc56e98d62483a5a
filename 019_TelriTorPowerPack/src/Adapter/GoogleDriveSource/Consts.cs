/*
 * Supplies the fixed identity of the Google Drive read component as constants: provider, class and
 * display names, description, icon resource, editor type and help page. Each adapter has its own
 * namespace, so the same member names can repeat without clashing.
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

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Same GoogleDrive provider as the destination; only the names, description and type
        /// strings change with the direction.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.GoogleDrive;
        public const string CLASSNAME = "GoogleDriveSource";
        public const string DISPLAY_NAME_BASE = "Google Drive Source";
        public const string DESCRIPTION = "Read data from Google Drive.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Drive Source";
        /// <summary>
        /// Dotted resource name whose last segment matches CLASSNAME; resource lookups by name are
        /// case-sensitive.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-drive-connector/help/ssis/getting-started/";
    }
}
