/*
 * Declares constants for the Amazon Selling Partner API connector. It holds a static Consts class
 * for the destination and adds members to the source's partial Consts class, which is also
 * imported with using static. Both sides point at ApiProvider.AmazonSP and share one help page.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Cloud;
using static TelriTor.PowerPack.Adapter.AmazonSPSource.Consts;

#region Destination Consts
namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public static class Consts
    {
        /// <summary>
        /// Same provider value as the source's DEFAULT_PROVIDER below, so both adapters target the
        /// same API.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string CLASSNAME = "AmazonSPDestination";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}
#endregion


#region Source Consts
namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    public static partial class Consts
    {
        /// <summary>
        /// Duplicates the destination's value. Changing one side alone would point the two adapters
        /// at different providers; the same holds for HELP_URL.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string HELP_URL = "https://telritor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";


    }
}
#endregion
