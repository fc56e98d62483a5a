/*
 * Identity and display constants for the Secure FTP task, covering SFTP, classic FTP and FTPS,
 * plus one help text for the storage action setting. As constants, these values are compiled into
 * each caller.
 */
namespace TelriTor.PowerPack.Task.SecureFtpTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=SecureFtpTask";
        public const string CLASSNAME = "SecureFtpTask";
        public const string DISPLAY_NAME_BASE = "Secure FTP Task (SFTP, FTP, FTPS)";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure FTP Task (SFTP, FTP, FTPS)";
        public const string CONTACT_INFO = "Secure FTP Task (SFTP, FTP, FTPS); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.SecureFtpTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.SecureFtpTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Secure FTP Task can perform various operations for files/folders stored on FTP Server using SFTP, Classic FTP or FTP/SSL (i.e. FTPS) protocols.";

        /// <summary>
        /// Per this sync rule, a target is skipped when its size matches and its ModifiedDate is
        /// the same or newer; anything else falls to the overwrite option. For example, the same
        /// size with an older target date goes to the overwrite option.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = "Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; " +
                                                       "skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
    }
}
