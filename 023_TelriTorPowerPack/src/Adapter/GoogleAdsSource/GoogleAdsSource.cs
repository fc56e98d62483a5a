/*
 * Declares a pipeline source adapter for Google Ads that inherits all reading behaviour from the
 * generic ApiSource component and only presets identity values and the provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Google Ads Source",
       Description = "Read data from Google Ads.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleAdsSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class GoogleAdsSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        /// <summary>
        /// Class name, help link and icon go to the base constructor, which runs before the
        /// provider is set below.
        /// </summary>
        public GoogleAdsSource() : base(Consts.CLASSNAME, HelpLinks.GoogleAdsSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.GoogleAds;
        }
    }
}
