/*
 * Collects the constants that identify the Power BI write component: the API provider, class and
 * display names, description, icon resource, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.PowerBIDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Selects the PowerBI enum member; the display strings put a space in "Power BI" but the
        /// code names do not.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.PowerBI;
        public const string CLASSNAME = "PowerBIDestination";
        public const string DISPLAY_NAME_BASE = "Power BI Destination";
        public const string DESCRIPTION = "Write data to Power BI.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Power BI Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBIDestination.ico";
        /// <summary>
        /// Strong-name parts (version, culture, key token) must match the UI assembly for this name
        /// to resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.PowerBIDestination.PowerBIDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/powerbi-connector/help/ssis/getting-started/";
    }
}
