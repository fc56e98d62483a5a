/*
 * Constants for the Google Drive source. UI_TYPE_NAME joins the editor's type name and the shared
 * UI assembly name with a comma into an assembly-qualified name.
 */
namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveSource.ico";
        public const string DISPLAY_NAME_BASE = "Google Drive Source";

        public const string CLASSNAME = "GoogleDriveSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google Drive Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Google Drive.";
    }
}
