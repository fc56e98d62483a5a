/*
 * Registers an SSIS pipeline component that reuses ApiSource as it is and preselects
 * ApiProvider.Youtube.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.YoutubeSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class YoutubeSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The base receives the display name, description and class name in that order, before the
        /// body runs.
        /// </summary>
        public YoutubeSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Because it runs after the base constructor, this replaces any base default.
            this.DefaultProvider = ApiProvider.Youtube;
        }
    }
}
