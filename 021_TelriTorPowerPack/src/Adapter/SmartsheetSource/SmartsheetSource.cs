/*
 * Registers an SSIS pipeline component that keeps all ApiSource behaviour and starts with
 * ApiProvider.Smartsheet selected.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    /// <summary>
    /// CurrentVersion comes from the shared ApiSource.Consts, so it changes together with every
    /// other ApiSource-based component.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI,TelriTor.PowerPack150.UI," + FileInfo.ASSEMBLY_PROPERTIES_WITH_KEY,
        CurrentVersion = ApiSource.Consts.CUR_VERSION, DisplayName = Consts.DISPLAY_NAME_TOOLBOX + FileInfo.DISPLAY_EDITION
        , ComponentType = ApiSource.Consts.COMP_TYPE
        , Description = Consts.DESCRIPTION
        , IconResource = "TelriTor.PowerPack.Resources.Api." + Consts.ICO_FILE)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SmartsheetSource : ApiSource.ApiSource
    {
        public SmartsheetSource() : base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Runs after the base constructor, so it replaces any base default.
            this.DefaultProvider = ApiProvider.Smartsheet;
        }
    }
}
