/*
 * Gives the Power BI read component its fixed identity as constants: provider, class and display
 * names, description, icon resource, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Uses the same PowerBI provider as the destination class.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.PowerBI;
        public const string CLASSNAME = "PowerBISource";
        public const string DISPLAY_NAME_BASE = "Power BI Source";
        public const string DESCRIPTION = "Read data from Power BI.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Power BI Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBISource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Shared with the Power BI destination, so both directions point to one help page.
        /// </summary>
        public const string HELP_URL = "https://telritor.example/api/integration-hub/powerbi-connector/help/ssis/getting-started/";
    }
}
