namespace TelriTor.PowerPack.Adapter.SharePointDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO SharePoint Online Destination", Description = "Write data to SharePoint Online.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.SharePointDestination.SharePointDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class SharePointDestination : ApiDestination
    {
        public SharePointDestination()
            : base(
                  SharePointConst.COMP_NAME,
                  SharePointConst.COMP_CONTACT_INFO,
                  SharePointConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.SharePoint;
        }
    }
}
