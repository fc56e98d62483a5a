/*
 * Registration constants for the Secure FTP connection manager, whose description covers SFTP, FTP
 * and FTPS: version, help link, class name, type key, display and contact text, icon resource and
 * description.
 */
namespace TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=SecureFtpConnectionManager";
        public const string CLASSNAME = "SecureFtpConnectionManager";
        /// <summary>
        /// The type key is ZS-SFTP, although the description also lists FTP and FTPS.
        /// </summary>
        public const string CONNECTIONTYPE = "ZS-SFTP";
        public const string DISPLAY_NAME_BASE = "Secure FTP"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "Secure FTP; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.SecureFtpConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for FTP protocols such as SFTP, FTP or FTPS (e.g. FTP over SSL/TLS)";
    }
}
