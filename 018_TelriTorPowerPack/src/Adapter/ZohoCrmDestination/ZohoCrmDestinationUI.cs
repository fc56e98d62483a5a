using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.ZohoCrmDestination
{
    public class ZohoCrmDestinationUI : ApiDestinationUI
    {
        public ZohoCrmDestinationUI() : base(ApiProvider.ZohoCrm)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "ZohoCrmDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>ZohoCrmDestination */
            displayName = "Zoho CRM Destination";	/* Column with (Display Name) */
            description = "Connect and Work with Zoho CRM data in seamless manner. Create account upstream and topstream leads accounts, Update or list Accounts, Invoices & many other type of records.";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.ZohoCrm.ico";
            helpFile = helpPath + "/Destinations/ZohoCrmDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
