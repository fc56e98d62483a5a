/*
 * Registers an SSIS destination adapter bound to ApiProvider.AzureDevOps. It adds no members, so
 * all row writing is inherited from ApiDestination.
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


namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination {
    /// <summary>
    /// The designer loads the editor from UITypeName by its full assembly-qualified name, so
    /// renaming the editor class or changing that assembly's identity breaks the link.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Azure DevOps Destination",                  Description = "Write data to Azure DevOps.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]

    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class AzureDevOpsDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// The name, description and help link all come from the one enum member, which keeps them
        /// in step.
        /// </summary>
        public AzureDevOpsDestination() : base(ApiProvider.AzureDevOps.ToString(), ApiProvider.AzureDevOps.GetEnumDescription(), ApiProvider.AzureDevOps.GetEnumHelpLink())
        {
            // This is set after the base constructor returns, so that constructor still sees the
            // earlier value.
            DefaultProvider = ApiProvider.AzureDevOps;
        }
    }
}
