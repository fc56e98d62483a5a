/*
 * Declares the SSIS Dropbox source as a subclass of the generic API source that contributes only
 * toolbox metadata and a default provider.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.Common.Connectivity.Api;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    /// <summary>
    /// EditorBrowsable Never hides the type from IntelliSense; SSIS lists the component from the
    /// DtsPipelineComponent attribute instead.
    /// </summary>
    [DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION
        , IconResource = Consts.ICO_FILE, UITypeName = Consts.UI_TYPE_NAME, ComponentType = ComponentType.SourceAdapter, CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DropBoxSource : ApiSource.ApiSource
    {
        public DropBoxSource() :
            base(Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CLASSNAME)
        {
            // Only the enum value, not the class name DropBoxSource, decides the provider.
            DefaultProvider = ApiProvider.DropBox;
        }
    }

}
