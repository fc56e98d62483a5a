/*
 * Supplies the compile-time identity of the HubSpot write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.HubSpotDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "HubSpotDestination";
		public const string DISPLAY_NAME_BASE = "HubSpot Destination";
		public const string DESCRIPTION = "Write data to HubSpot.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS HubSpot Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.HubSpotDestination.HubSpotDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Same provider as the HubSpot source. As a const, the value is compiled into code that
		/// reads it, so changing it needs those callers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.HubSpot; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/hubspot-connector/help/ssis/getting-started/";
	}
}
