/*
 * Supplies the compile-time identity of the YouTube read adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.YoutubeSource
{
	public static class Consts
	{
		public const string CLASSNAME = "YoutubeSource";
		public const string DISPLAY_NAME_BASE = "YouTube Source";
		public const string DESCRIPTION = "Read data from YouTube.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS YouTube Source";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		/// <summary>
		/// Matches the YouTube destination's provider. A const enum value is compiled into each
		/// reader, so changing it needs those readers rebuilt.
		/// </summary>
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Youtube; //Default API Type
		public const string HELP_URL = "https://vendor.example/api/integration-hub/youtube-connector/help/ssis/getting-started/";
	}
}
