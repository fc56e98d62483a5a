/*
 * Registers a HubSpot variant of the API source adapter. It keeps ApiSource's behaviour and only
 * changes the registered names, icon and editor, presetting the HubSpot provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    [DtsPipelineComponent(
        DisplayName="ZS HubSpot Source",
        Description = "Read data from HubSpot.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HubSpotSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Forwards HubSpot resource strings and the full type name to ApiSource's shared
        /// constructor.
        /// </summary>
        public HubSpotSource()
            : base(Resources.HubSpotSourceName, Resources.HubSpotSourceDesc, typeof(HubSpotSource).FullName)
        {
            // Runs after base construction, giving new components a HubSpot provider from the
            // start.
            DefaultProvider = ApiProvider.HubSpot;

        }
    }
}
