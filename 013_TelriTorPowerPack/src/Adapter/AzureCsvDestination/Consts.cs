/*
 * Holds the constants for the Azure Blob CSV destination. Because the class extends
 * FileReaderWriterConsts, the shared reader and writer flags stay reachable through it, while four
 * members are replaced with values for this adapter.
 */
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    public class Consts:FileReaderWriterConsts
    {
        /// <summary>
        /// A new member hides the base constant only when it is read through this class; code that
        /// names FileReaderWriterConsts directly still gets the base value.
        /// </summary>
        public new const string HELP_URL = GlobalConst.HELP_URL + "AzureCsvDestination";

        /// <summary>
        /// This matches the DestinationAdapter type declared by the adapter's DtsPipelineComponent
        /// attribute.
        /// </summary>
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter;
        public const string CLASSNAME = "AzureCsvDestination";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob CSV File Destination";
        public const string CONTACT_INFO = "Azure Blob CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public new const string ICO_FILE = GlobalResConsts.ADAPTER_BASE + "AzureCsvDestination.ico";
        public new const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public new const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
