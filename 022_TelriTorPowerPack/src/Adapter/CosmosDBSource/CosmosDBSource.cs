/*
 * Registers an SSIS source for Azure Cosmos DB whose reading logic is inherited entirely from
 * ApiSource; the class fixes only its toolbox metadata and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Cosmos DB Source",
        Description = "Read data from Azure Cosmos DB.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.CosmosDBSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CosmosDBSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The description is repeated from the attribute and the last argument equals the class
        /// name, so edit them together. DefaultProvider is set once the base constructor has
        /// returned.
        /// </summary>
        public CosmosDBSource() : base("Cosmos DB Source", "Read data from Azure Cosmos DB.", "CosmosDBSource") { DefaultProvider = ApiProvider.CosmosDB; }
    }
}
