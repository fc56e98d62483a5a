/*
 * Registers a ServiceNow destination for SSIS by presetting the inherited ApiDestination to
 * ApiProvider.ServiceNow. No methods are overridden.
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

namespace TelriTor.PowerPack.Adapter.ServiceNowDestination {
    /// <summary>
    /// The icon and editor are named by string, so renaming ServiceNowDestinationUI or the .ico
    /// resource must be mirrored here, or the designer cannot load them.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS ServiceNow Destination",                  Description = "Write data to ServiceNow.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowDestination.ServiceNowDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class ServiceNowDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// Passes "ServiceNow" to the base, with the member's description and help link.
        /// </summary>
        public ServiceNowDestination() : base(ApiProvider.ServiceNow.ToString(), ApiProvider.ServiceNow.GetEnumDescription(), ApiProvider.ServiceNow.GetEnumHelpLink())
        {
            // This is set in the body, after base construction, so ServiceNow is the starting
            // provider for this component.
            DefaultProvider = ApiProvider.ServiceNow;
        }
    }
}
