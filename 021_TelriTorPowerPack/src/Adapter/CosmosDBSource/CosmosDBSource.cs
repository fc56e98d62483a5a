/*
 * Registers an SSIS pipeline component whose runtime behaviour is all inherited from ApiSource.
 * Only the attribute metadata and the starting provider differ.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.CosmosDBSource.CosmosDBSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class CosmosDBSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The base receives the display name, description and class name in that order. The body
        /// runs after it, so its assignment overrides any base default.
        /// </summary>
        public CosmosDBSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Preselects the CosmosDB provider.
            this.DefaultProvider = ApiProvider.CosmosDB;
        }
    }
}
