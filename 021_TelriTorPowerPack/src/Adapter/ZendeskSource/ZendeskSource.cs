/*
 * Registers an SSIS pipeline component on the ApiSource base that only preselects
 * ApiProvider.Zendesk.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    /// <summary>
    /// The icon resource name is the Api prefix joined to Consts.ICO_FILE, and it must match an
    /// embedded resource.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class ZendeskSource : ApiSource.ApiSource
    {
        public ZendeskSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Set after the base constructor has run, so it overrides any base default.
            this.DefaultProvider = ApiProvider.Zendesk;
        }
    }
}
