/*
 * Editor for a Google BigQuery source component. It inherits every page and preview step from
 * ApiSourceUI and adds only a provider and display details.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.GoogleBigQuerySource
{
    public class GoogleBigQuerySourceUI : ApiSourceUI
    {
        /// <summary>
        /// Fixes the provider to ApiProvider.GoogleBigQuery for the general settings page built by
        /// GetPages.
        /// </summary>
        public GoogleBigQuerySourceUI() : base(ApiProvider.GoogleBigQuery)
        {
        }

        /// <summary>
        /// GetClassName and the form read these values. The icon name is the same one the BigQuery
        /// destination uses.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleBigQuerySource";
            displayName = "Google BigQuery Source";
            description = "Connect and read Google BigQuery data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.GoogleBigQuery.ico";
            helpFile = helpPath + "/Destinations/GoogleBigQueryDestination.htm";
        }
    }
}
