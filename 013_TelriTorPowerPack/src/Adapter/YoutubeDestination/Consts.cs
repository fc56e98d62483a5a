/*
 * Supplies the compile-time identity of the YouTube write adapter: class and display names,
 * description, icon resource name, UI type name, default API provider and help address.
 */
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.YoutubeDestination
{
	public static class Consts
	{
		public const string CLASSNAME = "YoutubeDestination";
		public const string DISPLAY_NAME_BASE = "YouTube Destination";
		public const string DESCRIPTION = "Write data to YouTube.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS YouTube Destination";
		/// <summary>
		/// CLASSNAME is folded in, giving a resource name that ends in
		/// Api.Adapter.YoutubeDestination.ico. A renamed CLASSNAME needs a matching embedded icon.
		/// </summary>
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter." + CLASSNAME + ".ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.YoutubeDestination.YoutubeDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
		public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Youtube;
		public const string HELP_URL = "https://vendor.example/api/integration-hub/youtube-connector/help/ssis/getting-started/";
	}
}
