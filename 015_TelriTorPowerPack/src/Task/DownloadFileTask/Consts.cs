/*
 * Constants for the file download task: identity values and descriptions for its properties. The
 * properties come in two groups, the URL and the target file. Each group has an access-mode
 * description alongside connection, variable and direct-value descriptions.
 */
namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=DownloadFileTask";
        public const string CLASSNAME = "DownloadFileTask";
        public const string DISPLAY_NAME_BASE = "Download File Task";
        /// <summary>
        /// Resolves at compile time to "ZS Download File Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
         
        public const string CONTACT_INFO = "Download File Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
       
      
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.DownloadFileTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.DownloadFileTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The description names HTTP and HTTPS as the supported protocols.
        /// </summary>
        public const string DESCRIPTION = "This task can be used to download file from internet or intranet using HTTP or HTTPS protocol.";

        /// <summary>
        /// Per the text, proxy settings for the download live on the URL connection, not on the
        /// task.
        /// </summary>
        public const string PROP_URL_CONNECTION_DESC = "Specifies URL connection from where you want to download. You can also specify proxy settings on this connection manager.";
        public const string PROP_URL_ACCESSMODE_DESC = "AccessMode for URL";
        public const string PROP_URL_VARIABLE_DESC = "Variable which holds file URL";
        public const string PROP_URL_DIRECT_DESC = "URL from which you want to download file.";
        public const string PROP_TARGET_FILE_ACCESSMODE_DESC = "AccessMode for target file";
        public const string PROP_TARGET_FILE_CONNECTION_DESC = "Target file connection";
        public const string PROP_TARGET_FILE_VARIABLE_DESC = "Target file path variable";
        public const string PROP_TARGET_FILEPATH_DESC = "Specifies target file path where you want to save downloaded file.";
        public const string PROP_OVERWRITE_TARGET_DESC = "Specifies whether you want to overwrite target file if already exists.";
        
    }
}
