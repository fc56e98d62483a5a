/*
 * Lists the fixed identity of the HubSpot read component as constants: provider, class and display
 * names, description, icon resource, editor type and help page. It has the same shape as the
 * destination class.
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

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Uses the same HubSpot provider as the destination component.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.HubSpot;
        public const string CLASSNAME = "HubSpotSource";
        public const string DISPLAY_NAME_BASE = "HubSpot Source";
        public const string DESCRIPTION = "Read data from HubSpot.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS HubSpot Source";
        /// <summary>
        /// Resource name built from the namespace path plus CLASSNAME and .ico; resource lookups
        /// are case-sensitive.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/hubspot-connector/help/ssis/getting-started/";
    }
}
