/*
 * Supplies the compile-time strings and component type that the Azure Blob CSV destination's
 * attribute and constructor read, on top of a shared constants class.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    /// <summary>
    /// Inheriting is what lets the destination's constructor read SupportErrorOut and the other
    /// capability flags, which are not declared here.
    /// </summary>
    public class Consts : TelriTor.Common.FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvDestination";
        public const string CLASSNAME = "AzureCsvDestination";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
        /// <summary>
        /// The toolbox label is the base name with a prefix; the unprefixed base name is passed to
        /// the constructor separately.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = "Azure Blob CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources." + "Adapter.AzureCsvDestination." + "ico";
        /// <summary>
        /// Assembly-qualified name of the editor type that the SSIS designer loads; it has to match
        /// that assembly's identity exactly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage"
                                           + " in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
