/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Google BigQuery
 * source component, tied to the GoogleBigQuery provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.GoogleBigQuerySource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the destination constants, so both components name one
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.GoogleBigQuery;

        public const string CLASSNAME = "GoogleBigQuerySource";

        public const string DISPLAY_NAME_BASE = "Google BigQuery Source";
        public const string DESCRIPTION = "Read data from Google BigQuery.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Google BigQuery Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQuerySource.ico";

        /// <summary>
        /// Assembly-qualified editor type name; each comma-separated part must match the UI
        /// assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleBigQuerySource.GoogleBigQuerySourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/google-bigquery-connector/help/ssis/getting-started/";
    }
}
