/*
 * Registers an SSIS pipeline component that inherits all of its behaviour from ApiSource and
 * starts with ApiProvider.AzureDevOps selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    /// <summary>
    /// ApiSource.Consts and ApiSource.ApiSource are qualified because, inside
    /// TelriTor.PowerPack.Adapter, the bare name ApiSource resolves to the sibling namespace rather
    /// than to the class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class AzureDevOpsSource : ApiSource.ApiSource
    {
        public AzureDevOpsSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // This overrides whatever default the base constructor chose.
            this.DefaultProvider = ApiProvider.AzureDevOps;
        }
    }
}
