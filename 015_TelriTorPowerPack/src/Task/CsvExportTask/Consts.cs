/*
 * Identity constants for the CSV export task: version, display and toolbox names, help and contact
 * text, icon resource name, designer type name and description.
 */
namespace TelriTor.PowerPack.Task.CsvExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        
        
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=CsvExportTask";
        public const string CLASSNAME = "CsvExportTask";
        public const string DISPLAY_NAME_BASE = "Export CSV Task";
        /// <summary>
        /// Concatenated at compile time, giving "ZS Export CSV Task".
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
       
        public const string CONTACT_INFO = "Export CSV Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
       
       
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.CsvExportTask.ico";
        /// <summary>
        /// Must name the UI type exactly, in assembly-qualified form, for it to resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.CsvExportTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export relational to CSV file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
