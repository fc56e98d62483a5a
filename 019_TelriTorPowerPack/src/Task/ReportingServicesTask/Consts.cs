/*
 * Holds the fixed strings and default settings for a Reporting Services task: property category
 * labels, component identity text, a default server endpoint, and starting export and email
 * choices.
 */
namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
    public static class Consts
    {
        //Categories
        public const string CAT_DD_EXPORT = "DataDriven Export";
        public const string CAT_EMAIL = "Email Settings";
        public const string CAT_SERVER = "Server Report Settings";
        public const string CAT_LOCAL = "Local Report Settings";
        public const string CAT_EXPORT = "Export Settings";


        public const int CUR_VERSION = 1; //Init Version

        //Common Support Link
        public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=ReportingServicesTask";

        //Component Infrormation
        public const string CLASSNAME = "ReportingServicesTask";
        public const string DISPLAY_NAME_BASE = "Reporting Services Task";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Reporting Services Task";
        public const string CONTACT_INFO = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico";
        /// <summary>
        /// Assembly-qualified type name giving type, assembly, version, culture and public key
        /// token, so the UI class can be resolved by name from a separate assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        /// <summary>
        /// The default endpoint is on the local machine, so a report server on another host must be
        /// set explicitly.
        /// </summary>
        public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";
        //Default Values
        public const string DESCRIPTION = "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). Using this task you can Export local or remote SSRS report, run existing subscription etc.";
        /// <summary>
        /// With these two defaults, a new task exports to a file and sends no email.
        /// </summary>
        public static bool DEFAULT_EXPORTASEMAIL = false;
        public static bool DEFAULT_EXPORTASFILE = true;
        /// <summary>
        /// These two values come from a method call, which a const cannot hold, so they are static
        /// fields set when the class is initialized.
        /// </summary>
        public static string DEFAULT_EMAILSUBJECT = @"Pentaho Report Email"._dc(37038);
        public static string DEFAULT_EMAILBODY = @"Please see the attached reports"._dc(37105);
    }
}
