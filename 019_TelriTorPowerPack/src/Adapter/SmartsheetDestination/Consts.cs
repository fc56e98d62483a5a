/*
 * Collects the constants that identify the Smartsheet write component: its API provider, class and
 * display names, description, embedded icon, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.SmartsheetDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Chooses the Smartsheet member of the ApiProvider enum through the CType alias.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Smartsheet;
        public const string CLASSNAME = "SmartsheetDestination";
        public const string DISPLAY_NAME_BASE = "Smartsheet Destination";
        public const string DESCRIPTION = "Write data to Smartsheet.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Smartsheet Destination";
        /// <summary>
        /// Dotted resource name built from the namespace path, CLASSNAME and .ico; the casing must
        /// match the embedded file.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SmartsheetDestination.SmartsheetDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/smartsheet-connector/help/ssis/getting-started/";
    }
}
