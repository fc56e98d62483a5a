/*
 * Supplies the compile-time identity of the SharePoint Online read adapter: class and display
 * names, description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.SharePointSource
{
	public static class Consts
	{
		public const string CLASSNAME = "SharePointSource";
		public const string DISPLAY_NAME_BASE = "SharePoint Online Source";
		public const string DESCRIPTION = "Read data from SharePoint Online.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS SharePoint Online Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SharePointSource.SharePointSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Same provider as the SharePoint destination. Being const, the value is copied into
		/// readers at their compile time, so changing it needs them rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.SharePoint; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/sharepoint-connector/help/ssis/getting-started/";
	}
}
