/*
 * Declares a pipeline source adapter for Smartsheet built on the generic ApiSource component,
 * contributing only its attribute and a preselected provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.SmartsheetSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.SmartsheetSource.SmartsheetSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Smartsheet Source",
       Description = "Read data from Smartsheet.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SmartsheetSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class SmartsheetSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        /// <summary>
        /// Identity values go to the base constructor first; the provider assignment in the body
        /// runs after it.
        /// </summary>
        public SmartsheetSource() : base(Consts.CLASSNAME, HelpLinks.SmartsheetSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.Smartsheet;
        }
    }
}
