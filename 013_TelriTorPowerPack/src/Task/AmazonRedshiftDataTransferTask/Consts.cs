/*
 * Holds the fixed identity strings for the Amazon Redshift data transfer task: the class name,
 * display names, help and contact text, icon resource, UI type name and description. They are
 * const fields, which the compiler copies into every referencing assembly, so a changed value
 * takes effect there only after that code is rebuilt.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftDataTransferTask";
        public const string CLASSNAME = "AmazonRedshiftDataTransferTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift DataTransfer Task";
        public const string CONTACT_INFO = "Amazon Redshift DataTransfer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftDataTransferTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";
    }
}
