using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ServiceNowDestination
{
    public class ServiceNowDestinationUI : ApiDestinationUI
    {
        public ServiceNowDestinationUI() : base(ApiProvider.ServiceNow)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ServiceNowDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>ServiceNowDestination */
            displayName = "ServiceNow Destination";	/* Column with (Display Name) */
            description = "Connect and Work with ServiceNow CRM data in seamless manner. Create account upstream and topstream leads accounts, Update or list Accounts, Invoices & many other type of records.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.ServiceNow.ico";
            helpFile = helpPath + "/Destinations/ServiceNowDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
