using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.JiraDestination
{
    public class JiraDestinationUI : ApiDestinationUI
    {
        public JiraDestinationUI() : base(ApiProvider.Jira)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "JiraDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>JiraDestination */
            displayName = "Atlassian Jira Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Atlassian Jira and Jira Service Desk JSON REST API in seamless manner.Create issue, Update Ticket, Create Service Desk Customer Request, Update ticket status, etc.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.Jira.ico";
            helpFile = helpPath + "/Destinations/JiraDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
