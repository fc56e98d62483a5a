/*
 * OneDrive source that reuses ApiSource unchanged and presets the Microsoft OneDrive provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    /// <summary>
    /// The description text appears both here and in the constructor, and editing one leaves the
    /// other as it was.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS OneDrive Source", Description = "Read data from Microsoft OneDrive.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OneDriveSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OneDriveSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The third argument is the help link handed to the base.
        /// </summary>
        public OneDriveSource()
            : base("OneDriveSource", "Read data from Microsoft OneDrive.", "https://telritor.com/links?id=10308")
        {
            // MSOneDrive is the enum member for this service.
            DefaultProvider = ApiProvider.MSOneDrive;
        }

    }
}
