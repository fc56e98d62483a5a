namespace TelriTor.PowerPack.Adapter.HubSpotDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO HubSpot Destination", Description = "Write data to HubSpot.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.HubSpotDestination.HubSpotDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class HubSpotDestination : ApiDestination
    {
        public HubSpotDestination()
            : base(
                HubSpotConst.COMP_NAME,
                HubSpotConst.COMP_CONTACT_INFO,
                HubSpotConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.HubSpot;
        }
    }
}
