/*
 * Fixes the identity of the Outlook Mail write component as constants: the API provider, class
 * name, designer and toolbox text, description, embedded icon, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.OutlookMailDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// The provider member is Outlook, not OutlookMail; class, icon and UI names use the longer
        /// OutlookMail form.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Outlook;
        public const string CLASSNAME = "OutlookMailDestination";
        public const string DISPLAY_NAME_BASE = "Outlook Mail Destination";
        public const string DESCRIPTION = "Write data to Microsoft Outlook Mail.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Outlook Mail Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailDestination.ico";
        /// <summary>
        /// Assembly-qualified name of the editor class; its namespace, class and assembly parts
        /// must stay in step with that class.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OutlookMailDestination.OutlookMailDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/outlook-mail-connector/help/ssis/getting-started/";
    }
}
