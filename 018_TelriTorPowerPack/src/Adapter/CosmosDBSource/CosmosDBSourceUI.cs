/*
 * Editor for a DocumentDB / CosmosDB source component, built entirely on ApiSourceUI.
 */
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.CosmosDBSource
{
    public class CosmosDBSourceUI : ApiSourceUI
    {
        /// <summary>
        /// Passes ApiProvider.CosmosDBDestination, which GetPages sets on the general settings
        /// page.
        /// </summary>
        public CosmosDBSourceUI() : base(ApiProvider.CosmosDBDestination)
        {
        }

        /// <summary>
        /// These values feed GetClassName, the form title, icon and help. The icon is the one the
        /// CosmosDB destination also names.
        /// </summary>
        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "CosmosDBSource";
            displayName = "DocumentDB (CosmosDB) Source";
            description = "Connect and read DocumentDB or CosmosDB data in seamless manner.";
            icoFile = "TelriTor.PowerPack.Adapter.CosmosDB.ico";
            helpFile = helpPath + "/Destinations/CosmosDBDestination.htm";
        }
    }
}
