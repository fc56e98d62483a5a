/*
 * Constants that give the Excel export task its display names, help link, support line, embedded
 * icon name, designer UI type and description.
 */
namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + CLASSNAME;
        public const string CLASSNAME = "ExcelExportTask";
        public const string DISPLAY_NAME_BASE = "Export Excel Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export Excel Task";
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ExcelExportTask.ico";
        /// <summary>
        /// This type is resolved from text, so the type name, assembly name and key token must all
        /// match the UI assembly, or a lookup by this name fails.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ExcelExportTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export relational to Excel file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
