/*
 * Sets the identity of the ServiceNow write component as constants: the API provider, class name,
 * designer and toolbox text, description, embedded icon, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.ServiceNowDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Chooses the ServiceNow member of the ApiProvider enum through the CType alias.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.ServiceNow;
        public const string CLASSNAME = "ServiceNowDestination";
        public const string DISPLAY_NAME_BASE = "ServiceNow Destination";
        public const string DESCRIPTION = "Write data to ServiceNow.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ServiceNow Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowDestination.ico";
        /// <summary>
        /// The compiler does not check this string, so renaming the editor class or its assembly
        /// requires editing it by hand.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ServiceNowDestination.ServiceNowDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/servicenow-connector/help/ssis/getting-started/";
    }
}
