/*
 * Shopify source built on ApiSource. The class adds no members beyond a constructor that sets its
 * identity and default provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    /// <summary>
    /// Raising CurrentVersion makes SSIS call PerformUpgrade for packages saved at a lower version.
    /// This class declares no upgrade handling of its own.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Shopify Source", Description = "Read data from Shopify.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifySource.ico", UITypeName = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ShopifySource : ApiSource.ApiSource
    {
        public ShopifySource()
            : base("ShopifySource", "Read data from Shopify.", "https://telritor.com/links/?id=ssis_powerpack_help&src=ShopifySource")
        {
            // The base constructor has already run by this point.
            DefaultProvider = ApiProvider.Shopify;
        }

    }
}
