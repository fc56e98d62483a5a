/*
 * Editor for a Shopify source component. Pages, preview and form come from ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    public class ShopifySourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.Shopify, which GetPages sets on the general settings
        /// page.
        /// </summary>
        public ShopifySourceUI() : base(ApiProvider.Shopify)
        {
        }

        /// <summary>
        /// GetClassName returns "ShopifySource" from here. The icon is shared with the Shopify
        /// destination.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ShopifySource";
            displayName = "Shopify Source";
            description = "Connect and read Shopify Store data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.shopify.ico";
            helpFile = helpPath + "/Destinations/ShopifyDestination.htm";
        }
    }
}
