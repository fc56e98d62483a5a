/*
 * Constants for the Excel destination adapter. They cover registration values for its
 * DtsPipelineComponent attribute, the runtime connection text, and capability flags. It derives
 * from ExcelConsts, which supplies PROP_BATCHSIZE_DESC and Prop_EXCEL used by ExcelDestination.
 * The flags are static readonly rather than const, so their values are read at run time instead of
 * being compiled into callers.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Office.Excel;

namespace TelriTor.PowerPack.Adapter.ExcelDestination
{
    public class Consts : ExcelConsts
    {
        public const int CUR_VERSION = 2;

        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=ExcelDestination";

        public const string CLASSNAME = "ExcelDestination";

        public const string DISPLAY_NAME_BASE = "Excel Destination";

        public const string DESCRIPTION =
            "Excel destination can be used to write data to Excel file without installing any driver. It supports 32-bit and 64-bit both runtimes.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Excel Destination";

        public const string CONTACT_INFO =
            "Excel Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.ExcelDestination.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.ExcelDestination.ExcelDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// ExcelDestination registers its connection under ExcelConsts.Prop_EXCEL; this constant is
        /// not read by the code shown.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-EXCEL";

        public const string PROP_RUNTIMECONNECTION_DESC=
            "Select Runtime Connection Type ZS-EXCEL (By TelriTor) for this component";

        /// <summary>
        /// Static readonly fields such as this one are read at run time, so changing one here takes
        /// effect without recompiling readers in other assemblies.
        /// </summary>
        public static readonly bool SupportConnection = true;

        public static readonly bool SupportErrorOut = true;

        /// <summary>
        /// False here: ExcelDestination passes it to its base constructor and uses it to skip
        /// GenerateInputColumns in ReinitializeMetaData.
        /// </summary>
        public static readonly bool SupportExternalMetadata = false;

        public static readonly bool IsAsyncTransform = false;
    }
}
