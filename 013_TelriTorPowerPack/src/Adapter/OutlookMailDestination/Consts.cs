/*
 * Supplies the compile-time identity of the Outlook Mail write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.OutlookMailDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "OutlookMailDestination";
		public const string DISPLAY_NAME_BASE = "Outlook Mail Destination";
		public const string DESCRIPTION = "Write data to Microsoft Outlook Mail.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Outlook Mail Destination";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		/// <summary>
		/// Assembly-qualified UI type name held as text. The compiler does not check it, so it must
		/// be kept in step with the UI class's namespace, name and assembly by hand.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OutlookMailDestination.OutlookMailDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.OutlookMail; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/outlook-mail-connector/help/ssis/getting-started/";
	}
}
