/*
 * Registers a OneDrive variant of the API source adapter. ApiSource supplies all behaviour; this
 * class swaps in its own names, icon and editor type and presets the OneDrive provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.OneDriveSource
{
    [DtsPipelineComponent(
        DisplayName="ZS OneDrive Source",
        Description = "Read data from Microsoft OneDrive.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OneDriveSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.OneDriveSource.OneDriveSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OneDriveSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Passes the OneDrive resource strings and this type's full name through ApiSource's
        /// three-argument constructor.
        /// </summary>
        public OneDriveSource()
            : base(Resources.OneDriveSourceName, Resources.OneDriveSourceDesc, typeof(OneDriveSource).FullName)
        {
            // Assigned after base construction so new components start with the OneDrive provider.
            DefaultProvider = ApiProvider.OneDrive;

        }
    }
}
