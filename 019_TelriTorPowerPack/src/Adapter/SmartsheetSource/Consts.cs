/*
 * Declares the Smartsheet read component's identity as constants: provider, class and display
 * names, description, icon resource, editor type and help page. It pairs with the destination
 * class.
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

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Shares the Smartsheet provider with the destination.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Smartsheet;
        public const string CLASSNAME = "SmartsheetSource";
        public const string DISPLAY_NAME_BASE = "Smartsheet Source";
        public const string DESCRIPTION = "Read data from Smartsheet.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Smartsheet Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetSource.ico";
        /// <summary>
        /// The compiler does not check this string, so a renamed editor class or assembly must be
        /// updated here by hand.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/smartsheet-connector/help/ssis/getting-started/";
    }
}
