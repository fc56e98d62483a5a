/*
 * Declares a pipeline source adapter for Power BI built on the generic ApiSource component, adding
 * only designer metadata and a preselected provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    /// <summary>
    /// CurrentVersion is compared by the runtime with the version stored in a package to decide
    /// whether the component needs upgrading.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Power BI Source",
       Description = "Read data from Power BI.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBISource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PowerBISource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public PowerBISource() : base(Consts.CLASSNAME, HelpLinks.PowerBISource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.PowerBI;
        }
    }
}
