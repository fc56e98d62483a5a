namespace TelriTor.PowerPack.Adapter.PowerBIDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Power BI Destination", Description = "Write data to Power BI.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBIDestination.ico", UITypeName = Consts.UI_TYPE_NAME, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class PowerBIDestination : ApiDestination
    {
        public PowerBIDestination()
            : base(
                  Consts.DISPLAY_NAME_BASE,
                  Consts.DESCRIPTION,
                  Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.PowerBI;
        }
    }
}
