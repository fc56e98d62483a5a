/*
 * Constants for the JSON export task: version, help link, class name, display names, icon resource
 * name, designer type name and user-facing description. DISPLAY_NAME_TOOLBOX and CONTACT_INFO
 * build on DISPLAY_NAME_BASE, and ICO_FILE and UI_TYPE_NAME build on CLASSNAME.
 */
using System;

namespace TelriTor.PowerPack.Task.JsonExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=JsonExportTask";
        public const string CLASSNAME = "JsonExportTask";
     
        public const string DISPLAY_NAME_BASE = "Export JSON Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.JsonExportTaskUI".
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// The five literal parts are joined at compile time, and after the first sentence the text
        /// matches the CSV and Excel export tasks.
        /// </summary>
        public const string DESCRIPTION = "Export data from relational" +
            " source (e.g. SQL Server) to JSON file(s). " +
            "You can export multiple tables or queries, " +
            "You may use patterns to export objects dynamically. " +
            "You can split, compress, suffix timestamp";

    }
}
