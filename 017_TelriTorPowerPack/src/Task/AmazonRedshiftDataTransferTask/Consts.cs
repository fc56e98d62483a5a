/*
 * Holds the compile-time string and integer constants for the Amazon Redshift data transfer task:
 * its names, help and support text, embedded icon resource, designer type reference and
 * description.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        /// <summary>
        /// CLASSNAME is appended as the last query value. A const may refer to a const declared
        /// later, and the joined string is fixed at compile time.
        /// </summary>
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "AmazonRedshiftDataTransferTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift DataTransfer Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftDataTransferTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";
    }
}
