namespace TelriTor.PowerPack.Adapter.GoogleBigQueryDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(
        DisplayName = "VALTERO Google BigQuery Destination",
        Description = "Write data to Google BigQuery.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQueryDestination.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleBigQueryDestination.GoogleBigQueryDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class GoogleBigQueryDestination : ApiDestination
    {
        public GoogleBigQueryDestination()
            : base(
                  GoogleBigQueryConst.COMP_NAME,
                  GoogleBigQueryConst.COMP_CONTACT_INFO,
                  GoogleBigQueryConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.GoogleBigQuery;
        }
    }
}
