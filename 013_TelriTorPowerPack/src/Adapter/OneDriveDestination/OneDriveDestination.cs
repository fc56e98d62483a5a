/*
 * Gives SSIS a OneDrive destination by binding the inherited ApiDestination to
 * ApiProvider.OneDrive. No write logic lives here.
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

namespace TelriTor.PowerPack.Adapter.OneDriveDestination {
    /// <summary>
    /// SSIS uses CurrentVersion to decide whether a saved package needs upgrading and UITypeName to
    /// find the editor, so both should change only deliberately.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS OneDrive Destination",                  Description = "Write data to Microsoft OneDrive.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OneDriveDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.OneDriveDestination.OneDriveDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class OneDriveDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The base receives "OneDrive" plus the member's description and help link.
        /// </summary>
        public OneDriveDestination() : base(ApiProvider.OneDrive.ToString(), ApiProvider.OneDrive.GetEnumDescription(), ApiProvider.OneDrive.GetEnumHelpLink())
        {
            // This is set once base construction is done, so DefaultProvider is OneDrive from here
            // on unless it is changed.
            DefaultProvider = ApiProvider.OneDrive;
        }
    }
}
