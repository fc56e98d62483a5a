/*
 * Registers an SSIS source adapter that reuses the generic API source unchanged and only picks its
 * starting provider, toolbox name, icon and editor type.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION
        , IconResource = Consts.ICO_FILE, UITypeName = Consts.UI_TYPE_NAME, ComponentType = ComponentType.SourceAdapter, CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonSPSource : ApiSource.ApiSource
    {
        public AmazonSPSource() :
            base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Assigned after the base constructor has run; that constructor receives just the
            // display name, description and class name.
            DefaultProvider = ApiProvider.AmazonSP;
        }
    }

}
