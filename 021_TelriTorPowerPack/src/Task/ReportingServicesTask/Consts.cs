/*
 * Holds the fixed text and default values for the Reporting Services task. ErrMsgConsts supplies
 * the task's name for its events and the setting labels used in validation messages. Consts
 * supplies property-grid categories, display and toolbox names, help and contact text, the icon
 * and designer type names, and defaults for a new task. The two classes meet where the default
 * task name reuses the display-name base.
 */
using System;
using System.Threading.Tasks;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    /// <summary>
    /// Fixed settings shared by the Reporting Services task: property-grid category labels, display
    /// and toolbox names, help link, icon and designer references, and defaults for a new task.
    /// </summary>
    /// <summary>
    /// The task's name in its events and log, and the labels of the settings its validation names
    /// (in no part; written from the task).
    /// </summary>
    public static class ErrMsgConsts
    {
        public const string DEFAULT_ISV_NAME = "ZS Reporting Services Task";
        /// <summary>
        /// This const refers to another const, so the compiler copies the value in; assemblies
        /// compiled against it keep the old text until they are rebuilt.
        /// </summary>
        public const string DEFAULT_TASK_NAME = Consts.DISPLAY_NAME_BASE;
        public const string VALIDATION_FAILED = "Validation failed";
        public const string REPORTS_PARAMETERS = "Report Parameters";
        public const string REPORTING_PATH = "Report Path";
        public const string REPORT_SERVICE_URL = "Report Service URL";
        public const string EXPORT_FILE_PATH = "Export File Path";
        public const string CONNECTION_STRINGS = "Dataset Connection Strings";
        public const string DATASET_QUERIES = "Dataset Queries";
        public const string DATASET_NAMES = "Dataset Names";
        public const string EMAIL_FROM = "Email From";
        public const string EMAIL_TO = "Email To";
        public const string EMAIL_CC = "Email Cc";
        public const string EMAIL_BCC = "Email Bcc";
        public const string EMAIL_BODY = "Email Body";
        public const string EMAIL_SUBJECT = "Email Subject";
    }

    public static class Consts
    {
        public const string CAT_DD_EXPORT = "DataDriven Export";
        public const string CAT_EMAIL = "Email Settings";
        public const string CAT_SERVER = "Server Report Settings";
        public const string CAT_LOCAL = "Local Report Settings";
        public const string CAT_EXPORT = "Export Settings";
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=ReportingServicesTask";
        public const string CLASSNAME = "ReportingServicesTask";
        public const string DISPLAY_NAME_BASE = "Reporting Services Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Reporting Services Task";
        public const string CONTACT_INFO = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico";
        /// <summary>
        /// This is an assembly-qualified type name: the type name, then the assembly's name,
        /// version, culture and key token, separated by commas. A lookup by this string only
        /// matches if every part agrees with the designer assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";
        public const string DESCRIPTION = "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). Using this task you can Export local or remote SSRS report, run existing subscription etc.";

        /// <summary>
        /// The defaults from here down are static fields rather than const, so they are read at run
        /// time and can be reassigned.
        /// </summary>
        public static bool DEFAULT_EXPORTASEMAIL = false;
        public static bool DEFAULT_EXPORTASFILE = true;
        public static string DEFAULT_EMAILSUBJECT = "SQL Server Reporting Services Report: <%=@ReportPath%> - <%=@ReportName%>";
        public static string DEFAULT_EMAILBODY = "SQL Server Reporting Services Report: <%=@ReportPath%> - <%=@ReportName%>\r\n\r\nReport Server URL: <%=@ServerUrl%>\r\n\r\nReport data as of: <%=@ExecutionDate%>";
    }
}
