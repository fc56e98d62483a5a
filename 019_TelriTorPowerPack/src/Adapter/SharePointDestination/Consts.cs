/*
 * Defines the constants that identify the SharePoint Online write component: the API provider,
 * class and display names, description, icon resource, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.SharePointDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Unlike most adapters here, the provider is not named after the service: SharePoint uses
        /// the O365API member.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.O365API;
        public const string CLASSNAME = "SharePointDestination";
        /// <summary>
        /// Display text says SharePoint Online, while CLASSNAME and the type and icon strings use
        /// plain SharePoint.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "SharePoint Online Destination";
        public const string DESCRIPTION = "Write data to SharePoint Online.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS SharePoint Online Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SharePointDestination.SharePointDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/sharepoint-connector/help/ssis/getting-started/";
    }
}
