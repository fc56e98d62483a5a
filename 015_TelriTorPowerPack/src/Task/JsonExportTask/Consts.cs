/*
 * Identity constants for the JSON export task, matching the CSV and Excel export tasks' Consts
 * field for field, with JSON-specific text.
 */
namespace TelriTor.PowerPack.Task.JsonExportTask
{
    public static class Consts
    {

        /// <summary>
        /// Version number held as a const; readers compiled against it keep the old value until
        /// they are rebuilt.
        /// </summary>
        public const int CUR_VERSION = 1;
       
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=JsonExportTask";
        
        public const string CLASSNAME = "JsonExportTask";
        public const string DISPLAY_NAME_BASE = "Export JSON Task";
        /// <summary>
        /// Evaluates to "ZS Export JSON Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
       
        
        
        public const string CONTACT_INFO = "Export JSON Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.JsonExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.JsonExportTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export data from relational source (e.g. SQL Server) to JSON file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
