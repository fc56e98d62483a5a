/*
 * Supplies the compile-time identity of the Jira Cloud write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.JiraDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "JiraDestination";
		public const string DISPLAY_NAME_BASE = "Jira Cloud Destination";
		public const string DESCRIPTION = "Write data to Jira Cloud.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Jira Cloud Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		/// <summary>
		/// Assembly-qualified type name kept as text, so the compiler does not verify it. It must
		/// change together with the UI class's namespace, name or assembly.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.JiraDestination.JiraDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Jira; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/jira-connector/help/ssis/getting-started/";
	}
}
