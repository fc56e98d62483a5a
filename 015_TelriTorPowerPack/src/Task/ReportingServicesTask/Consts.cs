/*
 * Shared constants and defaults for the reporting services task: settings category labels, a
 * version number, display and contact text, help and icon resource names, a UI type reference, a
 * default report server address, and default export and email settings.
 */
using System;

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
		/// A const int, so callers compiled against it embed the value 1 and must be rebuilt to see
		/// a change.
		/// </summary>
		public const int CUR_VERSION = 1;
		public const string HELP_URL = "https://vendor.example/links/?id=ssis_powerpack_help&src=" + "ReportingServicesTask";
		public const string CLASSNAME = "ReportingServicesTask";
		public const string DISPLAY_NAME_BASE = "Reporting Services Task";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Reporting Services Task";
		public const string CONTACT_INFO = "Reporting Services Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
		/// <summary>
		/// Built by concatenating literals, which C# folds at compile time, so the result is still
		/// a const.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task." + "ReportingServicesTask.ico";
		/// <summary>
		/// Assembly-qualified type name that pins a version and public key token, so it resolves
		/// only against that exact strong-named assembly.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.ReportingServicesTaskUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const string DEFAULT_REPORTSERVICEURL = "http://localhost/reportserver";
		public const string DESCRIPTION = "Perform various tasks related to Microsoft Reporting Services (i.e. SSRS). Using this task you can Export local or remote SSRS report, run existing subscription etc.";
		/// <summary>
		/// Static fields rather than consts, so they can be reassigned at run time and readers see
		/// the current value.
		/// </summary>
		public static bool DEFAULT_EXPORTASEMAIL = false;
		public static bool DEFAULT_EXPORTASFILE = true;
		/// <summary>
		/// These two have no initializer and stay null until assigned.
		/// </summary>
		public static string DEFAULT_EMAILSUBJECT;
		public static string DEFAULT_EMAILBODY;
	}
}
