/*
 * Defines an SSIS Zendesk destination by binding the inherited ApiDestination to
 * ApiProvider.Zendesk. No behaviour is added.
 */
using TelriTor.ETL;
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Design;
using System.Web;
using Newtonsoft.Json.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using TelriTor.PowerPack.Adapter.ApiDestination;
using System.Web.UI.WebControls;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZendeskDestination
{
    /// <summary>
    /// UITypeName carries the full assembly identity, so the editor only loads if an assembly with
    /// exactly that name, version and key is present.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Zendesk Destination",                  Description = "Write data to Zendesk.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.ZendeskDestination.ZendeskDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class ZendeskDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The base gets "Zendesk" plus that member's description and help link.
        /// </summary>
        public ZendeskDestination() : base(ApiProvider.Zendesk.ToString(), ApiProvider.Zendesk.GetEnumDescription(), ApiProvider.Zendesk.GetEnumHelpLink())
        {
            // This is set after base construction, so the base constructor itself still saw the
            // prior value of DefaultProvider.
            DefaultProvider = ApiProvider.Zendesk;
        }
    }
}
