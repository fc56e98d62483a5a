/*
 * YouTube source made from ApiSource by presetting its provider. Nothing else is overridden.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.YoutubeSource
{
    /// <summary>
    /// The display name spells it "YouTube", while the icon resource and editor type strings use
    /// the class spelling "Youtube".
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS YouTube Source", Description = "Read data from YouTube.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.YoutubeSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.YoutubeSource.YoutubeSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class YoutubeSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Supplies the identity strings for the base.
        /// </summary>
        public YoutubeSource()
            : base("YoutubeSource", "Read data from YouTube.", "https://telritor.com/links/?id=ssis_powerpack_help&src=YoutubeSource")
        {
            // Set once the base constructor has run.
            DefaultProvider = ApiProvider.Youtube;
        }

    }
}
