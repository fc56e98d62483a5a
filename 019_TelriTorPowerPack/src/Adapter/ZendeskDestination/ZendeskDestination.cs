namespace TelriTor.PowerPack.Adapter.ZendeskDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Zendesk Destination", Description = "Write data to Zendesk.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.ZendeskDestination.ZendeskDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class ZendeskDestination : ApiDestination
    {
        public ZendeskDestination()
            : base(
                ZendeskConst.COMP_NAME,
                ZendeskConst.COMP_CONTACT_INFO,
                ZendeskConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.Zendesk;
        }
    }
}
