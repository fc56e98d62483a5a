namespace TelriTor.PowerPack.Adapter.ServiceNowDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO ServiceNow Destination", Description = "Write data to ServiceNow.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowDestination.ServiceNowDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class ServiceNowDestination : ApiDestination
    {
        public ServiceNowDestination()
            : base(
                  ServiceNowConst.COMP_NAME,
                  ServiceNowConst.COMP_CONTACT_INFO,
                  ServiceNowConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.ServiceNow;
        }
    }
}
