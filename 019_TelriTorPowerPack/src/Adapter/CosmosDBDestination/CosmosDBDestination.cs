namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    using Microsoft.SqlServer.Dts.Pipeline;
    using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
    using TelriTor.PowerPack.Adapter.ApiDestination;
    using TelriTor.Common.Connectivity.Api;

#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(
        DisplayName = "VALTERO Cosmos DB Destination",
        Description = "Write data to Azure Cosmos DB.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBDestination.ico",
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class CosmosDBDestination : ApiDestination
    {
        public CosmosDBDestination()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.DESCRIPTION,
                Consts.CLASSNAME)
        {
            DefaultProvider = ApiProvider.CosmosDB;
        }
    }
}
