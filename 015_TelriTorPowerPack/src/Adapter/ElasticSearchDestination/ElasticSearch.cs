/*
 * Declares constants for the ElasticSearch connector. The destination gets its own static Consts
 * class, and the source's partial Consts class gains a provider and help link; the source class is
 * also imported with using static. Both name ApiProvider.ElasticSearch and the same help page.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Cloud;
using static TelriTor.PowerPack.Adapter.ElasticSearchSource.Consts;

#region Destination Consts
namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    public static class Consts
    {
        /// <summary>
        /// Equal to the source's DEFAULT_PROVIDER, so both adapters resolve to the ElasticSearch
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;

        public const string CLASSNAME = "ElasticSearchDestination";
        public const string DISPLAY_NAME_BASE = "ElasticSearch Destination";
        public const string DESCRIPTION = "Write data to ElasticSearch.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchDestination.ElasticSearchDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}
#endregion


#region Source Consts
namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    public static partial class Consts
    {
        /// <summary>
        /// Source-side duplicate of the provider and help link declared for the destination;
        /// editing only one of them would leave the two adapters out of step.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;

        public const string HELP_URL = "https://telritor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}
#endregion
