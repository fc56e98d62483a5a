/*
 * Fixed identity strings for the XML export task: class and display names, help link, contact
 * line, icon resource name, editor type name and description. By the description, the task writes
 * rows from relational sources to XML files. Every member is const.
 */
namespace TelriTor.PowerPack.Task.XmlExportTask
{
    public static class Consts
    {
        #region General Consts
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=XmlExportTask";
        public const string CLASSNAME = "XmlExportTask";
        public const string DISPLAY_NAME_BASE = "Export XML Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export XML Task";
        public const string CONTACT_INFO = "Export XML Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.XmlExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.XmlExportTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export data from relational source (e.g. SQL Server) to XML file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
        #endregion
    }
}
