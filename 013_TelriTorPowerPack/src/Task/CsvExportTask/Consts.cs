/*
 * Holds the identity strings of the CSV export task. Its description covers exporting several
 * tables or queries, selecting objects by pattern, and splitting, compressing or timestamping the
 * output files. DISPLAY_NAME_TOOLBOX is DISPLAY_NAME_BASE with a ZS prefix, a pattern that each
 * Consts class here follows.
 */
namespace TelriTor.PowerPack.Task.CsvExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=CsvExportTask";
        public const string CLASSNAME = "CsvExportTask";
        public const string DISPLAY_NAME_BASE = "Export CSV Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export CSV Task";
        public const string CONTACT_INFO = "Export CSV Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.CsvExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.CsvExportTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export relational to CSV file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
