/*
 * Supplies the compile-time identity of the Outlook Mail read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
	public static class Consts
	{
		public const string CLASSNAME = "OutlookMailSource";
		public const string DISPLAY_NAME_BASE = "Outlook Mail Source";
		public const string DESCRIPTION = "Read data from Microsoft Outlook Mail.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Outlook Mail Source";
		/// <summary>
		/// CLASSNAME is concatenated in at compile time, giving a resource name that ends in
		/// Api.Adapter.OutlookMailSource.ico. A renamed CLASSNAME needs a matching icon.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.OutlookMail; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/outlook-mail-connector/help/ssis/getting-started/";
	}
}
