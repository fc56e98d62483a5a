/*
 * Provides the Jira read component's identity as constants: provider, class and display names,
 * description, icon resource, editor type and help page. It pairs with the destination class.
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

namespace TelriTor.PowerPack.Adapter.JiraSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Same Jira provider as the destination; the display name adds "Cloud".
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Jira;
        public const string CLASSNAME = "JiraSource";
        public const string DISPLAY_NAME_BASE = "Jira Cloud Source";
        public const string DESCRIPTION = "Read data from Jira Cloud.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Jira Cloud Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.JiraSource.ico";
        /// <summary>
        /// The UI class name is CLASSNAME followed by "UI" inside a matching namespace, the same
        /// pattern used by every adapter here.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.JiraSource.JiraSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/jira-connector/help/ssis/getting-started/";
    }
}
