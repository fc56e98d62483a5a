/*
 * Exposes ApiDestination to SSIS as a Shopify destination with ApiProvider.Shopify fixed as its
 * provider. All data handling is inherited.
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

namespace TelriTor.PowerPack.Adapter.ShopifyDestination {
    /// <summary>
    /// CurrentVersion 1 is stored with packages that use the component, and SSIS compares it on
    /// load to decide whether to upgrade.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Shopify Destination",                  Description = "Write data to Shopify.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifyDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.ShopifyDestination.ShopifyDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]

    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class ShopifyDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The base gets "Shopify" from ToString, plus the description and help link, all from one
        /// enum member.
        /// </summary>
        public ShopifyDestination() : base(ApiProvider.Shopify.ToString(), ApiProvider.Shopify.GetEnumDescription(), ApiProvider.Shopify.GetEnumHelpLink())
        {
            // This is assigned after the base constructor completes, so the preset is not visible
            // inside that constructor.
            DefaultProvider = ApiProvider.Shopify;
        }
    }
}
