/*
 * Supplies the compile-time identity of the ServiceNow read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
	public static class Consts
	{
		public const string CLASSNAME = "ServiceNowSource";
		public const string DISPLAY_NAME_BASE = "ServiceNow Source";
		public const string DESCRIPTION = "Read data from ServiceNow.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS ServiceNow Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Matches the ServiceNow destination's provider. A const enum value is compiled into its
		/// readers, so changing it needs those readers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ServiceNow; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/servicenow-connector/help/ssis/getting-started/";
	}
}
