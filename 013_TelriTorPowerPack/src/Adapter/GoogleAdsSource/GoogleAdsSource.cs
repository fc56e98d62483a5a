/*
 * Registers an SSIS source adapter that reuses ApiSource without change. The attribute provides
 * the designer UI type, toolbox name, description, icon and ApiSource's current version. After the
 * base constructor runs, the constructor chooses Google Ads as the default API provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
       CurrentVersion = ApiSource.Consts.CUR_VERSION,
       DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
       Description = Consts.DESCRIPTION,
       ComponentType = ComponentType.SourceAdapter,
       IconResource = GlobalResConsts.API_ADAPTER_BASE + "GoogleAdsSource.ico")
   ]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleAdsSource : ApiSource.ApiSource
    {
        public GoogleAdsSource()
            : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            DefaultProvider = TelriTor.Common.Connectivity.Api.ApiProvider.GoogleAds;
        }
    }
}
