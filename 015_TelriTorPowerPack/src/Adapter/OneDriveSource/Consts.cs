/*
 * Constants for the OneDrive source: attribute values that must be compile-time constants, plus
 * the base display name and class name given to the base constructor.
 */
namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.OneDriveSource.ico";
        public const string DISPLAY_NAME_BASE = "OneDrive Source";

        public const string CLASSNAME = "OneDriveSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS OneDrive Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Microsoft OneDrive.";
    }
}
