/*
 * Holds the ServiceNow read component's identity as constants (provider, class and display names,
 * description, icon, editor type, help page), matching the destination apart from direction.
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

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Same ServiceNow provider as the destination.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.ServiceNow;
        public const string CLASSNAME = "ServiceNowSource";
        public const string DISPLAY_NAME_BASE = "ServiceNow Source";
        public const string DESCRIPTION = "Read data from ServiceNow.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ServiceNow Source";
        /// <summary>
        /// Resource name ending in CLASSNAME plus .ico; renaming the class without renaming the
        /// icon breaks the match.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/servicenow-connector/help/ssis/getting-started/";
    }
}
