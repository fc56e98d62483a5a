/*
 * Compile-time constants that name and describe the Amazon Redshift data transfer task, with
 * several strings derived from DISPLAY_NAME_BASE and CLASSNAME. Because they are const, each
 * assembly that reads them copies the values in when it builds, so those assemblies must be
 * rebuilt after an edit here.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftDataTransferTask";
        public const string CLASSNAME = "AmazonRedshiftDataTransferTask";

        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        /// <summary>
        /// Concatenation gives "ZS Amazon Redshift DataTransfer Task"; changing DISPLAY_NAME_BASE
        /// also changes CONTACT_INFO.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        /// <summary>
        /// Evaluates to a dotted name ending in Task.AmazonRedshiftDataTransferTask.ico, so
        /// renaming CLASSNAME renames the icon too.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";
    }
}
