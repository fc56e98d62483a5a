/*
 * Holds the identity constants for the JSON export task: version, class name, display names,
 * contact text, help link, icon resource name, assembly-qualified designer type name and
 * description. The toolbox name is the base name with "ZS " in front, and both the help link and
 * the icon name embed CLASSNAME, so a rename touches all three.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

namespace TelriTor.PowerPack.Task.JsonExportTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=JsonExportTask";
        public const string CLASSNAME = "JsonExportTask";
        public const string DISPLAY_NAME_BASE = "Export JSON Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Export JSON Task";
        public const string CONTACT_INFO = "Export JSON Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.JsonExportTask.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.JsonExportTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Unlike the CSV and Excel texts, this one names a relational source example. The
        /// remainder matches them apart from the file type.
        /// </summary>
        public const string DESCRIPTION = "Export data from relational source (e.g. SQL Server) to JSON file(s). You can export multiple tables or queries, You may use patterns to export objects dynamically. You can split, compress, suffix timestamp";
    }
}
