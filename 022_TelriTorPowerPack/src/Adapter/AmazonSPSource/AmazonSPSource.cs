/*
 * Registers an SSIS source component for the Amazon Selling Partner API that adds no behaviour of
 * its own; reading is inherited from ApiSource, and this class only fixes its designer metadata
 * and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Amazon Selling Partner Source",
        Description = "Read data from Amazon Selling Partner (SP-API).",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.AmazonSPSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonSPSource : ApiSource.ApiSource
    {
        /// <summary>
        /// DefaultProvider is assigned in the constructor body, so it takes effect only after the
        /// ApiSource constructor has run.
        /// </summary>
        public AmazonSPSource() : base("Amazon Selling Partner Source", "Read data from Amazon Selling Partner (SP-API).", "AmazonSPSource") { DefaultProvider = ApiProvider.AmazonSP; }
    }
}
