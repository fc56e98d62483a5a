/*
 * Constant strings for the Google Ads source. DISPLAY_NAME_TOOLBOX becomes the attribute's
 * DisplayName and DISPLAY_NAME_BASE is passed to the base constructor, and the partial class may
 * be extended by other declarations.
 */
namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    public static partial class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsSource.ico";
        public const string DISPLAY_NAME_BASE = "Google Ads Source";

        public const string CLASSNAME = "GoogleAdsSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Ads Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Google Ads.";
    }
}
