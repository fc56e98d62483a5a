using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ShopifyDestination
{
    public class ShopifyDestinationUI : ApiDestinationUI
    {
        public ShopifyDestinationUI() : base(ApiProvider.Shopify)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ShopifyDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>ShopifyDestination */
            displayName = "Shopify Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Shopify Store in seamless manner. Create account upstream and topstream leads accounts, Update or list Accounts, Invoices & many other type of records.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.shopify.ico";
            helpFile = helpPath + "/Destinations/ShopifyDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
