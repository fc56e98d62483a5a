/*
 * Identity strings for the Excel export task. Apart from the target format, its description
 * matches the CSV export text: several tables or queries, object selection by pattern, and split,
 * compressed or timestamped output. Being const, these values are fixed at compile time and cannot
 * differ per package.
 */
namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=ExcelExportTask";
        public const string CLASSNAME = "ExcelExportTask";
        public const string DISPLAY_NAME_BASE = "Export Excel Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export Excel Task";
        public const string CONTACT_INFO = "Export Excel Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ExcelExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ExcelExportTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export relational to Excel file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }

}
