/*
 * Declares a pipeline source adapter for the Amazon Selling Partner API that inherits all reading
 * behaviour from the generic ApiSource component and adds nothing beyond its attribute and
 * constructor defaults.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Amazon Selling Partner Source",
       Description = "Read data from Amazon Selling Partner (SP-API).",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class AmazonSPSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public AmazonSPSource() : base(Consts.CLASSNAME, HelpLinks.AmazonSpSource, ClassInfo.ICO_FILE)
        {
            // Set after the base constructor has run, so this provider replaces whatever default
            // the base constructor left in place.
            DefaultProvider = ApiProvider.AmazonSP;
        }
    }
}
