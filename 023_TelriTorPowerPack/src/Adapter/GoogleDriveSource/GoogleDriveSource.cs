/*
 * Declares a pipeline source adapter for Google Drive built on the generic ApiSource component,
 * adding only designer metadata and a preselected provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Google Drive Source",
       Description = "Read data from Google Drive.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class GoogleDriveSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public GoogleDriveSource() : base(Consts.CLASSNAME, HelpLinks.GoogleDriveSource, ClassInfo.ICO_FILE)
        {
            // Runs after the base constructor, so this provider replaces whatever default the base
            // constructor set.
            DefaultProvider = ApiProvider.GoogleDrive;
        }
    }
}
