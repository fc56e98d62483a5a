/*
 * Names the Cosmos DB source: the API provider it defaults to, its class and display names, icon
 * resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public static class Consts
    {
        /// <summary>
        /// The provider and help link match the destination's, and the toolbox name prefixes
        /// DISPLAY_NAME_BASE.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Cosmos_DB;


        public const string CLASSNAME = "CosmosDBSource";
        public const string DISPLAY_NAME_BASE = "Cosmos DB Source";
        public const string DESCRIPTION = "Read data from Azure Cosmos DB.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";

    }
}
