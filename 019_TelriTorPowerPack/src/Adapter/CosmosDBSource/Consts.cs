/*
 * Constant identity for the Azure Cosmos DB source, sharing the provider and help address with the
 * destination's Consts.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.BaseClasses;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Ini;
using TelriTor.Common.Attributes;
using TelriTor.PowerPack.Resources;
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public static class Consts
    {
        /// <summary>
        /// Selects the CosmosDB member of ApiProvider as the default; it is the only value here
        /// that is not a string.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.CosmosDB;
        public const string CLASSNAME = "CosmosDBSource";
        public const string DISPLAY_NAME_BASE = "Cosmos DB Source";
        public const string DESCRIPTION = "Read data from Azure Cosmos DB.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Cosmos DB Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico";
        /// <summary>
        /// Assembly-qualified name giving the type, then the assembly, version, culture and public
        /// key token, all of which must match the built UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/cosmosdb-connector/help/ssis/getting-started/";
    }
}
