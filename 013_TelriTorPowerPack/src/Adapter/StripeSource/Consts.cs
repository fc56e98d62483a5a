/*
 * Supplies the compile-time identity of the Stripe read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.StripeSource
{
	public static class Consts
	{
		public const string CLASSNAME = "StripeSource";
		public const string DISPLAY_NAME_BASE = "Stripe Source";
		public const string DESCRIPTION = "Read data from Stripe.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Stripe Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Same provider as the Stripe destination. As a const, the value is copied into readers
		/// when they compile, so changing it needs those readers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Stripe; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/stripe-connector/help/ssis/getting-started/";
	}
}
