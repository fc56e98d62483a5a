/*
 * Declares a pipeline source adapter for Shopify that reuses the generic ApiSource component,
 * differing only in designer metadata and default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    /// <summary>
    /// The editor type name must match a real type in the UI assembly, or the designer cannot open
    /// this component.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Shopify Source",
       Description = "Read data from Shopify.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifySource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ShopifySource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public ShopifySource() : base(Consts.CLASSNAME, HelpLinks.ShopifySource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.Shopify;
        }
    }
}
