/*
 * Supplies the compile-time identity of the OneDrive read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
	public static class Consts
	{
		public const string CLASSNAME = "OneDriveSource";
		public const string DISPLAY_NAME_BASE = "OneDrive Source";
		public const string DESCRIPTION = "Read data from Microsoft OneDrive.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS OneDrive Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Same provider as the OneDrive destination. Being const, the value is compiled into any
		/// reader, so changing it needs those readers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.OneDrive; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/onedrive-connector/help/ssis/getting-started/";
	}
}
