/*
 * Supplies the compile-time identity of the SharePoint Online write adapter: class and display
 * names, description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.SharePointDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "SharePointDestination";
		public const string DISPLAY_NAME_BASE = "SharePoint Online Destination";
		public const string DESCRIPTION = "Write data to SharePoint Online.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS SharePoint Online Destination";
		/// <summary>
		/// CLASSNAME is concatenated in at compile time, giving a resource name ending in
		/// Api.Adapter.SharePointDestination.ico. Renaming CLASSNAME changes the icon that is
		/// named.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SharePointDestination.SharePointDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.SharePoint; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/sharepoint-connector/help/ssis/getting-started/";
	}
}
