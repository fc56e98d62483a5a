/*
 * Registers a Shopify variant of the API source adapter. It reuses ApiSource as is, with its own
 * names, icon and editor type, and presets the Shopify provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    [DtsPipelineComponent(
        DisplayName="ZS Shopify Source",
        Description = "Read data from Shopify.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifySource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ShopifySource : ApiSource.ApiSource
    {
        /// <summary>
        /// Passes Shopify resource strings and the full type name into ApiSource's shared
        /// constructor.
        /// </summary>
        public ShopifySource()
            : base(Resources.ShopifySourceName, Resources.ShopifySourceDesc, typeof(ShopifySource).FullName)
        {
            // Set after base construction, giving new components the Shopify provider from the
            // start.
            DefaultProvider = ApiProvider.Shopify;

        }
    }
}
