
/*
 * Registration constants for the SMTP connection manager, followed by the names of its mail
 * server, user name, password, SSL switch, port and timeout properties.
 */
namespace TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=SMTPConnectionManager";
        public const string CLASSNAME = "SMTPConnectionManager";
        /// <summary>
        /// Connection type key, distinct from the other keys in this set.
        /// </summary>
        public const string CONNECTIONTYPE = "ZS-SMTP";
        public const string DISPLAY_NAME_BASE = "SMTP"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "SMTP; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.SMTPConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for SMTP";

        /// <summary>
        /// SmtpServer
        /// </summary>
        public const string PROP_SMTPSERVER = "SmtpServer";
        /// <summary>
        /// User name and password property names, the same strings the HTTP and API connection
        /// managers use.
        /// </summary>
        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";
        /// <summary>
        /// EnableSsl
        /// </summary>
        public const string PROP_ENABLESSL = "EnableSsl";

        /// <summary>
        /// Port
        /// </summary>
        public const string PROP_PORT = "Port";

        /// <summary>
        /// Timeout
        /// </summary>
        public const string PROP_TIMEOUT = "Timeout";

        public const string PROP_PASSWORD_DESC = "";
    }
}
