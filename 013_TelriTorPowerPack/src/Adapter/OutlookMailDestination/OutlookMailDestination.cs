/*
 * Declares an SSIS destination preset to ApiProvider.OutlookMail. Sending rows is handled by the
 * inherited ApiDestination.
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

namespace TelriTor.PowerPack.Adapter.OutlookMailDestination {
    /// <summary>
    /// Description and DisplayName are the text shown in the SSIS toolbox. IconResource and
    /// UITypeName are resolved by name only when the designer needs them.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Outlook Mail Destination",                  Description = "Write data to Microsoft Outlook Mail.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailDestination.OutlookMailDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class OutlookMailDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// "OutlookMail" from ToString configures the base, together with that member's description
        /// and help link.
        /// </summary>
        public OutlookMailDestination() : base(ApiProvider.OutlookMail.ToString(), ApiProvider.OutlookMail.GetEnumDescription(), ApiProvider.OutlookMail.GetEnumHelpLink())
        {
            // This is assigned after the base constructor has run, since C# always runs base(...)
            // before the constructor body.
            DefaultProvider = ApiProvider.OutlookMail;
        }
    }
}
