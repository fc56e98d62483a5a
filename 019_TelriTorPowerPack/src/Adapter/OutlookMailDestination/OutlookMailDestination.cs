namespace TelriTor.PowerPack.Adapter.OutlookMailDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Outlook Mail Destination", Description = "Write data to Microsoft Outlook Mail.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailDestination.OutlookMailDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class OutlookMailDestination : ApiDestination
    {
        public OutlookMailDestination()
            : base(
                OutlookMailConst.COMP_NAME,
                OutlookMailConst.COMP_CONTACT_INFO,
                OutlookMailConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.Outlook;
        }
    }
}
