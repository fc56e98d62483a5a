/*
 * Supplies the fixed names, icon resource, UI type name and help link for the ElasticSearch
 * destination component, tied to the ElasticSearch API provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default; the ElasticSearchSource
        /// constants use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;

        public const string CLASSNAME = "ElasticSearchDestination";

        public const string DISPLAY_NAME_BASE = "ElasticSearch Destination";
        public const string DESCRIPTION = "Write data to ElasticSearch.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name whose version, culture and key token must match the
        /// UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}
