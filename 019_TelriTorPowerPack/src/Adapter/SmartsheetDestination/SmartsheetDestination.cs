namespace TelriTor.PowerPack.Adapter.SmartsheetDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Smartsheet Destination", Description = "Write data to Smartsheet.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.SmartsheetDestination.SmartsheetDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class SmartsheetDestination : ApiDestination
    {
        public SmartsheetDestination()
            : base(
                  SmartsheetConst.COMP_NAME,
                  SmartsheetConst.COMP_CONTACT_INFO,
                  SmartsheetConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.Smartsheet;
        }
    }
}
