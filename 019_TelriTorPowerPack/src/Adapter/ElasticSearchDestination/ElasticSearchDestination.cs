namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(DisplayName = "VALTERO ElasticSearch Destination", Description = "Write data to ElasticSearch.", IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef, ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter, CurrentVersion = 1)]
    public class ElasticSearchDestination : ApiDestination
    {
        public ElasticSearchDestination()
            : base(
                ElasticSearchConst.COMP_NAME,
                ElasticSearchConst.COMP_CONTACT_INFO,
                ElasticSearchConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.ElasticSearch;
        }
    }
}
