/*
 * HubSpot source whose behaviour all comes from ApiSource. The constructor only supplies identity
 * text and the default provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    /// <summary>
    /// The icon path and editor type follow the namespace naming pattern, so they must be kept in
    /// step when anything is renamed.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS HubSpot Source", Description = "Read data from HubSpot.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HubSpotSource : ApiSource.ApiSource
    {
        public HubSpotSource()
            : base("HubSpotSource", "Read data from HubSpot.", "https://telritor.com/links/?id=ssis_powerpack_help&src=HubSpotSource")
        {
            // Overwrites whatever default the base constructor set.
            DefaultProvider = ApiProvider.HubSpot;
        }

    }
}
