/*
 * Constants for the Outlook Mail source, which must be const because they are attribute arguments.
 * ICO_FILE names the icon resource that the attribute points SSIS to.
 */
namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailSource.ico";
        public const string DISPLAY_NAME_BASE = "Outlook Mail Source";

        public const string CLASSNAME = "OutlookMailSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Outlook Mail Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Microsoft Outlook Mail.";
    }
}
