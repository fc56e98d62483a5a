/*
 * Names the ElasticSearch source: the API provider it defaults to, its class and display names,
 * icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    public static class Consts
    {
        /// <summary>
        /// The provider and help link match the destination's, and, unlike the older Consts
        /// classes, no version or support flags are declared.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;

        public const string CLASSNAME = "ElasticSearchSource";
        public const string DISPLAY_NAME_BASE = "ElasticSearch Source";
        public const string DESCRIPTION = "Read data from ElasticSearch.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";

    }
}
