/*
 * Zoom source that presets ApiSource's default provider to Zoom and leaves everything else to the
 * base.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZoomSource
{
    /// <summary>
    /// Registers the toolbox name, icon and editor for the designer, and the component type marks
    /// it as a source.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Zoom Source", Description = "Read data from Zoom.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZoomSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.ZoomSource.ZoomSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZoomSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The base constructor runs first, and then the body sets the provider.
        /// </summary>
        public ZoomSource()
            : base("ZoomSource", "Read data from Zoom.", "https://telritor.com/links/?id=ssis_powerpack_help&src=ZoomSource")
        {
            DefaultProvider = ApiProvider.Zoom;
        }

    }
}
