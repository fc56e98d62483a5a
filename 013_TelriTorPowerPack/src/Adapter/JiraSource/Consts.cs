/*
 * Supplies the compile-time identity of the Jira Cloud read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.JiraSource
{
	public static class Consts
	{
		public const string CLASSNAME = "JiraSource";
		public const string DISPLAY_NAME_BASE = "Jira Cloud Source";
		public const string DESCRIPTION = "Read data from Jira Cloud.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Jira Cloud Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.JiraSource.JiraSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Matches the Jira destination's provider. A const enum value is copied into callers when
		/// they compile, so editing it needs those callers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Jira; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/jira-connector/help/ssis/getting-started/";
	}
}
