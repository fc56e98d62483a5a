/*
 * Constant names, icon resource and editor type for the Shopify source. The toolbox name is what
 * the attribute shows, and the base name is what the constructor passes on.
 */
namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifySource.ico";
        public const string DISPLAY_NAME_BASE = "Shopify Source";

        public const string CLASSNAME = "ShopifySource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Shopify Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Shopify.";
    }
}
