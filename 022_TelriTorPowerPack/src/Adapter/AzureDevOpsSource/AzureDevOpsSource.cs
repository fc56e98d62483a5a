/*
 * Registers an SSIS source for Azure DevOps that inherits all reading from ApiSource and only sets
 * its designer metadata and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Azure DevOps Source",
        Description = "Read data from Azure DevOps.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.AzureDevOpsSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureDevOpsSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The strings repeat the attribute's description and the class name, so renaming or
        /// rewording must touch both places. DefaultProvider is set after the base constructor
        /// completes.
        /// </summary>
        public AzureDevOpsSource() : base("Azure DevOps Source", "Read data from Azure DevOps.", "AzureDevOpsSource") { DefaultProvider = ApiProvider.AzureDevOps; }
    }
}
