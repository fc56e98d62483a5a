/*
 * Keeps the download task's identity strings and the descriptions for its two endpoints. The
 * source URL comes from a connection, a variable or a direct value, and the target file from a
 * connection, a variable or a path. A last setting controls whether an existing target is
 * overwritten.
 */
namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=DownloadFileTask";
        public const string CLASSNAME = "DownloadFileTask";
        public const string DISPLAY_NAME_BASE = "Download File Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Download File Task";
        public const string CONTACT_INFO = "Download File Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.DownloadFileTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.DownloadFileTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can be used to download file from internet or intranet using HTTP or HTTPS protocol.";

        /// <summary>
        /// The URL connection is also where proxy settings live; the variable and direct forms
        /// below each name only the URL.
        /// </summary>
        public const string PROP_URL_CONNECTION_DESC = "Specifies URL connection from where you want to download. You can also specify proxy settings on this connection manager.";
        public const string PROP_URL_ACCESSMODE_DESC = "AccessMode for URL";
        public const string PROP_URL_VARIABLE_DESC = "Variable which holds file URL";
        public const string PROP_URL_DIRECT_DESC = "URL from which you want to download file.";

        /// <summary>
        /// The target descriptions follow the same three-way split as the URL: the access mode
        /// picks which of connection, variable or path is read.
        /// </summary>
        public const string PROP_TARGET_FILE_ACCESSMODE_DESC = "AccessMode for target file";
        public const string PROP_TARGET_FILE_CONNECTION_DESC = "Target file connection";
        public const string PROP_TARGET_FILE_VARIABLE_DESC = "Target file path variable";
        public const string PROP_TARGET_FILEPATH_DESC = "Specifies target file path where you want to save downloaded file.";
        public const string PROP_OVERWRITE_TARGET_DESC = "Specifies whether you want to overwrite target file if already exists.";
    }
}
