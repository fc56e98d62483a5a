/*
 * Compile-time constants that name and describe the JSON export task. The toolbox name, contact
 * text, icon name and editor type name are joined from DISPLAY_NAME_BASE or CLASSNAME at compile
 * time.
 */
namespace TelriTor.PowerPack.Task.JsonExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=JsonExportTask";
        public const string CLASSNAME = "JsonExportTask";

        public const string DISPLAY_NAME_BASE = "Export JSON Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        /// <summary>
        /// Evaluates to a dotted name ending in Task.JsonExportTask.ico, the same pattern every
        /// task's icon name uses.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack." + CLASSNAME + "UI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export data from relational source (e.g. SQL Server) to JSON file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";

    }
}
