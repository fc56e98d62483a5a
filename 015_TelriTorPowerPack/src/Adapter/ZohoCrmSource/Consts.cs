/*
 * Constants for the Zoho CRM source. The toolbox display name feeds the attribute, while the base
 * display name and class name feed the base constructor.
 */
namespace TelriTor.PowerPack.Adapter.ZohoCrmSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ZohoCrmSource.ico";
        public const string DISPLAY_NAME_BASE = "Zoho CRM Source";

        public const string CLASSNAME = "ZohoCrmSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Zoho CRM Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ZohoCrmSource.ZohoCrmSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Zoho CRM.";
    }
}
