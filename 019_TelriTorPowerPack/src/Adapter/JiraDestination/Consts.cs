/*
 * Sets the identity of the Jira write component as constants: the provider, class name, display
 * and toolbox text, description, embedded icon, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.JiraDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// The enum member is Jira while the display text says Jira Cloud; code keyed on the
        /// provider sees only Jira.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Jira;
        /// <summary>
        /// CLASSNAME omits "Cloud", and the icon and UI type strings follow this shorter name, not
        /// the display name.
        /// </summary>
        public const string CLASSNAME = "JiraDestination";
        public const string DISPLAY_NAME_BASE = "Jira Cloud Destination";
        public const string DESCRIPTION = "Write data to Jira Cloud.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Jira Cloud Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.JiraDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.JiraDestination.JiraDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/jira-connector/help/ssis/getting-started/";
    }
}
