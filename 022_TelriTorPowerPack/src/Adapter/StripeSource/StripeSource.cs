/*
 * Registers an SSIS source for Stripe that inherits its reading from ApiSource and sets only its
 * metadata and provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.StripeSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Stripe Source",
        Description = "Read data from Stripe.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.StripeSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StripeSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The description and class name are repeated from the attribute and type, so edits must
        /// be made in both places. The provider is set after the base constructor.
        /// </summary>
        public StripeSource() : base("Stripe Source", "Read data from Stripe.", "StripeSource") { DefaultProvider = ApiProvider.Stripe; }
    }
}
