/*
 * Constants for the Azure Blob CSV destination. The const strings feed its pipeline attribute,
 * while the support flags its constructor passes on come from FileReaderWriterConsts.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    /// <summary>
    /// Declared as a plain class because C# forbids a static class from deriving, and this one
    /// inherits its flags.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AzureCsvDestination";
        public const string CLASSNAME = "AzureCsvDestination";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob CSV File Destination";
        public const string CONTACT_INFO = "Azure Blob CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureCsvDestination.ico";
        /// <summary>
        /// Assembly-qualified name, with the type before the comma and the assembly after, that the
        /// designer resolves to open this component's editor.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;

        public const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
