/*
 * Registers an SSIS source for Shopify as a thin ApiSource subclass that fixes its toolbox
 * metadata and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Shopify Source",
        Description = "Read data from Shopify.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.ShopifySource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ShopifySource : ApiSource.ApiSource
    {
        /// <summary>
        /// The provider is set in the constructor body, after the ApiSource constructor has run, so
        /// it replaces any base default.
        /// </summary>
        public ShopifySource() : base("Shopify Source", "Read data from Shopify.", "ShopifySource") { DefaultProvider = ApiProvider.Shopify; }
    }
}
