namespace TelriTor.PowerPack.Adapter.JiraDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Jira Cloud Destination", Description = "Write data to Jira Cloud.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.JiraDestination.ico", UITypeName = Consts.UI_TYPE_NAME, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class JiraDestination : ApiDestination
    {
        public JiraDestination()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.Jira;
        }
    }
}
