using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ElasticSearchDestination
{
    public class ElasticSearchDestinationUI : ApiDestinationUI
    {
        public ElasticSearchDestinationUI() : base(ApiProvider.ElasticSearch)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ElasticSearchDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>ElasticSearchDestination */
            displayName = "ElasticSearch Destination";	/* Column with (Display Name) */
            description = "Connect and Update ElasticSearch Index, Update or List Records";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.Elastic.ico";
            helpFile = helpPath + "/Destinations/ElasticSearchDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
