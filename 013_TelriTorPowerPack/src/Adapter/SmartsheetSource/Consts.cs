/*
 * Supplies the compile-time identity of the Smartsheet read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
	public static class Consts
	{
		public const string CLASSNAME = "SmartsheetSource";
		public const string DISPLAY_NAME_BASE = "Smartsheet Source";
		public const string DESCRIPTION = "Read data from Smartsheet.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Smartsheet Source";
		/// <summary>
		/// CLASSNAME is concatenated in at compile time, so the resource name ends in
		/// Api.Adapter.SmartsheetSource.ico. Renaming CLASSNAME changes which icon is named.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Smartsheet; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/smartsheet-connector/help/ssis/getting-started/";
	}
}
