/*
 * Registers a Google Sheets variant of the API source adapter. Behaviour is inherited from
 * ApiSource; the class supplies its own names, icon and editor type and presets the Google Sheets
 * provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.GoogleSheetsSource
{
    [DtsPipelineComponent(
        DisplayName="ZS Google Sheets Source",
        Description = "Read data from Google Sheets.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleSheetsSource.GoogleSheetsSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleSheetsSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Uses ApiSource's three-argument constructor with the Google Sheets resource strings and
        /// this type's full name.
        /// </summary>
        public GoogleSheetsSource()
            : base(Resources.GoogleSheetsSourceName, Resources.GoogleSheetsSourceDesc, typeof(GoogleSheetsSource).FullName)
        {
            // Assigned once ApiSource's constructor has set its properties, so the preset holds
            // after construction.
            DefaultProvider = ApiProvider.GoogleSheets;

        }
    }
}
