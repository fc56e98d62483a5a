/*
 * Compile-time constants for the Azure Blob storage task: identity strings joined from
 * DISPLAY_NAME_BASE and CLASSNAME, plus two property descriptions.
 */
namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AzureStorageTask";
        public const string CLASSNAME = "AzureStorageTask";

        public const string DISPLAY_NAME_BASE = "Azure Blob Storage Task";
        /// <summary>
        /// Concatenation yields "ZS Azure Blob Storage Task"; every task's toolbox name adds the
        /// same prefix this way.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// The editor type resolves to "TelriTor.PowerPack.AzureStorageTaskUI" in the pinned UI
        /// assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Azure Blob Storage Task  performs various operations for azure storage objects such as blob, azure table and queue.";


        //PROPERTY DESCRIPTION
        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for new/updated blob";
        /// <summary>
        /// Matches the S3 task's action description word for word, including the
        /// size-plus-modified-date sync rule; editing one copy leaves the other unchanged.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
    }
}
