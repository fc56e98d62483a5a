/*
 * Makes the generic ApiDestination appear in SSIS as an ElasticSearch destination by fixing its
 * provider to ApiProvider.ElasticSearch. No behaviour is overridden.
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

namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    /// <summary>
    /// IconResource is looked up as an embedded resource by this exact dotted name, so moving or
    /// renaming the icon file must be matched here.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS ElasticSearch Destination",                  Description = "Write data to ElasticSearch.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class ElasticSearchDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The base receives "ElasticSearch" from ToString, plus the member's description and help
        /// link.
        /// </summary>
        public ElasticSearchDestination() : base(ApiProvider.ElasticSearch.ToString(), ApiProvider.ElasticSearch.GetEnumDescription(), ApiProvider.ElasticSearch.GetEnumHelpLink())
        {
            // This presets the component to ElasticSearch, but any base constructor logic that
            // reads DefaultProvider has already run before this line.
            DefaultProvider = ApiProvider.ElasticSearch;
        }
    }
}
