/*
 * Identity constants for the Excel export task, in the same shape as the CSV and JSON export
 * tasks' Consts. Here the display name base is declared after the contact text, which has no
 * effect because the order of const declarations does not matter.
 */
namespace TelriTor.PowerPack.Task.ExcelExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
         
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=ExcelExportTask";
        public const string CLASSNAME = "ExcelExportTask";
       
        public const string CONTACT_INFO = "Export Excel Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        
        public const string DISPLAY_NAME_BASE = "Export Excel Task";
        /// <summary>
        /// Evaluates to "ZS Export Excel Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ExcelExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ExcelExportTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export relational to Excel file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
