/*
 * Holds the fixed strings and defaults of the Reporting Services task. These cover settings
 * category names, display and toolbox names, the icon resource and editor type names, the default
 * report server address, and defaults for emailing or filing exported reports.
 */
namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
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


        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico";//TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico
        /// <summary>
        /// Assembly-qualified type name in the comma-separated form that Type.GetType accepts:
        /// type, assembly, version, culture and public key token.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";
        public const string DESCRIPTION =
            "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). " +
            "Using this task you can Export local or remote SSRS report, run existing subscription etc.";


        /// <summary>
        /// Unlike the const members above, these defaults are static fields, so they can be
        /// reassigned at run time. By default, export goes to a file rather than to email.
        /// </summary>
        public static bool DEFAULT_EXPORTASEMAIL = false;
        public static bool DEFAULT_EXPORTASFILE = true;
        public static string DEFAULT_EMAILSUBJECT = "#[User:PackageName]";
        /// <summary>
        /// {0} is a composite-format placeholder, so the body needs string.Format with one
        /// argument. For example, 3 gives "Processed 3 item(s)!".
        /// </summary>
        public static string DEFAULT_EMAILBODY = @"Export Result for package '#[User::PackageName]'" + "\n\n" + "Processed {0} item(s)!";


    }
}
