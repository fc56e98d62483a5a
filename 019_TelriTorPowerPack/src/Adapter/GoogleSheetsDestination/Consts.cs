/*
 * Gathers the constants that identify the Google Sheets write component: the provider it talks to,
 * the class and display names, the description, the icon resource, the editor type and the help
 * page.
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

namespace TelriTor.PowerPack.Adapter.GoogleSheetsDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Picks the GoogleSheets member of the aliased ApiProvider enum, not the GoogleDrive one
        /// used by the two Drive adapters.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.GoogleSheets;
        public const string CLASSNAME = "GoogleSheetsDestination";
        public const string DISPLAY_NAME_BASE = "Google Sheets Destination";
        public const string DESCRIPTION = "Write data to Google Sheets.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Sheets Destination";
        /// <summary>
        /// Because these are const, their values are copied into every assembly that reads them, so
        /// changing one needs those assemblies rebuilt.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleSheetsDestination.GoogleSheetsDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-sheets-connector/help/ssis/getting-started/";
    }
}
