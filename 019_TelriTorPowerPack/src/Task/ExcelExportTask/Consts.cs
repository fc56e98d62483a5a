/*
 * Holds the identity constants for the Excel export task, in the same layout as the other export
 * tasks: version, class name, display names, contact text, help link, icon resource name, designer
 * type name and description. The toolbox name is the base name with "ZS " in front, and the help
 * link and icon name both embed CLASSNAME.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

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
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ExcelExportTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Matches the CSV export task's description word for word except for the file type named.
        /// </summary>
        public const string DESCRIPTION = "Export relational to Excel file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
