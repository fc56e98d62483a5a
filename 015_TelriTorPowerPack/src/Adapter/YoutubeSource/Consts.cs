/*
 * Constants for the YouTube source, all const because attribute arguments require constants.
 * CLASSNAME keeps the spelling YoutubeSource while the display names use YouTube.
 */
namespace TelriTor.PowerPack.Adapter.YoutubeSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.YoutubeSource.ico";
        public const string DISPLAY_NAME_BASE = "YouTube Source";

        public const string CLASSNAME = "YoutubeSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS YouTube Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from YouTube.";
    }
}
