namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(
        DisplayName = "VALTERO Azure DevOps Destination",
        Description = "Write data to Azure DevOps.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico",
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class AzureDevOpsDestination : ApiDestination
    {
        public AzureDevOpsDestination()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.AzureDevOps;
        }
    }
}
