/*
 * Supplies the compile-time identity of the Google Sheets read adapter: names, description, icon
 * resource, UI type name, default provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleSheetsSource
{
	public static class Consts
	{
		public const string CLASSNAME = "GoogleSheetsSource";
		public const string DISPLAY_NAME_BASE = "Google Sheets Source";
		public const string DESCRIPTION = "Read data from Google Sheets.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Google Sheets Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleSheetsSource.GoogleSheetsSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Holds the ApiProvider.Google member, while the Google Sheets destination's constant
		/// holds ApiProvider.GoogleSheets. The help address matches the destination's.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Google; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/google-sheets-connector/help/ssis/getting-started/";
	}
}
