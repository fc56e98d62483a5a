/*
 * Registers an SSIS source for YouTube built on ApiSource; the class contributes only designer
 * metadata and the default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.YoutubeSource
{
    /// <summary>
    /// DisplayName spells YouTube with a capital T, while the type, UITypeName and icon name use
    /// Youtube.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS YouTube Source",
        Description = "Read data from YouTube.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.YoutubeSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class YoutubeSource : ApiSource.ApiSource
    {
        /// <summary>
        /// This sets DefaultProvider once the ApiSource constructor is done.
        /// </summary>
        public YoutubeSource() : base("YouTube Source", "Read data from YouTube.", "YoutubeSource") { DefaultProvider = ApiProvider.YouTube; }
    }
}
