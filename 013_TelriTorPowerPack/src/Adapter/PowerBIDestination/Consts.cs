/*
 * Supplies the compile-time identity of the Power BI write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.PowerBIDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "PowerBIDestination";
		public const string DISPLAY_NAME_BASE = "Power BI Destination";
		public const string DESCRIPTION = "Write data to Power BI.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Power BI Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.PowerBIDestination.PowerBIDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Same provider as the Power BI source. As a const, the value is copied into any reader
		/// when it compiles, so changing it needs those readers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.PowerBI;
		public const string HELP_URL = "https://vendor.example/api/integration-hub/powerbi-connector/help/ssis/getting-started/";
	}
}
