/*
 * Registers a Power BI variant of the API source adapter. All reading logic comes from ApiSource;
 * this class provides its own names, icon and editor type and presets the Power BI provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    [DtsPipelineComponent(
        DisplayName="ZS Power BI Source",
        Description = "Read data from Power BI.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBISource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    // ReSharper disable once InconsistentNaming
    public class PowerBISource : ApiSource.ApiSource
    {
        /// <summary>
        /// Uses ApiSource's shared constructor with the Power BI name, description and full type
        /// name.
        /// </summary>
        public PowerBISource()
            : base(Resources.PowerBISourceName, Resources.PowerBISourceDesc, typeof(PowerBISource).FullName)
        {
            // Follows base construction, so new components carry the Power BI provider from the
            // start.
            DefaultProvider = ApiProvider.PowerBI;

        }
    }
}
