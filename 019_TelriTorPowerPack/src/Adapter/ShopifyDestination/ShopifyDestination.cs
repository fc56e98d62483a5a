namespace TelriTor.PowerPack.Adapter.ShopifyDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Shopify Destination", Description = "Write data to Shopify.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifyDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.ShopifyDestination.ShopifyDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class ShopifyDestination : ApiDestination
    {
        public ShopifyDestination()
            : base(
                  ShopifyConst.COMP_NAME,
                  ShopifyConst.COMP_CONTACT_INFO,
                  ShopifyConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.Shopify;
        }
    }
}
