/*
 * Constants for the Zoom source, compile-time so the DtsPipelineComponent attribute can use them.
 * UI_TYPE_NAME names the editor type and its assembly.
 */
namespace TelriTor.PowerPack.Adapter.ZoomSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ZoomSource.ico";
        public const string DISPLAY_NAME_BASE = "Zoom Source";

        public const string CLASSNAME = "ZoomSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Zoom Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ZoomSource.ZoomSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Zoom.";
    }
}
