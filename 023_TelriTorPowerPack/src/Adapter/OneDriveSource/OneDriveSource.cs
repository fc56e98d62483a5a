/*
 * Declares a pipeline source adapter for OneDrive that takes all reading behaviour from the
 * generic ApiSource component and only presets identity and provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS OneDrive Source",
       Description = "Read data from Microsoft OneDrive.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OneDriveSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OneDriveSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public OneDriveSource() : base(Consts.CLASSNAME, HelpLinks.OneDriveSource, ClassInfo.ICO_FILE)
        {
            // Assigned once the base constructor has finished, so the component starts with this
            // provider instead of any base default.
            DefaultProvider = ApiProvider.OneDrive;
        }
    }
}
