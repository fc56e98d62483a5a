/*
 * Constants for the Dropbox source. The toolbox name, icon and UI type go into its attribute and
 * DISPLAY_NAME_BASE into the base constructor, and partial lets other declarations extend the
 * class.
 */
namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    public static partial class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxSource.ico";
        public const string DISPLAY_NAME_BASE = "Dropbox Source";

        public const string CLASSNAME = "DropBoxSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Dropbox.";
    }
}
