/*
 * SSIS destination for ApiProvider.HubSpot built entirely on ApiDestination. The subclass only
 * supplies the provider identity and designer metadata.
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

namespace TelriTor.PowerPack.Adapter.HubSpotDestination
{
    /// <summary>
    /// The icon and editor are referenced by string, so a rename of the resource or the UI class is
    /// not caught at compile time.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS HubSpot Destination",                  Description = "Write data to HubSpot.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.HubSpotDestination.HubSpotDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class HubSpotDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The base is given "HubSpot", its description and its help link, all from one enum
        /// member.
        /// </summary>
        public HubSpotDestination() : base(ApiProvider.HubSpot.ToString(), ApiProvider.HubSpot.GetEnumDescription(), ApiProvider.HubSpot.GetEnumHelpLink())
        {
            // This is assigned after the base constructor, which makes HubSpot the provider this
            // instance starts with.
            DefaultProvider = ApiProvider.HubSpot;
        }
    }
}
