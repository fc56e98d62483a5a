/*
 * Declares a pipeline source adapter for Azure DevOps that reuses the generic ApiSource component
 * unchanged except for its designer attribute and a preselected provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    /// <summary>
    /// The editor type in UITypeName must exist in the UI assembly under exactly this name, or the
    /// designer cannot open the component.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Azure DevOps Source",
       Description = "Read data from Azure DevOps.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class AzureDevOpsSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public AzureDevOpsSource() : base(Consts.CLASSNAME, HelpLinks.AzureDevOpsSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.AzureDevOps;
        }
    }
}
