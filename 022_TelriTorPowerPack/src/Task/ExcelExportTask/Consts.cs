/*
 * Constants for the Excel export task: version, help link, class name, display names, icon
 * resource name, designer type name and user-facing description. DISPLAY_NAME_TOOLBOX and
 * CONTACT_INFO start from DISPLAY_NAME_BASE, and ICO_FILE and UI_TYPE_NAME embed CLASSNAME, so
 * changing CLASSNAME also changes the resource and type names.
 */
using System;

namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=ExcelExportTask";
        public const string CLASSNAME = "ExcelExportTask";
     
        public const string DISPLAY_NAME_BASE = "Export Excel Task";
        /// <summary>
        /// Gives "ZS Export Excel Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;

        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        /// <summary>
        /// Resolves to type "TelriTor.PowerPack.ExcelExportTaskUI".
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string DESCRIPTION = "Export relational to Excel file(s). " +
                                          "You can export multiple tables or queries, " +
                                          "You may use patterns to export objects dynamically. " +
                                          "You can split, compress, suffix timestamp";

    }
}
