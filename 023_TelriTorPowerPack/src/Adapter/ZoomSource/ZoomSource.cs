/*
 * Declares a pipeline source adapter for Zoom that reuses the generic ApiSource component, adding
 * only designer metadata and a default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ZoomSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.ZoomSource.ZoomSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Zoom Source",
       Description = "Read data from Zoom.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZoomSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ZoomSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public ZoomSource() : base(Consts.CLASSNAME, HelpLinks.ZoomSource, ClassInfo.ICO_FILE)
        {
            // Set after the base constructor runs, so this provider replaces any default the base
            // left in place.
            DefaultProvider = ApiProvider.Zoom;
        }
    }
}
