/*
 * Registers an SSIS pipeline component that keeps all of its behaviour from the ApiSource base and
 * only starts with ApiProvider.AmazonSP selected. Version and component type come from the shared
 * ApiSource.Consts, while the display name, description and icon come from the unqualified Consts.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonSPSource : ApiSource.ApiSource
    {
        public AmazonSPSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // This is assigned after the base constructor has run, so it replaces any provider
            // default the base set.
            this.DefaultProvider = ApiProvider.AmazonSP;
        }
    }
}
