using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.HubSpotDestination
{
    public class HubSpotDestinationUI : ApiDestinationUI
    {
        public HubSpotDestinationUI() : base(ApiProvider.HubSpot)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "HubSpotDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>HubSpotDestination */
            displayName = "HubSpot Destination";	/* Column with (Display Name) */
            description = "Connect and Work with HubSpot REST API/JSON in seamless manner.Upsert, Update or List Contacts, Emails, Campaigns, Forms and more .";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.HubSpot.ico";  //Must be present on Icon folder
            helpFile = helpPath + "/Destinations/HubSpotDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
