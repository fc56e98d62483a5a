/*
 * Holds the constant identity of the Amazon Selling Partner source: default ApiProvider, names,
 * description, icon resource, editor type and help address. Each value mirrors the destination's,
 * apart from the Source suffix and wording.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.BaseClasses;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Ini;
using TelriTor.Common.Attributes;
using TelriTor.PowerPack.Resources;
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the destination's Consts.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;
        public const string CLASSNAME = "AmazonSPSource";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Source";
        public const string DESCRIPTION = "Read data from Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico";
        /// <summary>
        /// Assembly-qualified editor type name; the namespace and class before the comma must exist
        /// in the UI assembly named after it.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}
