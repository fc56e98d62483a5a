/*
 * Registers an SSIS source for Power BI; data access comes from ApiSource, and this class
 * contributes only metadata and the default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    /// <summary>
    /// The EditorBrowsable(Never) attribute below hides the type from IntelliSense but does not
    /// affect registration through this attribute.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Power BI Source",
        Description = "Read data from Power BI.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.PowerBISource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PowerBISource : ApiSource.ApiSource
    {
        /// <summary>
        /// DefaultProvider is assigned after the base constructor.
        /// </summary>
        public PowerBISource() : base("Power BI Source", "Read data from Power BI.", "PowerBISource") { DefaultProvider = ApiProvider.PowerBI; }
    }
}
