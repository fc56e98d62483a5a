/*
 * Registers an SSIS pipeline component that keeps all ApiSource behaviour and starts with
 * ApiProvider.GoogleDrive selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    /// <summary>
    /// CurrentVersion comes from ApiSource.Consts, which the other ApiSource-based components also
    /// use, so changing it moves all of them together.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
         UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    public class GoogleDriveSource : ApiSource.ApiSource
    {
        public GoogleDriveSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Set after base construction, so it overrides any base default.
            this.DefaultProvider = ApiProvider.GoogleDrive;
        }
    }
}
