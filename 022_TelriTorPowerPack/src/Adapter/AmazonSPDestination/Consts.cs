/*
 * Holds the compile-time identity of the Amazon Selling Partner (SP-API) destination: the
 * ApiProvider it defaults to, its class and display names, description, icon resource, designer
 * type name and help link. Every member is const, so its value is copied into any assembly
 * compiled against it, and a change takes effect there only after a rebuild.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Xml.Serialization;
using System.Xml.Xsl;
using ADODB;
using Castle.Components.DictionaryAdapter.Xml;
using CsvHelper;
using TelriTor.Common;
using TelriTor.Common.Auth;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Ssis;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Logging;
using TelriTor.Common.Parser;
using TelriTor.Common.Security;
using TelriTor.Common.Workflow;
using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.Exception;
using TelriTor.Data.Client.WebService;
using TelriTor.Data.SsisHelper;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack;
using TelriTor.PowerPack.Connection.Api;
using TelriTor.PowerPack.Helpers.InfoHelper;

namespace TelriTor.PowerPack.Adapter.AmazonSPDestination
{
    public static class Consts
    {
        /// <summary>
        /// The matching source Consts sets this same ApiProvider value.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AmazonSp;

        public const string CLASSNAME = "AmazonSPDestination";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Destination";
        public const string DESCRIPTION = "Write data to Amazon Selling Partner (SP-API).";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Destination";
        /// <summary>
        /// This icon sits under the Resources.Api.Adapter path, unlike the S3 adapters'
        /// Resources.Adapter icons.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPDestination.ico";
        /// <summary>
        /// Assembly-qualified name of the designer type; the namespace, type name and assembly must
        /// match that type.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPDestination.AmazonSPDestinationUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.com/api/integration-hub/amazon-selling-partner-connector/help/ssis/getting-started/";

    }

}
