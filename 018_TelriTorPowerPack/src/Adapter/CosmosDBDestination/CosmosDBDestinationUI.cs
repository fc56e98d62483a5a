using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.CosmosDBDestination
{
    public class CosmosDBDestinationUI : ApiDestinationUI
    {
        public CosmosDBDestinationUI() : base(ApiProvider.CosmosDBDestination)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "CosmosDBDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>CosmosDBDestination */
            displayName = "DocumentDB (CosmosDB) Destination";	/* Column with (Display Name) */
            description = "Connect and Work with DocumentDB or CosmosDB in seamless manner. You can Update and Upsert DocumentDB Document.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.CosmosDB.ico";
            helpFile = helpPath + "/Destinations/CosmosDBDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
