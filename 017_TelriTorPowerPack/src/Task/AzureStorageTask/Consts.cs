/*
 * Supplies the naming, help, icon, designer type and description constants for the Azure Blob
 * Storage task, plus help text for its permission and action settings.
 */
namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "AzureStorageTask";
        public const string DISPLAY_NAME_BASE = "Azure Blob Storage Task";
        /// <summary>
        /// This is typed out in full rather than built from DISPLAY_NAME_BASE, so an edit to one
        /// must be repeated in the other.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob Storage Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AzureStorageTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AzureStorageTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Azure Blob Storage Task  performs various operations for azure storage objects such as blob, azure table and queue.";

        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for new/updated blob";
        /// <summary>
        /// This is the same sentence as the Amazon S3 task's action text, but the two are separate
        /// constants and change independently.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
    }
}
