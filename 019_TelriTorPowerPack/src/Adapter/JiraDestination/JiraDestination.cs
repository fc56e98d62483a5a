namespace TelriTor.PowerPack.Adapter.JiraDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Jira Cloud Destination", Description = "Write data to Jira Cloud.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.JiraDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.JiraDestination.JiraDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class JiraDestination : ApiDestination
    {
        public JiraDestination()
            : base(
                JiraConst.COMP_NAME,
                JiraConst.COMP_CONTACT_INFO,
                JiraConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.Jira;
        }
    }
}
