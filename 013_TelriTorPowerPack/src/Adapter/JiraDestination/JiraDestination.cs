/*
 * Wraps ApiDestination as an SSIS destination fixed to ApiProvider.Jira. The class holds nothing
 * but its constructor.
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

namespace TelriTor.PowerPack.Adapter.JiraDestination {
    /// <summary>
    /// The display name says Jira Cloud while the enum member is plain Jira. The UI type name must
    /// match JiraDestinationUI exactly for the editor to load.
    /// </summary>
    [DtsPipelineComponent(DisplayName = "ZS Jira Cloud Destination",                  Description = "Write data to Jira Cloud.",           ComponentType = ComponentType.DestinationAdapter, IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.JiraDestination.ico", UITypeName = "TelriTor.PowerPack.Adapter.JiraDestination.JiraDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)] //In 1.0.0 version Hide from user. Only Use Generic Api Destination
    public class JiraDestination : ApiDestination.ApiDestination
    {
        /// <summary>
        /// ToString yields "Jira", and the description and help link come from the same member.
        /// </summary>
        public JiraDestination() : base(ApiProvider.Jira.ToString(), ApiProvider.Jira.GetEnumDescription(), ApiProvider.Jira.GetEnumHelpLink())
        {
            // This is applied after the base call, so base construction works with whatever
            // DefaultProvider held before.
            DefaultProvider = ApiProvider.Jira;
        }
    }
}
