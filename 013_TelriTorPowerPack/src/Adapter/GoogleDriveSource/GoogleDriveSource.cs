/*
 * Registers a Google Drive variant of the API source adapter. It inherits all behaviour from
 * ApiSource and differs only in its registration attribute, resource strings and the preset Google
 * Drive provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.GoogleDriveSource
{
    [DtsPipelineComponent(
        DisplayName="ZS Google Drive Source",
        Description = "Read data from Google Drive.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleDriveSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleDriveSource.GoogleDriveSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleDriveSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Hands the Google Drive name, description and full type name to ApiSource's shared
        /// constructor.
        /// </summary>
        public GoogleDriveSource()
            : base(Resources.GoogleDriveSourceName, Resources.GoogleDriveSourceDesc, typeof(GoogleDriveSource).FullName)
        {
            // Presets the provider for the component; the assignment follows base construction.
            DefaultProvider = ApiProvider.GoogleDrive;

        }
    }
}
