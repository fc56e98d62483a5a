/*
 * Holds the identity constants for the CSV export task: version, class name, base and toolbox
 * display names, contact text, help link, embedded icon resource name, assembly-qualified designer
 * type name and description. The help link and the icon resource name both contain the class name,
 * so renaming the task touches all three strings.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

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
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.CsvExportTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The user-facing summary: exports several tables or queries, with name patterns, file
        /// splitting, compression and timestamp suffixes.
        /// </summary>
        public const string DESCRIPTION = "Export relational to CSV file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
