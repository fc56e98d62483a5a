/*
 * Registers a Google BigQuery variant of the API source adapter. All reading logic comes from
 * ApiSource; this class only changes the registered names, icon and editor type, and presets the
 * BigQuery provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.GoogleBigQuerySource
{
    [DtsPipelineComponent(
        DisplayName="ZS Google BigQuery Source",
        Description = "Read data from Google BigQuery.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQuerySource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleBigQuerySource.GoogleBigQuerySourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleBigQuerySource : ApiSource.ApiSource
    {
        /// <summary>
        /// Chains to ApiSource with BigQuery resource strings and this type's full name as the
        /// class name.
        /// </summary>
        public GoogleBigQuerySource()
            : base(Resources.GoogleBigQuerySourceName, Resources.GoogleBigQuerySourceDesc, typeof(GoogleBigQuerySource).FullName)
        {
            // Set after the base constructors finish, so it is in place once construction ends.
            DefaultProvider = ApiProvider.GoogleBigQuery;

        }
    }
}
