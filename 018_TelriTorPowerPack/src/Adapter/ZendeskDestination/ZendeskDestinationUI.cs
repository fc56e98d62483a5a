using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ZendeskDestination
{
    public class ZendeskDestinationUI : ApiDestinationUI
    {
        public ZendeskDestinationUI() : base(ApiProvider.Zendesk)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ZendeskDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>ZendeskDestination */
            displayName = "Zendesk Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Zendesk JSON REST API in seamless manner.Update or List Tickets, Account, Users, Helpdesk, or use Search API.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.Zendesk.ico";
            helpFile = helpPath + "/Destinations/ZendeskDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
