/*
 * SSIS destination adapter that reuses ApiDestination with ApiProvider.SharePointOnline preset.
 * Nothing else is defined.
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

namespace TelriTor.PowerPack.Adapter.SharePointDestination
{
    /// <summary>
    /// DisplayName says SharePoint Online to match the provider member, while the class and UI type
    /// use the shorter SharePoint name.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS SharePoint Online Destination",                  Description = "Write data to SharePoint Online.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.SharePointDestination.SharePointDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class SharePointDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The enum member is SharePointOnline, not SharePoint, so ToString passes
        /// "SharePointOnline" to the base along with its description and help link.
        /// </summary>
        public SharePointDestination() : base(ApiProvider.SharePointOnline.ToString(), ApiProvider.SharePointOnline.GetEnumDescription(), ApiProvider.SharePointOnline.GetEnumHelpLink())
        {
            // This must name the same member as the base arguments, or the preset provider and the
            // component's name would disagree.
            DefaultProvider = ApiProvider.SharePointOnline;
        }
    }
}
