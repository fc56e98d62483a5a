/*
 * Fixes the constant identity of the Amazon Selling Partner destination: the ApiProvider it
 * defaults to, its class, display and toolbox names, description, embedded icon resource, editor
 * type and help address. Every member is const, so referencing assemblies embed the values at
 * compile time and must be rebuilt when one changes.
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

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSP;
        public const string CLASSNAME = "AmazonSPDestination";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";
        /// <summary>
        /// Manifest resource name; it must equal the icon's embedded resource path exactly,
        /// including case.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";
    }
}
