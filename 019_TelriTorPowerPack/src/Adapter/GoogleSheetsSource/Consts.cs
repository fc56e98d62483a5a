/*
 * Declares the Google Sheets read component's identity as constants (provider, names, description,
 * icon, editor type, help page), mirroring the destination class apart from the direction in the
 * names and text.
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

namespace TelriTor.PowerPack.Adapter.GoogleSheetsSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Shares the GoogleSheets provider with the destination, so both connect through the same
        /// API provider.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.GoogleSheets;
        public const string CLASSNAME = "GoogleSheetsSource";
        public const string DISPLAY_NAME_BASE = "Google Sheets Source";
        public const string DESCRIPTION = "Read data from Google Sheets.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Sheets Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleSheetsSource.GoogleSheetsSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Identical to the destination's help page, so both directions open the same guide.
        /// </summary>
        public const string HELP_URL = "https://telritor.example/api/integration-hub/google-sheets-connector/help/ssis/getting-started/";
    }
}
