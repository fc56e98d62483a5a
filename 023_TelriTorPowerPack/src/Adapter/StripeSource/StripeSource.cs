/*
 * Declares a pipeline source adapter for Stripe that takes all reading behaviour from the generic
 * ApiSource component and presets only its provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.StripeSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Stripe Source",
       Description = "Read data from Stripe.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.StripeSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class StripeSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public StripeSource() : base(Consts.CLASSNAME, HelpLinks.StripeSource, ClassInfo.ICO_FILE)
        {
            // Runs after the base constructor, so this provider replaces any default the base set.
            DefaultProvider = ApiProvider.Stripe;
        }
    }
}
