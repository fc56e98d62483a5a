/*
 * Compile-time strings naming the Cosmos DB source, its toolbox entry, icon resource and editor
 * type. Being const, they can appear in the component's attribute.
 */
namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public static partial class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico";
        public const string DISPLAY_NAME_BASE = "Cosmos DB Source";

        public const string CLASSNAME = "CosmosDBSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Azure Cosmos DB.";
    }
}
