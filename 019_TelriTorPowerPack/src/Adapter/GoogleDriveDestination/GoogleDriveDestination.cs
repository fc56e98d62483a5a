namespace TelriTor.PowerPack.Adapter.GoogleDriveDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO Google Drive Destination", Description = "Write data to Google Drive.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveDestination.ico", UITypeName = Consts.UI_TYPE_NAME, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class GoogleDriveDestination : ApiDestination
    {
        public GoogleDriveDestination()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.GoogleDrive;
        }
    }
}
