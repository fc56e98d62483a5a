namespace TelriTor.PowerPack.Adapter.HubSpotDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO HubSpot Destination", Description = "Write data to HubSpot.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotDestination.ico", UITypeName = Consts.UI_TYPE_NAME, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class HubSpotDestination : ApiDestination
    {
        public HubSpotDestination()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.HubSpot;
        }
    }
}
