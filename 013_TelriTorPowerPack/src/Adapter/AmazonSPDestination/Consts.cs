/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Amazon Selling
 * Partner destination, tied to the AmazonSP API provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default; the AmazonSPSource constants
        /// use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string CLASSNAME = "AmazonSPDestination";

        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name whose version, culture and key token parts must
        /// match the UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}
