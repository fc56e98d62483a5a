/*
 * Supplies the compile-time identity of the Shopify write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ShopifyDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "ShopifyDestination";
		public const string DISPLAY_NAME_BASE = "Shopify Destination";
		public const string DESCRIPTION = "Write data to Shopify.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Shopify Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		/// <summary>
		/// Assembly-qualified type name stored as text. The compiler does not confirm the UI class
		/// exists, so it needs a manual update if that class is renamed or moved.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ShopifyDestination.ShopifyDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Shopify; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/shopify-connector/help/ssis/getting-started/";
	}
}
