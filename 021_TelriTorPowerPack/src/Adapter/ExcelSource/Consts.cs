/*
 * Constants for the Excel source adapter. They cover registration values, the runtime connection
 * text, the default metadata scan mode and capability flags. It derives from ExcelConsts, which
 * supplies PROP_BATCHSIZE_DESC and Prop_EXCEL used by ExcelSource. Unlike the destination, it sets
 * SupportExternalMetadata to true, and the source passes that flag to its base constructor.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Data;
using TelriTor.Office.Excel;


namespace TelriTor.PowerPack.Adapter.ExcelSource
{
    public class Consts : ExcelConsts
    {
        public const int CUR_VERSION = 2;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        /// <summary>
        /// ExcelSource returns this value from GetDefaultScanMode, its implementation of
        /// ISupportMetaScanOptions.
        /// </summary>
        public const MetaDataScanMode DEFAULT_SCANMODE = MetaDataScanMode.AlwaysUseAllVirtualInputColumns;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=ExcelSource";

        public const string CLASSNAME = "ExcelSource";

        public const string DISPLAY_NAME_BASE = "Excel Source";

        public const string DESCRIPTION =
            "Excel Source can be used to read data from Excel files without installing any driver. It supports 32-bit and 64-bit both runtimes.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Excel Source";

        public const string CONTACT_INFO =
            "Excel Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.ExcelSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.ExcelSource.ExcelSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// The same connection type string as the destination's, so both Excel adapters use one
        /// connection manager type.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-EXCEL";

        public const string PROP_RUNTIMECONNECTION_DESC =
            "Select Runtime Connection Type ZS-EXCEL for this component";


        public static readonly bool SupportConnection = true;

        public static readonly bool SupportErrorOut = true;

        /// <summary>
        /// True here, the opposite of the destination's value, and passed into the
        /// ExcelComponentBase constructor by ExcelSource.
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;

        public static readonly bool IsAsyncTransform = false;
    }
}
