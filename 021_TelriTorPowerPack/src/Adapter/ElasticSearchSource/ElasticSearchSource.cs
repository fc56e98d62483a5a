/*
 * Registers an SSIS pipeline component that reuses ApiSource as it is and preselects
 * ApiProvider.ElasticSearch.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    /// <summary>
    /// EditorBrowsableState.Never keeps the type out of IntelliSense listings. The SSIS designer
    /// finds it through DtsPipelineComponent instead.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class ElasticSearchSource : ApiSource.ApiSource
    {
        public ElasticSearchSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // This runs after the base constructor, so it replaces any provider the base picked.
            this.DefaultProvider = ApiProvider.ElasticSearch;
        }
    }
}
