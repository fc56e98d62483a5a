/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Cosmos DB
 * destination component, tied to the CosmosDB provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default; the CosmosDBSource constants
        /// use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;

        public const string CLASSNAME = "CosmosDBDestination";

        public const string DISPLAY_NAME_BASE = "Cosmos DB Destination";
        public const string DESCRIPTION = "Write data to Azure Cosmos DB.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name; each comma-separated part must match the UI
        /// assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBDestination.CosmosDBDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}
