/*
 * Names the Cosmos DB destination: the API provider it defaults to, its class and display names,
 * icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Cosmos DB source's Consts shares this provider value and help link, and this class
        /// declares no version or support flags.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Cosmos_DB;

        public const string CLASSNAME = "CosmosDBDestination";
        public const string DISPLAY_NAME_BASE = "Cosmos DB Destination";
        public const string DESCRIPTION = "Write data to Azure Cosmos DB.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBDestination.CosmosDBDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";

    }
}
