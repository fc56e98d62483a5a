/*
 * Registration constants for the Excel connection manager: version, help link, class name,
 * connection type key, display name, contact text in two forms, icon resource and description.
 */
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=ExcelConnectionManager";
        public const string CLASSNAME = "ExcelConnectionManager";
        /// <summary>
        /// Connection type key, distinct from every other key among the connection managers here.
        /// </summary>
        public const string CONNECTIONTYPE = "ZS-EXCEL";
        public const string DISPLAY_NAME_BASE = "Excel"; // e.g. Google Feed Source
        /// <summary>
        /// The contact text after the display name in the registration.
        /// </summary>
        public const string AssemblyContactInfo = GlobalConsts.CONTACT_INFO_P1;
        /// <summary>
        /// A full literal contact line, kept apart from AssemblyContactInfo, which comes from the
        /// shared GlobalConsts value.
        /// </summary>
        public const string CONTACT_INFO = "Excel; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Connection.ExcelConnectionManager.ico"; // e.g. TelriTor.SqlServerHelper.Resources.GoogleFeedSource.ico
        public const string DESCRIPTION = "Connection manager for Excel";
    }
}
