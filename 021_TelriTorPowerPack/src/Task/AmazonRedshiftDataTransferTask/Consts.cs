/*
 * Fixed identity and display text for the Redshift data-transfer task: version, class name,
 * display names, icon resource name, editor type name and description. Each value is const, so it
 * is copied into callers when they compile, and an edit reaches them only after they are rebuilt.
 */
namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public static class Consts
    {
        public const int    CUR_VERSION      = 1;
        public const string HELP_URL         = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftDataTransferTask";
        public const string CLASSNAME        = "AmazonRedshiftDataTransferTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift DataTransfer Task";
        public const string CONTACT_INFO     = "Amazon Redshift DataTransfer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE         = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico";

        /// <summary>
        /// This is an assembly-qualified name: the type, then the assembly, version, culture and
        /// public key token. All of these must match the editor's signed assembly for a lookup by
        /// name to resolve.
        /// </summary>
        public const string UI_TYPE_NAME         = "TelriTor.PowerPack.AmazonRedshiftDataTransferTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION          = "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";
    }
}
