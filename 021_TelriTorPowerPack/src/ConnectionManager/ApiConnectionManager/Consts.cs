
/*
 * Constants registering the generic API connection manager: version, type key, display, contact,
 * icon and description text. They also name its URL, credential, proxy password and timeout
 * properties.
 */
namespace TelriTor.PowerPack.ConnectionManager.ApiConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=ApiConnectionManager";
        public const string CLASSNAME = "ApiConnectionManager";
        public const string CONNECTIONTYPE = "ZS-API";
        public const string DISPLAY_NAME_BASE = "API"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "API; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.Generic.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for Popular API services";

        /// <summary>
        /// These six property names are the same strings as the HTTP connection manager's, so the
        /// two use identical property keys.
        /// </summary>
        public const string PROP_URL = "Url";
        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";
        public const string PROP_PROXY_PASSWORD = "ProxyPassword";
        public const string PROP_CREDENTIALTYPE = "CredentialType";
        public const string PROP_TIMEOUT = "Timeout";
    }
}
