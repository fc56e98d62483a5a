/*
 * Lists the SharePoint Online read component's identity as constants: provider, class and display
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

namespace TelriTor.PowerPack.Adapter.SharePointSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Shares the O365API provider with the destination, not a member named after SharePoint.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.O365API;
        public const string CLASSNAME = "SharePointSource";
        public const string DISPLAY_NAME_BASE = "SharePoint Online Source";
        public const string DESCRIPTION = "Read data from SharePoint Online.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS SharePoint Online Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointSource.ico";
        /// <summary>
        /// The UI type follows the CLASSNAME plus "UI" pattern in a namespace that matches this
        /// one.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SharePointSource.SharePointSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/sharepoint-connector/help/ssis/getting-started/";
    }
}
