/*
 * Editor for an ElasticSearch source component. All pages, preview and form setup come from
 * ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    public class ElasticSearchSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.ElasticSearch, which the general settings page
        /// receives through GetPages.
        /// </summary>
        public ElasticSearchSourceUI() : base(ApiProvider.ElasticSearch)
        {
        }

        /// <summary>
        /// GetClassName returns "ElasticSearchSource" from here. The form shows the display name
        /// and description, with the icon shared by the ElasticSearch destination.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ElasticSearchSource";
            displayName = "ElasticSearch Source";
            description = "Connect and read ElasticSearch Index data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.Elastic.ico";
            helpFile = helpPath + "/Destinations/ElasticSearchDestination.htm";
        }
    }
}
