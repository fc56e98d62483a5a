/*
 * Identity constants for the Azure Blob storage task, plus two property descriptions: one for blob
 * permission and one for the storage action.
 */
namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureStorageTask";
        public const string CLASSNAME = "AzureStorageTask";
        public const string DISPLAY_NAME_BASE = "Azure Blob Storage Task";
        /// <summary>
        /// Compile-time concatenation of "ZS " and the base display name.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
         
        public const string CONTACT_INFO = "Azure Blob Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
       
     
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AzureStorageTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AzureStorageTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Azure Blob Storage Task  performs various operations for azure storage objects such as blob, azure table and queue.";
        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for new/updated blob";
        /// <summary>
        /// Same sync wording as the S3 task's action description, but kept as a separate copy, so a
        /// change to one does not reach the other.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
    }
}
