/*
 * Declares constants for the Azure Cosmos DB connector. A static Consts class serves the
 * destination, while this file also adds members to the source's partial Consts class, imported
 * with using static. Both use ApiProvider.CosmosDB and one help page.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Cloud;
using static TelriTor.PowerPack.Adapter.CosmosDBSource.Consts;

#region Destination Consts
namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    public static class Consts
    {
        /// <summary>
        /// Same provider as the source side, so reads and writes go through the CosmosDB API
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;

        public const string CLASSNAME = "CosmosDBDestination";
        public const string DISPLAY_NAME_BASE = "Cosmos DB Destination";
        public const string DESCRIPTION = "Write data to Azure Cosmos DB.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBDestination.CosmosDBDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}
#endregion


#region Source Consts
namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public static partial class Consts
    {
        /// <summary>
        /// Mirrors the destination's provider and help link; a change to one side should be
        /// repeated on the other.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;

        public const string HELP_URL = "https://telritor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}
#endregion
