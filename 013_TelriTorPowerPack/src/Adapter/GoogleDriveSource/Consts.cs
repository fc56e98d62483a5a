/*
 * Supplies the fixed identity of the Google Drive read adapter as compile-time constants: class
 * and display names, description, icon resource name, UI type name, default API provider and help
 * address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
	public static class Consts
	{
		public const string CLASSNAME = "GoogleDriveSource";
		public const string DISPLAY_NAME_BASE = "Google Drive Source";
		public const string DESCRIPTION = "Read data from Google Drive.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Google Drive Source";
		/// <summary>
		/// CLASSNAME is folded in at compile time, so the resource name ends in
		/// Api.Adapter.GoogleDriveSource.ico, and renaming CLASSNAME needs a matching embedded
		/// icon.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleDrive;
		public const string HELP_URL = "https://vendor.example/api/integration-hub/google-drive-connector/help/ssis/getting-started/";
	}
}
