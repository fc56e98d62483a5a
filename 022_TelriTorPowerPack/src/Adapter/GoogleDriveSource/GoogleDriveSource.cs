/*
 * Registers an SSIS source for Google Drive that relies on ApiSource for all its work and only
 * fixes its metadata and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Google Drive Source",
        Description = "Read data from Google Drive.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.GoogleDriveSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleDriveSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The description text duplicates the attribute's Description, and the last argument
        /// equals the class name. DefaultProvider is assigned once the ApiSource constructor is
        /// done.
        /// </summary>
        public GoogleDriveSource() : base("Google Drive Source", "Read data from Google Drive.", "GoogleDriveSource") { DefaultProvider = ApiProvider.GoogleDrive; }
    }
}
