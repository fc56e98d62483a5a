/*
 * Subclasses ApiDestination solely to present it in SSIS as a Power BI destination with
 * ApiProvider.PowerBI preset.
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

namespace TelriTor.PowerPack.Adapter.PowerBIDestination
{
    /// <summary>
    /// SSIS discovers the component through this attribute. The assembly-qualified UITypeName ties
    /// it to a PowerBIDestinationUI type in a separate UI assembly.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Power BI Destination",                  Description = "Write data to Power BI.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBIDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.PowerBIDestination.PowerBIDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]

    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class PowerBIDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// One enum member feeds all three base arguments, so ToString gives "PowerBI".
        /// </summary>
        public PowerBIDestination() : base(ApiProvider.PowerBI.ToString(), ApiProvider.PowerBI.GetEnumDescription(), ApiProvider.PowerBI.GetEnumHelpLink())
        {
            // This takes effect only after base(...) returns, so anything the base constructor did
            // used the previous DefaultProvider value.
            DefaultProvider = ApiProvider.PowerBI;
        }
    }

}
