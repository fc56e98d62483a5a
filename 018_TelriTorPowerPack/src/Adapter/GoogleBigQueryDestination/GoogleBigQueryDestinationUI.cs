using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.GoogleBigQueryDestination
{
    public class GoogleBigQueryDestinationUI : ApiDestinationUI
    {
        public GoogleBigQueryDestinationUI() : base(ApiProvider.GoogleBigQuery)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "GoogleBigQueryDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>GoogleBigQueryDestination */
            displayName = "Google BigQuery Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Google BigQuery REST API/JSON in seamless manner.Create BigQuery Dataset ,Create BigQuery Tabele,Insert data table,Query BigQuery table and save to bigquery table. ";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.GoogleBigQuery.ico";  //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/GoogleBigQueryDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
