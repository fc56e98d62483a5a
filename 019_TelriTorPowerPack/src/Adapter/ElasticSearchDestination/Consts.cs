/*
 * Constant identity for the ElasticSearch destination: default ApiProvider.ElasticSearch, plus
 * class, display and toolbox names, description, embedded icon, editor type and help address.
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

namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    public static class Consts
    {
        /// <summary>
        /// Const members can be used in attribute arguments and switch labels, and their values are
        /// compiled into callers, so changes here need dependent assemblies rebuilt.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;
        public const string CLASSNAME = "ElasticSearchDestination";
        public const string DISPLAY_NAME_BASE = "ElasticSearch Destination";
        public const string DESCRIPTION = "Write data to ElasticSearch.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico";
        /// <summary>
        /// Editor type name; the UI assembly part after the first comma is the same for every
        /// adapter in this set.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}
