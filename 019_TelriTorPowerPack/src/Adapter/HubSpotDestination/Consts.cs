/*
 * Holds the constants that identify the HubSpot write component: the API provider it starts with,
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

namespace TelriTor.PowerPack.Adapter.HubSpotDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Selects the HubSpot member of the ApiProvider enum through the CType alias.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.HubSpot;
        public const string CLASSNAME = "HubSpotDestination";
        public const string DISPLAY_NAME_BASE = "HubSpot Destination";
        public const string DESCRIPTION = "Write data to HubSpot.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS HubSpot Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotDestination.ico";
        /// <summary>
        /// The type name, namespace and assembly here must match the UI class exactly, because a
        /// string is not checked when the code compiles.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.HubSpotDestination.HubSpotDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/hubspot-connector/help/ssis/getting-started/";
    }
}
