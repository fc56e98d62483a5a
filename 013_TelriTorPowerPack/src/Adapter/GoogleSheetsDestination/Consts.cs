/*
 * Supplies the compile-time identity of the Google Sheets write adapter: names, description, icon
 * resource, UI type name, default provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleSheetsDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "GoogleSheetsDestination";
		public const string DISPLAY_NAME_BASE = "Google Sheets Destination";
		public const string DESCRIPTION = "Write data to Google Sheets.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Google Sheets Destination";
		/// <summary>
		/// Ends in Api.Adapter.GoogleSheetsDestination.ico because CLASSNAME is concatenated in, so
		/// a renamed CLASSNAME needs an embedded icon of the new name.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		/// <summary>
		/// Assembly-qualified type name held as plain text, so the compiler never checks that the
		/// named UI class exists.
		/// </summary>
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleSheetsDestination.GoogleSheetsDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// The Google Sheets provider, as the source's; the source and the destination must agree.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleSheets;
		public const string HELP_URL = "https://vendor.example/api/integration-hub/google-sheets-connector/help/ssis/getting-started/";
	}
}
