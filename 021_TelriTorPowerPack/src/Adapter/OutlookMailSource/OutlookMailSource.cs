/*
 * Registers an SSIS pipeline component that inherits all of its behaviour from ApiSource and
 * starts with ApiProvider.OutlookMail selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    /// <summary>
    /// ApiSource is qualified because, inside TelriTor.PowerPack.Adapter, the bare name resolves to
    /// the sibling namespace, not to the class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class OutlookMailSource : ApiSource.ApiSource
    {
        public OutlookMailSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Set after the base constructor, so it overrides any base default.
            this.DefaultProvider = ApiProvider.OutlookMail;
        }
    }
}
