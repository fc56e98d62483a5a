/*
 * Presets ApiSource to the Google Drive provider. No reading, validation or licensing code lives
 * in this class.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    /// <summary>
    /// Registers the component with the data flow as a version 1 source adapter, along with its
    /// toolbox name, icon and editor.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Google Drive Source", Description = "Read data from Google Drive.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleDriveSource : ApiSource.ApiSource
    {
        public GoogleDriveSource()
            : base("GoogleDriveSource", "Read data from Google Drive.", "https://telritor.com/links/?id=ssis_powerpack_help&src=GoogleDriveSource")
        {
            // This runs once the base constructor has finished, so it has the last word on the
            // default.
            DefaultProvider = ApiProvider.GoogleDrive;
        }

    }
}
