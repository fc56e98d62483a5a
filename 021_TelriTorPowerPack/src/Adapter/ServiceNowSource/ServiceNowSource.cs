/*
 * Registers an SSIS pipeline component that reuses ApiSource unchanged and starts with
 * ApiProvider.ServiceNow selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    /// <summary>
    /// EditorBrowsableState.Never hides the type from IntelliSense. The SSIS designer still finds
    /// it through DtsPipelineComponent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class ServiceNowSource : ApiSource.ApiSource
    {
        public ServiceNowSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Assigned after the base constructor, so it wins over any base default.
            this.DefaultProvider = ApiProvider.ServiceNow;
        }
    }
}
