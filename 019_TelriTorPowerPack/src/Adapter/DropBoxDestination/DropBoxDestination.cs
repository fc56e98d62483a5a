namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(
        DisplayName = "VALTERO Dropbox Destination",
        Description = "Write data to Dropbox.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class DropBoxDestination : ApiDestination
    {
        public DropBoxDestination()
            : base(
                DropBoxConst.COMP_NAME,
                DropBoxConst.COMP_CONTACT_INFO,
                DropBoxConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.DropBox;
        }
    }
}
