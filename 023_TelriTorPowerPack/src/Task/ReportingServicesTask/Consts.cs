using TelriTor.PowerPack.ReportingServicesTask;

namespace TelriTor.PowerPack.Task.ReportingServicesTask
{
	public static class Consts
	{
		//External var dictionary entry (grid name or UI category)
		public const string CAT_DD_EXPORT = "DataDriven Export";
		public const string CAT_EMAIL = "Email Settings";
		public const string CAT_SERVER = "Server Report Settings";
		public const string CAT_LOCAL = "Local Report Settings";
		public const string CAT_EXPORT = "Export Settings";

		/// <summary>
		/// Stored with saved task settings; raise only when older saved settings can no longer be
		/// read, since the value is a constant compiled into callers.
		/// </summary>
		public const int CUR_VERSION = 1; //Increment by 1 when backward compatibility is not possible

		//You can do a quick find-replace on below values to make custom task
		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=ReportingServicesTask";
		public const string CLASSNAME = "ReportingServicesTask";
		public const string DISPLAY_NAME_BASE = "Reporting Services Task"; //This is display name in task , component etc and toolbox caption
		public const string DISPLAY_NAME_TOOLBOX = "ZS Reporting Services Task"; //This is display name in task , component etc and toolbox caption
		public const string CONTACT_INFO = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
		/// <summary>
		/// Manifest resource name, which must match the embedded icon's namespace and file path.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.ReportingServicesTask.ico";
		/// <summary>
		/// Assembly-qualified type name resolved by string at design time, so the assembly name,
		/// version and public key token must match the UI assembly exactly or the editor fails to
		/// load.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

		public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";

		public const string DESCRIPTION = "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). Using this task you can Export local or remote SSRS report, run existing subscription etc.";

		/// <summary>
		/// Static fields rather than constants, read when the class is first used; file export is
		/// on and e-mail export off by default.
		/// </summary>
		public static bool DEFAULT_EXPORTASEMAIL = false;
		public static bool DEFAULT_EXPORTASFILE = true;
		public static string DEFAULT_EMAILSUBJECT = SR.DataDriven_Export_default_email_subject;
		public static string DEFAULT_EMAILBODY = SR.DataDriven_Export_default_email_body;
	}
}
