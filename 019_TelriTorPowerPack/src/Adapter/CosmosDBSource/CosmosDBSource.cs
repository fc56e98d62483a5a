/*
 * Source component that is an ApiSource with its default provider preset to the Azure document
 * provider, presented as Cosmos DB.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    /// <summary>
    /// SourceAdapter places the component among data flow sources. The icon is read from the named
    /// embedded resource.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Cosmos DB Source", Description = "Read data from Azure Cosmos DB.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CosmosDBSource : ApiSource.ApiSource
    {
        public CosmosDBSource()
            : base("CosmosDBSource", "Read data from Azure Cosmos DB.", "https://telritor.com/links/?id=ssis_powerpack_help&src=CosmosDBSource")
        {
            // The enum member is AzureDocument, while the names and text in this file say Cosmos
            // DB.
            DefaultProvider = ApiProvider.AzureDocument;
        }

    }
}
