/*
 * Registers an SSIS source for Smartsheet with all reading inherited from ApiSource; the class
 * supplies only metadata and the default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    /// <summary>
    /// IconResource joins the shared resource path with this icon's name and names an embedded icon
    /// resource.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Smartsheet Source",
        Description = "Read data from Smartsheet.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.SmartsheetSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SmartsheetSource : ApiSource.ApiSource
    {
        /// <summary>
        /// DefaultProvider is assigned after base construction.
        /// </summary>
        public SmartsheetSource() : base("Smartsheet Source", "Read data from Smartsheet.", "SmartsheetSource") { DefaultProvider = ApiProvider.Smartsheet; }
    }
}
