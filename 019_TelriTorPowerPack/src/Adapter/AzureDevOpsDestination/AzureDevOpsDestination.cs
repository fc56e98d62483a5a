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
        UITypeName = "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class AzureDevOpsDestination : ApiDestination
    {
        public AzureDevOpsDestination()
            : base(
                AzureDevOpsConst.COMP_NAME,
                AzureDevOpsConst.COMP_CONTACT_INFO,
                AzureDevOpsConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.AzureDevOps;
        }
    }
}
