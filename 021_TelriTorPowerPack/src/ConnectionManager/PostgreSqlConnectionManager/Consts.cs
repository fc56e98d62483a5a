/*
 * Registration constants for the PostgreSQL connection manager: version, help link, class name,
 * type key, display name, contact text, icon and description.
 */
namespace TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=PostgreSqlConnectionManager";
        public const string CLASSNAME = "PostgreSqlConnectionManager";
        public const string CONNECTIONTYPE = "ZS-POSTGRESQL";
        /// <summary>
        /// Unlike the other display names here, this one already ends in "Connection Manager", and
        /// CONTACT_INFO repeats it word for word.
        /// </summary>
        public const string DISPLAY_NAME_BASE = "PostgreSQL Connection Manager"; // e.g. Google Feed Source
        public const string CONTACT_INFO = "PostgreSQL Connection Manager; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.PostgreSqlConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for PostgreSQL database";
    }
}
