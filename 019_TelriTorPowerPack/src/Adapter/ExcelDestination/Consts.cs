/*
 * Compile-time registration constants and feature flags for the Excel destination component,
 * layered on ExcelConsts. The flags are static readonly fields rather than const, so they are read
 * when the program runs instead of being copied into callers at compile time. ExcelDestination
 * reads SupportExternalMetadata both in its constructor and when deciding whether to generate
 * input columns.
 */
using System;

using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ExcelDestination
{
    // Consts for the "component"
    public class Consts : ExcelConsts
    {
        /// <summary>
        /// Version 2; lower stored versions pass through PerformUpgrade, which recreates the
        /// default properties.
        /// </summary>
        public const int CUR_VERSION = 2; // aka(Version Indicator)

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=ExcelDestination";
        public const string CLASSNAME = "ExcelDestination";//Do not change this, if existing user dtsx need to be updated. After PerformUpgrade() call, set this to new value for version migration.
        public const string DISPLAY_NAME_BASE = "Excel Destination";
        public const string DESCRIPTION = "Excel destination can be used to write data to Excel file without installing any driver. It supports 32-bit and 64-bit both runtimes.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ExcelDestination.ExcelDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Connection type key ZS-EXCEL, the same key the Excel source uses.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-EXCEL";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " (By TelriTor) for this component";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        /// <summary>
        /// False, so ReinitializeMetaData skips GenerateInputColumns, and the base constructor
        /// receives false as well.
        /// </summary>
        public static readonly bool SupportExternalMetadata = false;

        // Synchronous output
        public static readonly bool IsAsyncTransform = false;
    }
}
