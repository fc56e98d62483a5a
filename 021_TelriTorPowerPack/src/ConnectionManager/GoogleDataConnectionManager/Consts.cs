/*
 * Registration constants for the Google Data connection manager: version, help link, class name,
 * connection type key, display name, both contact strings, icon resource and description.
 */
namespace TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=GoogleDataConnectionManager";
        public const string CLASSNAME = "GoogleDataConnectionManager";
        public const string CONNECTIONTYPE = "ZS-GOOGLE-DATA";
        public const string DISPLAY_NAME_BASE = "GoogleData"; // e.g. Google Feed Source
        /// <summary>
        /// The contact text after the display name in the registration.
        /// </summary>
        public const string AssemblyContactInfo = TelriTor.PowerPack.Common.GlobalConsts.CONTACT_INFO_P1;
        /// <summary>
        /// Literal contact line. AssemblyContactInfo above reaches the shared value by fully
        /// qualified name, the same constant the Excel and Dynamics CRM files reach through a using
        /// directive.
        /// </summary>
        public const string CONTACT_INFO = "GoogleData; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.GoogleDataConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for GoogleData";
    }
}
