/*
 * Supplies the compile-time identity of the Shopify read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
	public static class Consts
	{
		public const string CLASSNAME = "ShopifySource";
		public const string DISPLAY_NAME_BASE = "Shopify Source";
		public const string DESCRIPTION = "Read data from Shopify.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Shopify Source";
		/// <summary>
		/// CLASSNAME is folded in, giving a resource name that ends in
		/// Api.Adapter.ShopifySource.ico. A renamed CLASSNAME needs a matching embedded icon.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Shopify; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/shopify-connector/help/ssis/getting-started/";
	}
}
