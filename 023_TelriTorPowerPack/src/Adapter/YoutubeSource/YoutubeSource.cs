/*
 * Declares a pipeline source adapter for YouTube that reuses the generic ApiSource component
 * unchanged apart from designer metadata and a default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.YoutubeSource
{
    /// <summary>
    /// CurrentVersion is what the runtime compares with a package's stored version when deciding
    /// whether to upgrade.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS YouTube Source",
       Description = "Read data from YouTube.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.YoutubeSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class YoutubeSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public YoutubeSource() : base(Consts.CLASSNAME, HelpLinks.YoutubeSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.Youtube;
        }
    }
}
