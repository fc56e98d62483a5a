/*
 * Registers a Jira Cloud variant of the API source adapter. Everything but its names, icon, editor
 * type and the preset Jira provider is inherited from ApiSource.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.JiraSource
{
    [DtsPipelineComponent(
        DisplayName="ZS Jira Cloud Source",
        Description = "Read data from Jira Cloud.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.JiraSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.JiraSource.JiraSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JiraSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Chains to ApiSource with the Jira name, description and full type name.
        /// </summary>
        public JiraSource()
            : base(Resources.JiraSourceName, Resources.JiraSourceDesc, typeof(JiraSource).FullName)
        {
            // Set after the base constructor, so the Jira provider is in place once construction
            // ends.
            DefaultProvider = ApiProvider.Jira;

        }
    }
}
