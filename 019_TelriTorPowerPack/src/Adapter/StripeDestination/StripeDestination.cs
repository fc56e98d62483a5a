namespace TelriTor.PowerPack.Adapter.StripeDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Stripe Destination", Description = "Write data to Stripe.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.StripeDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.StripeDestination.StripeDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class StripeDestination : ApiDestination
    {
        public StripeDestination()
            : base(
                  StripeConst.COMP_NAME,
                  StripeConst.COMP_CONTACT_INFO,
                  StripeConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.Stripe;
        }
    }
}
