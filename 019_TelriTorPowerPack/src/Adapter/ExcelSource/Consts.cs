/*
 * Compile-time registration constants and feature flags for the Excel source component, layered on
 * ExcelConsts. DEFAULT_SCANMODE is what ExcelSource returns when asked for its metadata scan mode.
 * The flags are static readonly fields, so they are read when the program runs;
 * SupportExternalMetadata is passed to the base constructor.
 */
using System;

using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Adapter.ExcelSource
{
    // Consts for the "component"
    public class Consts : ExcelConsts
    {
        public const int CUR_VERSION = 2; // aka(Version Indicator)
        /// <summary>
        /// Returned unchanged by ExcelSource.GetDefaultScanMode.
        /// </summary>
        public const MetaDataScanMode DEFAULT_SCANMODE = MetaDataScanMode.SameAsDataSource;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=ExcelSource";
        public const string CLASSNAME = "ExcelSource";//Do not change this, if existing user dtsx need to be updated. After PerformUpgrade() call, set this to new value for version migration.
        public const string DISPLAY_NAME_BASE = "Excel Source";
        public const string DESCRIPTION = "Excel Source can be used to read data from Excel files without installing any driver. It supports 32-bit and 64-bit both runtimes.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ExcelSource.ExcelSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Same connection type key as the Excel destination, so both components accept the same
        /// connection managers.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-EXCEL";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        /// <summary>
        /// True, unlike the destination, so the source's base class is told it tracks external
        /// metadata.
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;

        // Synchronous output
        public static readonly bool IsAsyncTransform = false;
    }
}
