/*
 * Registers an SSIS source for Dropbox; all data access is inherited from ApiSource, and this
 * class supplies just its metadata and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Dropbox Source",
        Description = "Read data from Dropbox.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.DropBoxSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DropBoxSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Because the DefaultProvider assignment sits in the constructor body, it replaces
        /// whatever value the base constructor left there.
        /// </summary>
        public DropBoxSource() : base("Dropbox Source", "Read data from Dropbox.", "DropBoxSource") { DefaultProvider = ApiProvider.DropBox; }
    }
}
