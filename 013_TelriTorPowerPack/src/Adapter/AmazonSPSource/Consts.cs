/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Amazon Selling
 * Partner source, tied to the AmazonSP API provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the AmazonSPDestination constants, so source and destination
        /// name the same provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP; 

        public const string CLASSNAME = "AmazonSPSource";

        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Source";
        public const string DESCRIPTION = "Read data from Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico";

        /// <summary>
        /// Assembly-qualified editor type name; every comma-separated part must match the UI
        /// assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}
