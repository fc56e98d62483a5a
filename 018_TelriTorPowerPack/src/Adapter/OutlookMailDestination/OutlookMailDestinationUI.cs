using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.OutlookMailDestination
{
    public class OutlookMailDestinationUI : ApiDestinationUI
    {
        public OutlookMailDestinationUI() : base(ApiProvider.OutlookMail)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "OutlookMailDestination";   /* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>OutlookMailDestination */
            displayName = "Outlook Mail Destination";	/* Column with (Display Name) */
            description = "Connect and Read/Write Data from Microsoft Exchange Email using OData API. Get Messages, Contacts, Created Tasks, Events (Calendar), Create Message, Send Message";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.OutlookMail.ico";
            helpFile = helpPath + "/Destinations/OutlookMailDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
