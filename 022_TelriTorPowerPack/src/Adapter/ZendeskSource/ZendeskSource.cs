/*
 * Registers an SSIS source for Zendesk; all data access is inherited from ApiSource, and only
 * metadata and the provider are fixed here.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Zendesk Source",
        Description = "Read data from Zendesk.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.ZendeskSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZendeskSource : ApiSource.ApiSource
    {
        /// <summary>
        /// DefaultProvider is assigned in the body, after the base constructor, and the strings
        /// repeat the attribute description and the class name.
        /// </summary>
        public ZendeskSource() : base("Zendesk Source", "Read data from Zendesk.", "ZendeskSource") { DefaultProvider = ApiProvider.Zendesk; }
    }
}
