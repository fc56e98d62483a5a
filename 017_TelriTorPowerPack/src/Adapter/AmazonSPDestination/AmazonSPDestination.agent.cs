/*
 * Names the Amazon Selling Partner destination: the API provider it defaults to, its class and
 * display names, icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Selling Partner source's Consts uses the same provider and help link. Unlike the S3
        /// and DynamoDB Consts, this class has no version or support flags.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string CLASSNAME = "AmazonSPDestination";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";

    }
}
