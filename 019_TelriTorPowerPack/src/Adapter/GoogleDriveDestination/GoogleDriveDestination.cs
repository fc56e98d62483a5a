namespace TelriTor.PowerPack.Adapter.GoogleDriveDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Google Drive Destination", Description = "Write data to Google Drive.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveDestination.GoogleDriveDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class GoogleDriveDestination : ApiDestination
    {
        public GoogleDriveDestination()
            : base(
                GoogleDriveConst.COMP_NAME,
                GoogleDriveConst.COMP_CONTACT_INFO,
                GoogleDriveConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.GoogleDrive;
        }
    }
}
