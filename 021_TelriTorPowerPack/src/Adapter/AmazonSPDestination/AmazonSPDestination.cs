/*
 * Registers an SSIS destination adapter whose only logic is in its base API destination class. The
 * constructor passes the display name, description and class name to that base and preselects the
 * provider, so the generic write logic targets this service by default.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System.ComponentModel;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{

    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        DisplayName = "ZS Amazon Selling Partner Destination",
        Description = "Write data to Amazon Selling Partner (SP-API).",
        ComponentType = ComponentType.DestinationAdapter,
        UITypeName = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1
        ,IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico")]
    public class AmazonSPDestination : ApiDestination.ApiDestination
    {
        public AmazonSPDestination()
            :base( "ZS Amazon Selling Partner Destination", "Write data to Amazon Selling Partner (SP-API).", "AmazonSPDestination")
        {
            // Runs after the base constructor, so it overrides whatever provider the base may have
            // set.
            DefaultProvider = ApiProvider.AmazonSP;
        }
    }
}
