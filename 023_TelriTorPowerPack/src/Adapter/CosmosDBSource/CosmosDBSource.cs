/*
 * Declares a pipeline source adapter for Azure Cosmos DB that takes all reading behaviour from the
 * generic ApiSource component and only fixes its identity and default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Cosmos DB Source",
       Description = "Read data from Azure Cosmos DB.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class CosmosDBSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        /// <summary>
        /// The base constructor receives the class name, help link and icon first; the provider
        /// assignment in the body runs afterwards.
        /// </summary>
        public CosmosDBSource() : base(Consts.CLASSNAME, HelpLinks.CosmosDbSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.CosmosDB;
        }
    }
}
