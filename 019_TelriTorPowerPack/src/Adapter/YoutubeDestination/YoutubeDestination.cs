namespace TelriTor.PowerPack.Adapter.YoutubeDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO YouTube Destination", Description = "Write data to YouTube.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.YoutubeDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.YoutubeDestination.YoutubeDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class YoutubeDestination : ApiDestination
    {
        public YoutubeDestination()
            : base(
                  YoutubeConst.COMP_NAME,
                  YoutubeConst.COMP_CONTACT_INFO,
                  YoutubeConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.YouTube;
        }
    }
}
