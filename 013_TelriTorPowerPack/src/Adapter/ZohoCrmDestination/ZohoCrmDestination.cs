/*
 * SSIS destination that presets ApiDestination to ApiProvider.ZohoCrm and otherwise relies wholly
 * on the base class.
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

namespace TelriTor.PowerPack.Adapter.ZohoCrmDestination
{
    /// <summary>
    /// DisplayName reads Zoho CRM while the enum member is ZohoCrm. Only the enum member, not the
    /// display text, is passed to the base.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Zoho CRM Destination",                  Description = "Write data to Zoho CRM.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZohoCrmDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.ZohoCrmDestination.ZohoCrmDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class ZohoCrmDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// ToString gives "ZohoCrm", which is used alongside the member's description and help
        /// link.
        /// </summary>
        public ZohoCrmDestination() : base(ApiProvider.ZohoCrm.ToString(), ApiProvider.ZohoCrm.GetEnumDescription(), ApiProvider.ZohoCrm.GetEnumHelpLink())
        {
            // This is applied after the base constructor returns, which makes ZohoCrm this
            // instance's default.
            DefaultProvider = ApiProvider.ZohoCrm;
        }
    }
}
