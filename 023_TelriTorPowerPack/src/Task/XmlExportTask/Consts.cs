/*
 * Identity and display constants for the Export XML task, with the same member set as the other
 * tasks. The description says the task exports tables or queries from a relational source to XML,
 * with options to split, compress and add a timestamp suffix.
 */
namespace TelriTor.PowerPack.Task.XmlExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=XmlExportTask";
        public const string CLASSNAME = "XmlExportTask";
        public const string DISPLAY_NAME_BASE = "Export XML Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export XML Task";
        public const string CONTACT_INFO = "Export XML Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.XmlExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.XmlExportTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export data from relational source (e.g. SQL Server) to XML file(s). "+
            "You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
