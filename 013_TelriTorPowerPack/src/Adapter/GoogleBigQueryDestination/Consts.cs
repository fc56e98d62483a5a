/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Google BigQuery
 * destination component, tied to the GoogleBigQuery API provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleBigQueryDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member named as this component's default; the GoogleBigQuerySource
        /// constants use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleBigQuery;

        public const string CLASSNAME = "GoogleBigQueryDestination";

        public const string DISPLAY_NAME_BASE = "Google BigQuery Destination";
        public const string DESCRIPTION = "Write data to Google BigQuery.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google BigQuery Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQueryDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name whose version, culture and key token must match the
        /// UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleBigQueryDestination.GoogleBigQueryDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/google-bigquery-connector/help/ssis/getting-started/";
    }
}
