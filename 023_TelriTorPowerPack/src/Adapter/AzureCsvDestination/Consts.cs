/*
 * Holds the compile-time constants that the Azure Blob CSV destination's attribute and constructor
 * read.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    /// <summary>
    /// Inherits FileReaderWriterConsts and hides three of its members with new, so
    /// Consts.COMP_TYPE, CONTACT_INFO and DESCRIPTION resolve here while FileReaderWriterConsts
    /// still yields the base values.
    /// </summary>
    public class Consts : FileReaderWriterConsts
    {
        public new const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvDestination";
        public const string CLASSNAME = "AzureCsvDestination";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
        /// <summary>
        /// Kept as a const expression because attribute arguments must be compile-time constants.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + "Azure Blob CSV File Destination";
        public new const string CONTACT_INFO = "Azure Blob CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureCsvDestination.ico";
        /// <summary>
        /// Must name a real type in the UI assembly, or the designer cannot open this component's
        /// editor.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public new const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
