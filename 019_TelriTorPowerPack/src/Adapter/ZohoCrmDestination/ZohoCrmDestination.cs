namespace TelriTor.PowerPack.Adapter.ZohoCrmDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Zoho CRM Destination", Description = "Write data to Zoho CRM.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZohoCrmDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.ZohoCrmDestination.ZohoCrmDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class ZohoCrmDestination : ApiDestination
    {
        public ZohoCrmDestination()
            : base(
                ZohoCrmConst.COMP_NAME,
                ZohoCrmConst.COMP_CONTACT_INFO,
                ZohoCrmConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.ZohoCRM;
        }
    }
}
