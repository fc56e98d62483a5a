/*
 * Gathers the fixed settings for the Secure FTP CSV destination: its pipeline component type, help
 * link, class name, display names, contact and description text, icon resource and editor UI type.
 * The component's attribute and constructor read these values. The Support flags and
 * IsAsyncTransform that the constructor passes are not declared here; they are inherited from
 * FileReaderWriterConsts.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.SecureFtpCsvDestination
{
    public class Consts : FileReaderWriterConsts
    {
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;

        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpCsvDestination";

        public const string CLASSNAME = "SecureFtpCsvDestination";

        public const string DISPLAY_NAME_BASE = "Secure Ftp CSV File Destination";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure Ftp CSV File Destination";
        public const string CONTACT_INFO = "Secure Ftp CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.SecureFtpCsvDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SecureFtpCsvDestination.SecureFtpCsvDestinationUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "The Secure FTP File Destination can be used to write data to FTP Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
    }
}
