/*
 * Registers an SSIS pipeline component that keeps all ApiSource behaviour and starts with
 * ApiProvider.ZohoCrm selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.ZohoCrmSource
{
    /// <summary>
    /// Version and component type come from ApiSource.Consts, while the texts and icon come from
    /// the unqualified Consts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.ZohoCrmSource.ZohoCrmSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class ZohoCrmSource : ApiSource.ApiSource
    {
        public ZohoCrmSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Runs after base construction, replacing any base default.
            this.DefaultProvider = ApiProvider.ZohoCrm;
        }
    }
}
