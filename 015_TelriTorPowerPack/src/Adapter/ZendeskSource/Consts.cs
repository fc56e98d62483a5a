/*
 * Constant strings for the Zendesk source that feed its pipeline attribute and base constructor.
 * Attributes accept only constants, so these cannot be made readonly fields.
 */
namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskSource.ico";
        public const string DISPLAY_NAME_BASE = "Zendesk Source";

        public const string CLASSNAME = "ZendeskSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Zendesk Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Zendesk.";
    }
}
