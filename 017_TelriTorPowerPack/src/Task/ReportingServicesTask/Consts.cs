/*
 * Gathers the fixed values the reporting services task shares: category labels for grouping
 * settings, an integer version number, display, help and contact text, resource and UI type names,
 * a default report server address, and default export and email settings.
 */
using TelriTor.PowerPack.Task.ReportingServicesTask;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    public static class Consts
    {
        public const string CAT_DD_EXPORT = "DataDriven Export";
        public const string CAT_EMAIL = "Email Settings";
        public const string CAT_SERVER = "Server Report Settings";
        public const string CAT_LOCAL = "Local Report Settings";
        public const string CAT_EXPORT = "Export Settings";
        /// <summary>
        /// Being const, this integer is copied into any calling assembly at compile time, so
        /// changing it needs those callers rebuilt.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=ReportingServicesTask";
        public const string CLASSNAME = "ReportingServicesTask";
        public const string DISPLAY_NAME_BASE = "Reporting Services Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Reporting Services Task";
        public const string CONTACT_INFO = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico";
        /// <summary>
        /// Assembly-qualified type name: loading the type by this name only resolves if version,
        /// culture and public key token match the built assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";
        public const string DESCRIPTION = "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). Using this task you can Export local or remote SSRS report, run existing subscription etc.";
        /// <summary>
        /// These defaults are static fields rather than const, so they are read at run time and any
        /// assignment changes them for every reader in the process.
        /// </summary>
        public static bool DEFAULT_EXPORTASEMAIL = false;
        public static bool DEFAULT_EXPORTASFILE = true;
        public static string DEFAULT_EMAILSUBJECT = "XXX";
        public static string DEFAULT_EMAILBODY = "YYY";

    }
}
