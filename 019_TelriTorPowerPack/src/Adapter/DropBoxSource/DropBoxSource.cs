/*
 * Dropbox variant of ApiSource. The base does all the reading, and this class only fixes its
 * identity and default provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    /// <summary>
    /// EditorBrowsable Never hides the class from IntelliSense, while SSIS still finds it through
    /// the pipeline attribute.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Dropbox Source", Description = "Read data from Dropbox.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DropBoxSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Forwards the class name, description and help link to ApiSource.
        /// </summary>
        public DropBoxSource()
            : base("DropBoxSource", "Read data from Dropbox.", "https://telritor.com/links/?id=ssis_powerpack_help&src=DropBoxSource")
        {
            DefaultProvider = ApiProvider.DropBox;
        }

    }
}
