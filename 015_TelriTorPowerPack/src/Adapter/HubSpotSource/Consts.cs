/*
 * Constant strings for the HubSpot source, const so the DtsPipelineComponent attribute can take
 * them as arguments. CLASSNAME goes to the base constructor alongside the base display name.
 */
namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotSource.ico";
        public const string DISPLAY_NAME_BASE = "HubSpot Source";

        public const string CLASSNAME = "HubSpotSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS HubSpot Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from HubSpot.";
    }
}
