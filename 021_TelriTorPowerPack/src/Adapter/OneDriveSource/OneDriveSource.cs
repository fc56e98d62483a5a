/*
 * Registers an SSIS pipeline component on the ApiSource base that only preselects
 * ApiProvider.OneDrive.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    /// <summary>
    /// Version and component type come from ApiSource.Consts, while the name, description and icon
    /// come from the unqualified Consts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class OneDriveSource : ApiSource.ApiSource
    {
        public OneDriveSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Assigned after the base constructor has run, so it replaces any base default.
            this.DefaultProvider = ApiProvider.OneDrive;
        }
    }
}
