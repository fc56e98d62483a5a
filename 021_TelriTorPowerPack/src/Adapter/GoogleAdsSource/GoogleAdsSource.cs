/*
 * Registers an SSIS pipeline component that reuses ApiSource as it is and preselects
 * ApiProvider.GoogleAds.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    /// <summary>
    /// The base type below is written fully qualified. It names the same ApiSource class that the
    /// other sources reach as ApiSource.ApiSource.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleAdsSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public GoogleAdsSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Assigned after the base constructor, so this wins over any base default.
            this.DefaultProvider = ApiProvider.GoogleAds;
        }
    }
}
