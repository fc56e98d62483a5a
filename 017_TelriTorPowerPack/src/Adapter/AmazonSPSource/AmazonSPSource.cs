/*
 * Defines an SSIS pipeline source that works exactly like the shared ApiSource component but
 * starts preset to the AmazonSP provider. Its designer metadata and constructor strings come from
 * Consts.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    [DtsPipelineComponent(
        DisplayName = Consts.DISPLAY_NAME,
        Description = Consts.DESCRIPTION,
        IconResource = Consts.ICO_FILE,
        UITypeName = Consts.UI_TYPE_NAME,
        ComponentType = Consts.COMP_TYPE,
        CurrentVersion=Consts.CUR_VERSION)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonSPSource:ApiSource.ApiSource
    {
        public AmazonSPSource() : base(Consts.CLASSNAME, Consts.HELP_URL, Consts.CONTACT_INFO) {
            // This runs after the base constructor has finished, so the preset overrides whatever
            // default the base set.
            DefaultProvider=ApiProvider.AmazonSP;
        }
    }
}
