/*
 * Holds the compile-time version, names, icon and UI type strings for the S3 CSV source, plus the
 * four flags its constructor passes to the base class.
 */
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
    public static class Consts
    {
        /// <summary>
        /// Read by the component attribute's CurrentVersion, so raising it changes the version
        /// recorded for the component.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=AmazonCsvSource";

        public const string CLASSNAME = "AmazonCsvSource";

        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";
        public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";
        /// <summary>
        /// Built at compile time from DISPLAY_NAME_BASE and fixed text.
        /// </summary>
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.help.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// These are static readonly rather than const, so readers get the value at run time
        /// instead of a copy compiled into their own code.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
