/*
 * Presets the generic ApiDestination to ApiProvider.GoogleSheets for use as an SSIS destination.
 * Rows are written by the inherited code alone.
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

namespace TelriTor.PowerPack.Adapter.GoogleSheetsDestination {
    /// <summary>
    /// SSIS discovers the component through this attribute. Changing DisplayName alters what users
    /// see, while CurrentVersion drives the upgrade of saved packages.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Google Sheets Destination",                  Description = "Write data to Google Sheets.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.GoogleSheetsDestination.GoogleSheetsDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class GoogleSheetsDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// All three base arguments derive from ApiProvider.GoogleSheets, and ToString here yields
        /// "GoogleSheets".
        /// </summary>
        public GoogleSheetsDestination() : base(ApiProvider.GoogleSheets.ToString(), ApiProvider.GoogleSheets.GetEnumDescription(), ApiProvider.GoogleSheets.GetEnumHelpLink())
        {
            // This fixes the default provider once base setup has completed, so later code on this
            // instance sees GoogleSheets.
            DefaultProvider = ApiProvider.GoogleSheets;
        }
    }

}
