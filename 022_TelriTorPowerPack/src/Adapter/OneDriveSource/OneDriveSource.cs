/*
 * Registers an SSIS source for Microsoft OneDrive built entirely on ApiSource; the class only
 * names itself and chooses the default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    /// <summary>
    /// SSIS compares CurrentVersion 1 with the version saved in a package when deciding whether the
    /// component needs upgrading.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS OneDrive Source",
        Description = "Read data from Microsoft OneDrive.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.OneDriveSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OneDriveSource : ApiSource.ApiSource
    {
        /// <summary>
        /// DefaultProvider is set after base construction.
        /// </summary>
        public OneDriveSource() : base("OneDrive Source", "Read data from Microsoft OneDrive.", "OneDriveSource") { DefaultProvider = ApiProvider.OneDrive; }
    }
}
