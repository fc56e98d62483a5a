/*
 * Fixed identity strings for the secure FTP task, plus one property help text. The names and
 * description show that the task handles files and folders over SFTP, classic FTP and FTPS. Every
 * member is const and is read as a compile-time value.
 */
namespace TelriTor.PowerPack.Task.SecureFtpTask
{
    public static class Consts
    {
        #region General Consts
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=SecureFtpTask";
        public const string CLASSNAME = "SecureFtpTask";
        public const string DISPLAY_NAME_BASE = "Secure FTP Task (SFTP, FTP, FTPS)";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Secure FTP Task (SFTP, FTP, FTPS)";
        public const string CONTACT_INFO = "Secure FTP Task (SFTP, FTP, FTPS); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.SecureFtpTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.SecureFtpTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Secure FTP Task can perform various operations for files/folders stored on FTP Server using SFTP, Classic FTP or FTP/SSL (i.e. FTPS) protocols.";
        #endregion

        #region Component Properties Descriptions
        /// <summary>
        /// Sync rule in this text: files are compared by modified date and size. A target that is
        /// the same age or newer and the same size is skipped. A target that is older, or differs
        /// in size, falls to the Target Overwrite Option.
        /// </summary>
        public const string PROP_STORAGE_ACTION_DESC = @"Specifies what storage action you want to perform. For Sync actions: compare by ModifiedDate + Size; skip when target is same or newer and same size, otherwise Target Overwrite Option applies.";
        #endregion
    }
}
