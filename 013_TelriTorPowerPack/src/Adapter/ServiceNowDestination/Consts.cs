/*
 * Supplies the compile-time identity of the ServiceNow write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ServiceNowDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "ServiceNowDestination";
		public const string DISPLAY_NAME_BASE = "ServiceNow Destination";
		public const string DESCRIPTION = "Write data to ServiceNow.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS ServiceNow Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		/// <summary>
		/// Assembly-qualified UI type name kept as plain text, so no compiler check ties it to the
		/// UI class. It must be edited if that class moves or is renamed.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ServiceNowDestination.ServiceNowDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ServiceNow; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/servicenow-connector/help/ssis/getting-started/";
	}
}
