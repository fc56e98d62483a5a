/*
 * Exposes ApiDestination in SSIS as a Google Drive destination preset to ApiProvider.GoogleDrive.
 * There is no code beyond the constructor.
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
using Microsoft.SqlServer.Dts.Pipeline.Design;
using TelriTor.PowerPack.Adapter.ApiDestination;
using System.Web.UI.WebControls;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleDriveDestination {
    /// <summary>
    /// UITypeName names GoogleDriveDestinationUI in the TelriTor.PowerPack110.UI assembly. The
    /// designer resolves it at edit time, so that type must exist under exactly this name.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Google Drive Destination",                  Description = "Write data to Google Drive.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveDestination.GoogleDriveDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class GoogleDriveDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// "GoogleDrive" from ToString is handed to the base together with the member's description
        /// and help link.
        /// </summary>
        public GoogleDriveDestination() : base(ApiProvider.GoogleDrive.ToString(), ApiProvider.GoogleDrive.GetEnumDescription(), ApiProvider.GoogleDrive.GetEnumHelpLink())
        {
            // This runs after the base constructor, so DefaultProvider is not yet GoogleDrive
            // while that constructor runs.
            DefaultProvider = ApiProvider.GoogleDrive;
        }
    }
}
