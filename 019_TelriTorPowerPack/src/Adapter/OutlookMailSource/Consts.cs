/*
 * Declares the Outlook Mail read component's identity as constants: provider, class and display
 * names, description, icon resource, editor type and help page. It mirrors the destination class.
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

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Same Outlook provider as the destination, even though the component names say
        /// OutlookMail.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Outlook;
        public const string CLASSNAME = "OutlookMailSource";
        public const string DISPLAY_NAME_BASE = "Outlook Mail Source";
        public const string DESCRIPTION = "Read data from Microsoft Outlook Mail.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Outlook Mail Source";
        /// <summary>
        /// Dotted resource name ending in CLASSNAME plus .ico; the casing must match the embedded
        /// icon.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/outlook-mail-connector/help/ssis/getting-started/";
    }
}
