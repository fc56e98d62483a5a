/*
 * Supplies the compile-time identity of the Power BI read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
	public static class Consts
	{
		public const string CLASSNAME = "PowerBISource";
		public const string DISPLAY_NAME_BASE = "Power BI Source";
		public const string DESCRIPTION = "Read data from Power BI.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Power BI Source";
		/// <summary>
		/// CLASSNAME is folded in, so the resource name ends in Api.Adapter.PowerBISource.ico, and
		/// renaming CLASSNAME needs an icon of the new name.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.PowerBI; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/powerbi-connector/help/ssis/getting-started/";
	}
}
