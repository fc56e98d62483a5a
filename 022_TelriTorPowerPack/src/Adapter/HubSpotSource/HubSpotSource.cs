/*
 * Registers an SSIS source for HubSpot; it inherits everything from ApiSource and differs from its
 * siblings only in metadata and provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS HubSpot Source",
        Description = "Read data from HubSpot.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.HubSpotSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HubSpotSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Assigning DefaultProvider in the body means the base constructor runs first, and any
        /// default it sets is replaced.
        /// </summary>
        public HubSpotSource() : base("HubSpot Source", "Read data from HubSpot.", "HubSpotSource") { DefaultProvider = ApiProvider.HubSpot; }
    }
}
