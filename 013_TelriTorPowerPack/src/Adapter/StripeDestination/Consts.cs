/*
 * Supplies the compile-time identity of the Stripe write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.StripeDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "StripeDestination";
		public const string DISPLAY_NAME_BASE = "Stripe Destination";
		public const string DESCRIPTION = "Write data to Stripe.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Stripe Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		/// <summary>
		/// Assembly-qualified UI type name held as text, so the compiler does not check it. It must
		/// change along with the UI class's namespace, name or assembly.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.StripeDestination.StripeDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Stripe;
		public const string HELP_URL = "https://vendor.example/api/integration-hub/stripe-connector/help/ssis/getting-started/";
	}
}
