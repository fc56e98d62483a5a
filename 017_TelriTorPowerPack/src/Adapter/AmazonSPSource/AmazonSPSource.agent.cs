/*
 * Names the Amazon Selling Partner source: the API provider it defaults to, its class and display
 * names, icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    public static class Consts
    {
        /// <summary>
        /// The provider and help link are the same as the destination's, and the toolbox name puts
        /// a prefix before DISPLAY_NAME_BASE.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;

        public const string CLASSNAME = "AmazonSPSource";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Source";
        public const string DESCRIPTION = "Read data from Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";


    }
}
