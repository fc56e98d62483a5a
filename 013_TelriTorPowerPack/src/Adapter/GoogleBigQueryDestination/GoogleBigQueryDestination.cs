/*
 * Thin SSIS destination wrapper that pins ApiDestination to ApiProvider.GoogleBigQuery. Everything
 * else, including how rows are sent, is inherited.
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

namespace TelriTor.PowerPack.Adapter.GoogleBigQueryDestination
{
    /// <summary>
    /// ComponentType.DestinationAdapter places the component among destinations, and DisplayName
    /// and Description are the text the toolbox shows.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Google BigQuery Destination", Description = "Write data to Google BigQuery.", ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQueryDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.GoogleBigQueryDestination.GoogleBigQueryDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class GoogleBigQueryDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// Passing GoogleBigQuery three ways keeps the component's name, description and help link
        /// tied to a single enum member.
        /// </summary>
        public GoogleBigQueryDestination() : base(ApiProvider.GoogleBigQuery.ToString(), ApiProvider.GoogleBigQuery.GetEnumDescription(), ApiProvider.GoogleBigQuery.GetEnumHelpLink())
        {
            // This is set after base construction, so the preset provider is in place before any
            // later call on the instance.
            DefaultProvider = ApiProvider.GoogleBigQuery;
        }
    }
}
