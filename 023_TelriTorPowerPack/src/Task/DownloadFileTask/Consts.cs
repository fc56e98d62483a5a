/*
 * Compile-time constants for the download file task: identity strings built from DISPLAY_NAME_BASE
 * and CLASSNAME, then descriptions for the source URL settings and the target file settings. Both
 * groups have the same shape: an access mode, then connection, variable and direct-value forms of
 * the same location.
 */
namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=DownloadFileTask";
        public const string CLASSNAME = "DownloadFileTask";

        public const string DISPLAY_NAME_BASE = "Download File Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "This task can be used to download file from internet or intranet using HTTP or HTTPS protocol.";

        /// <summary>
        /// According to this text, proxy settings are set on the URL connection manager.
        /// </summary>
        public const string PROP_URL_CONNECTION_DESC = "Specifies URL connection from where you want to download. You can also specify proxy settings on this connection manager.";
        public const string PROP_URL_ACCESSMODE_DESC = "AccessMode for URL";
        public const string PROP_URL_VARIABLE_DESC = "Variable which holds file URL";
        public const string PROP_URL_DIRECT_DESC = "URL from which you want to download file.";


        public const string PROP_TARGET_FILE_ACCESSMODE_DESC = "AccessMode for target file";
        /// <summary>
        /// The target file mirrors the URL group: a connection, a variable or a literal path,
        /// chosen through the access mode above.
        /// </summary>
        public const string PROP_TARGET_FILE_CONNECTION_DESC = "Target file connection";
        public const string PROP_TARGET_FILE_VARIABLE_DESC = "Target file path variable";
        public const string PROP_TARGET_FILEPATH_DESC = "Specifies target file path where you want to save downloaded file.";
        public const string PROP_OVERWRITE_TARGET_DESC = "Specifies whether you want to overwrite target file if already exists.";

    }
}
