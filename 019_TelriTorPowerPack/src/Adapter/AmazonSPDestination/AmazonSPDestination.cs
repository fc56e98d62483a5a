using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
#if !IS2012
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
    [DtsPipelineComponent(
        DisplayName = "VALTERO Amazon Selling Partner Destination",
        Description = "Write data to Amazon Selling Partner (SP-API).",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI," + AssemblyRef.AssemblyRef.UIAssemblyRef,
        ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.DestinationAdapter,
        CurrentVersion = 1)]
    public class AmazonSPDestination : ApiDestination.ApiDestination
    {
        public AmazonSPDestination()
            : base(
                AmazonSPConst.COMP_NAME,
                AmazonSPConst.COMP_CONTACT_INFO,
                AmazonSPConst.COMP_DESCRIPTION)
        {
            DefaultProvider = ApiProvider.AmazonSP;
        }
    }
}
