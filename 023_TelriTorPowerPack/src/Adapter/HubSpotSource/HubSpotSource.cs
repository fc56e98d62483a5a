/*
 * Declares a pipeline source adapter for HubSpot that reuses the generic ApiSource component,
 * contributing only its attribute and a default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.HubSpotSource
{
    /// <summary>
    /// UITypeName must name an existing editor type in the UI assembly, or the designer cannot open
    /// this component.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.HubSpotSource.HubSpotSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS HubSpot Source",
       Description = "Read data from HubSpot.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.HubSpotSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class HubSpotSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public HubSpotSource() : base(Consts.CLASSNAME, HelpLinks.HubSpotSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.HubSpot;
        }
    }
}
