/*
 * Registers an SSIS pipeline component on the ApiSource base that only preselects
 * ApiProvider.Shopify.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    /// <summary>
    /// UITypeName must match the full name and assembly of the editor class in the UI assembly, or
    /// that editor cannot be loaded.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
       CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
       , ComponentType = ApiSource.Consts.COMP_TYPE
       , Description = Consts.DESCRIPTION
       , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ShopifySource : ApiSource.ApiSource
    {
        public ShopifySource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Set after base construction, overriding any base default.
            this.DefaultProvider = ApiProvider.Shopify;
        }
    }
}
