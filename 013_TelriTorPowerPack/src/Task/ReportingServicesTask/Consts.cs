/*
 * Fixed names, category labels, display text and default settings for a report export task, all
 * held as members of one static class with no logic of its own.
 */
namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    public static class Consts
    {
        /// <summary>
        /// Changing any of these const values means recompiling the code that uses them, because C#
        /// copies const values into each referencing assembly.
        /// </summary>
        public const string CAT_DD_EXPORT = "DataDriven Export";
        public const string CAT_EMAIL = "Email Settings";
        public const string CAT_SERVER = "Server Report Settings";
        public const string CAT_LOCAL = "Local Report Settings";
        public const string CAT_EXPORT = "Export Settings";
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://www.vendor.example/links/?id=ssis_powerpack_help&src=ReportingServicesTask";
        public const string CLASSNAME = "ReportingServicesTask";
        public const string DISPLAY_NAME_BASE = "Reporting Services Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Reporting Services Task";
        public const string CONTACT_INFO = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico";
        /// <summary>
        /// This string is an assembly-qualified type name, so type loading resolves only if the
        /// name, assembly, version, culture and public key token all match exactly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        
        public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";

        public const string DESCRIPTION = "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). Using this task you can Export local or remote SSRS report, run existing subscription etc.";

        /// <summary>
        /// Unlike the consts above, these are plain static fields: they are read at run time and
        /// any code can reassign them.
        /// </summary>
        public static bool DEFAULT_EXPORTASEMAIL = false;
        public static bool DEFAULT_EXPORTASFILE = true;
        /// <summary>
        /// The percent-wrapped tokens are stored here as literal text.
        /// </summary>
        public static string DEFAULT_EMAILSUBJECT = "Report %reportPath% generated at %finishTime%";
        public static string DEFAULT_EMAILBODY = "Report %reportPath% generated successfully!";
    }
}
