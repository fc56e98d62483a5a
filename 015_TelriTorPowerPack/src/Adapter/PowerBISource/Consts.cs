/*
 * Constants for the Power BI source. DISPLAY_NAME_TOOLBOX feeds the attribute, DISPLAY_NAME_BASE
 * and CLASSNAME feed the base constructor, and UI_TYPE_NAME names the editor type.
 */
namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBISource.ico";
        public const string DISPLAY_NAME_BASE = "Power BI Source";

        public const string CLASSNAME = "PowerBISource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Power BI Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Power BI.";
    }
}
