/*
 * SSIS destination adapter for ApiProvider.CosmosDB. The class only supplies the provider
 * identity, and ApiDestination does the work.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Design;
using System.Web;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using TelriTor.ETL;
using TelriTor.PowerPack.Adapter.ApiDestination;
using System.Web.UI.WebControls;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    /// <summary>
    /// SSIS compares CurrentVersion with the version saved in a package, so raising it marks older
    /// saved packages for upgrade.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Cosmos DB Destination",                  Description = "Write data to Azure Cosmos DB.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.CosmosDBDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.CosmosDBDestination.CosmosDBDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class CosmosDBDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// ToString gives the enum member's name as the first base argument, for example
        /// "CosmosDB". The other two arguments come from extension methods on the same member.
        /// </summary>
        public CosmosDBDestination() : base(ApiProvider.CosmosDB.ToString(), ApiProvider.CosmosDB.GetEnumDescription(), ApiProvider.CosmosDB.GetEnumHelpLink())
        {
            // This is assigned only after the base constructor has run, because C# always runs the
            // base call first.
            DefaultProvider = ApiProvider.CosmosDB;
        }
    }
}
