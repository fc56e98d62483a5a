/*
 * Identity and display constants for the Azure Blob task, plus two help texts for blob permission
 * and storage action.
 */
using System;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AzureStorageTask";
        public const string CLASSNAME = "AzureStorageTask";
        public const string DISPLAY_NAME_BASE = "Azure Blob Storage Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob Storage Task";
        public const string CONTACT_INFO = "Azure Blob Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AzureStorageTask.ico";

        /// <summary>
        /// Names the editor by assembly-qualified type name, so its version and public key token
        /// must match the deployed editor assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AzureStorageTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Azure Blob Storage Task  performs various operations for azure storage objects such as blob, azure table and queue.";
        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for new/updated blob";
        /// <summary>
        /// Word for word the same as the S3 task's PROP_STORAGE_ACTION_DESC. Each is its own
        /// constant, so changing one sync description leaves the other as it is.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
    }
}
