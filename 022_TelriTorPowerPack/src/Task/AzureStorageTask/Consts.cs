/*
 * Constants for the Azure Blob storage task: identity, help and icon names, the designer type
 * name, and property descriptions for blob permission and storage action. DESCRIPTION,
 * CONTACT_INFO and DISPLAY_NAME_TOOLBOX are built from DISPLAY_NAME_BASE, and ICO_FILE and
 * UI_TYPE_NAME are built from CLASSNAME.
 */
using System;

namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureStorageTask";
        public const string CLASSNAME = "AzureStorageTask";
     
        public const string DISPLAY_NAME_BASE = "Azure Blob Storage Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to "TelriTor.PowerPack.AzureStorageTaskUI". The UI assembly must expose that
        /// type.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = 
            DISPLAY_NAME_BASE + "  performs various operations for azure storage objects such as blob, azure table and queue.";

        public const string PROP_STORAGE_PERMISSION_DESC
            = "Specifies permission for new/updated blob";

        /// <summary>
        /// The wording matches the S3 task's PROP_STORAGE_ACTION_DESC, so keep both in step if the
        /// described comparison rule changes.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC =
            "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; "
            + "skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";

    }

}
