/*
 * Presents the generic ApiDestination in SSIS as a Smartsheet destination by fixing its provider
 * to ApiProvider.Smartsheet. It has no other code.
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

namespace TelriTor.PowerPack.Adapter.SmartsheetDestination {
    /// <summary>
    /// The toolbox entry, icon and editor all come from this attribute, and the icon and UI type
    /// are resolved by their string names at design time.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Smartsheet Destination",                  Description = "Write data to Smartsheet.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.SmartsheetDestination.SmartsheetDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]

    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class SmartsheetDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// ToString supplies "Smartsheet" as the name, and the description and help link come from
        /// extension methods on the same member.
        /// </summary>
        public SmartsheetDestination() : base(ApiProvider.Smartsheet.ToString(), ApiProvider.Smartsheet.GetEnumDescription(), ApiProvider.Smartsheet.GetEnumHelpLink())
        {
            // This runs after base(...), which makes Smartsheet the provider this instance starts
            // with.
            DefaultProvider = ApiProvider.Smartsheet;
        }
    }
}
