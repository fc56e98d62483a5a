/*
 * Editor for a Youtube destination component, built on ApiDestinationUI. It passes
 * ApiProvider.Youtube to the base constructor and overrides only the display details.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.YoutubeDestination
{
    public class YoutubeDestinationUI : ApiDestinationUI
    {
        public YoutubeDestinationUI() : base(ApiProvider.Youtube)
        {
        }

        /// <summary>
        /// Replaces the base values. helpFile appends the relative page to helpPath, giving
        /// helpPath + "/Destinations/YoutubeDestination.htm", and the icon name is fixed here as
        /// the Youtube one.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "YoutubeDestination";
            displayName = "Youtube Destination";
            description = "Use Youtube data including video details, donwload videos, query youtube anlytics and much more.";
            icoFile = "TelriTor.PowerPack.Adapter.Youtube.ico";
            helpFile = helpPath + "/Destinations/YoutubeDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
