/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Cosmos DB source
 * component, tied to the CosmosDB provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the destination constants, so both components name the same
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;

        public const string CLASSNAME = "CosmosDBSource";

        public const string DISPLAY_NAME_BASE = "Cosmos DB Source";
        public const string DESCRIPTION = "Read data from Azure Cosmos DB.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico";
      
        /// <summary>
        /// Assembly-qualified editor type name that must match the UI assembly in every part.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}
