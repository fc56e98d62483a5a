/*
 * Registers an SSIS pipeline component on the ApiSource base that only preselects
 * ApiProvider.HubSpot.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    /// <summary>
    /// UITypeName is an assembly-qualified type name. It must match the full name and assembly of
    /// the editor class for the designer to load it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class HubSpotSource : ApiSource.ApiSource
    {
        public HubSpotSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Runs after the base constructor, replacing any base default.
            this.DefaultProvider = ApiProvider.HubSpot;
        }
    }
}
