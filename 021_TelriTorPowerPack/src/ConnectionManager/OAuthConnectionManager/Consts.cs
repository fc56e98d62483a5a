/*
 * Registration constants for the OAuth connection manager, which the description ties to REST APIs
 * using OAuth v1 or v2: version, help link, class name, connection type key, display and contact
 * text, icon and description.
 */
namespace TelriTor.PowerPack.ConnectionManager.OAuthConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=OAuthConnectionManager";
        public const string CLASSNAME = "OAuthConnectionManager";
        public const string CONNECTIONTYPE = "ZS-OAUTH";
        public const string DISPLAY_NAME_BASE = "OAuth"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "OAuth; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        /// <summary>
        /// Uses the shared generic icon.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.Generic.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for REST API with OAuth support (OAuth v1 or v2 support)";
    }
}
