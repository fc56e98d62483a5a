/*
 * Constants for the Smartsheet source. UI_TYPE_NAME appends the shared UI assembly name after a
 * comma, making an assembly-qualified type name for the editor.
 */
namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetSource.ico";
        public const string DISPLAY_NAME_BASE = "Smartsheet Source";

        public const string CLASSNAME = "SmartsheetSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Smartsheet Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Smartsheet.";
    }
}
