/*
 * Fixed identity and display constants for the CSV export task: version, class name, display
 * names, icon resource name, editor type name and description. Nothing is computed, and each const
 * value is compiled into whatever reads it.
 */
using System;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task.CsvExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=CsvExportTask";
        public const string CLASSNAME = "CsvExportTask";
        public const string DISPLAY_NAME_BASE = "Export CSV Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export CSV Task";
        public const string CONTACT_INFO = "Export CSV Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.CsvExportTask.ico";

        /// <summary>
        /// Names the editor type with its assembly's full identity, so the version and token must
        /// match the installed editor.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.CsvExportTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Export relational to CSV file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
