/*
 * Registers an SSIS pipeline component on the ApiSource base whose one change is to start with
 * ApiProvider.DropBox selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    /// <summary>
    /// The icon name is Consts.ICO_FILE appended to the Api resources prefix. The full string has
    /// to match an embedded resource.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class DropBoxSource : ApiSource.ApiSource
    {
        public DropBoxSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // This is set after base construction, so it takes precedence over any base default.
            this.DefaultProvider = ApiProvider.DropBox;
        }
    }
}
