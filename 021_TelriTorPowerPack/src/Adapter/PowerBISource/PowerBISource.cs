/*
 * Registers an SSIS pipeline component on the ApiSource base that only preselects
 * ApiProvider.PowerBI.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    /// <summary>
    /// The icon name is the Api resources prefix followed by Consts.ICO_FILE, and it must match an
    /// embedded resource.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class PowerBISource : ApiSource.ApiSource
    {
        public PowerBISource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Runs after the base constructor, replacing whatever default it set.
            this.DefaultProvider = ApiProvider.PowerBI;
        }
    }
}
