using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Adapter.ApiDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.StripeDestination
{
    public class StripeDestinationUI : ApiDestinationUI
    {
        public StripeDestinationUI() : base(ApiProvider.Stripe)
        {
        }

        public override void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "StripeDestination";	/* Class name of Main UI class (XXX.cs) => Column with (Component Class Name) =>StripeDestination */
            displayName = "Stripe Destination";	/* Column with (Display Name) */
            description = "Connect and Update Stripe data in seamless manner. Create a charge, retrieve/update/list charges or disputes";	/* Column with (Description) */
            icoFile = "TelriTor.PowerPack.Adapter.Stripe.ico";
            helpFile = helpPath + "/Destinations/StripeDestination.htm";	/* compiled help value of (help files) */
        }
    }
}
