/*
 * Registers an SSIS source for Zoom whose reading comes entirely from ApiSource; it fixes only
 * metadata and the default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ZoomSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ZoomSource.ZoomSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Zoom Source",
        Description = "Read data from Zoom.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.ZoomSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZoomSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Setting DefaultProvider after base construction means the base constructor cannot see
        /// it. The strings mirror the attribute and the class name.
        /// </summary>
        public ZoomSource() : base("Zoom Source", "Read data from Zoom.", "ZoomSource") { DefaultProvider = ApiProvider.Zoom; }
    }
}
