/*
 * Defines the constants that identify the OneDrive write component: its API provider, class and
 * display names, description, embedded icon, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.OneDriveDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Chooses the OneDrive member of the aliased ApiProvider enum.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.OneDrive;
        public const string CLASSNAME = "OneDriveDestination";
        public const string DISPLAY_NAME_BASE = "OneDrive Destination";
        /// <summary>
        /// The description names Microsoft OneDrive, while the display names keep the short form.
        /// </summary>
        public const string DESCRIPTION = "Write data to Microsoft OneDrive.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS OneDrive Destination";
        /// <summary>
        /// Being const, this and its neighbours are copied into every assembly that reads them, so
        /// a change needs those assemblies rebuilt.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.OneDriveDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OneDriveDestination.OneDriveDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/onedrive-connector/help/ssis/getting-started/";
    }
}
