/*
 * Holds the constants for the Azure Blob Storage task: identity strings and description texts for
 * its permission and storage action properties. The identity strings follow the same pattern as
 * the other tasks. The toolbox name is the base display name with "ZS " in front, and the help
 * link and icon name both embed CLASSNAME.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Azure.Common;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureStorageTask";
        public const string CLASSNAME = "AzureStorageTask";
        public const string DISPLAY_NAME_BASE = "Azure Blob Storage Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob Storage Task";
        public const string CONTACT_INFO = "Azure Blob Storage Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AzureStorageTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AzureStorageTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Says the task covers blobs, Azure tables and queues, not only blobs as the display name
        /// suggests.
        /// </summary>
        public const string DESCRIPTION = "Azure Blob Storage Task  performs various operations for azure storage objects such as blob, azure table and queue.";
        public const string PROP_STORAGE_PERMISSION_DESC = "Specifies permission for new/updated blob";
        /// <summary>
        /// Word for word the same sync rule text as the S3 task's storage action description, so a
        /// change to the rule needs the same edit in both places.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
    }
}
