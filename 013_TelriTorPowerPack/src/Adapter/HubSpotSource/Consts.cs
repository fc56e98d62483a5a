/*
 * Supplies the compile-time identity of the HubSpot read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
	public static class Consts
	{
		public const string CLASSNAME = "HubSpotSource";
		public const string DISPLAY_NAME_BASE = "HubSpot Source";
		public const string DESCRIPTION = "Read data from HubSpot.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS HubSpot Source";
		/// <summary>
		/// CLASSNAME is concatenated in at compile time, giving a resource name that ends in
		/// Api.Adapter.HubSpotSource.ico. Renaming CLASSNAME changes which icon is named.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.HubSpot; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/hubspot-connector/help/ssis/getting-started/";
	}
}
