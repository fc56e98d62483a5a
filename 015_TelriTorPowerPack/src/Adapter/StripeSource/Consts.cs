/*
 * Constants for the Stripe source, const because the DtsPipelineComponent attribute can take only
 * compile-time values. DISPLAY_NAME_BASE goes to the base constructor instead.
 */
namespace TelriTor.PowerPack.Adapter.StripeSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.StripeSource.ico";
        public const string DISPLAY_NAME_BASE = "Stripe Source";

        public const string CLASSNAME = "StripeSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Stripe Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Stripe.";
    }
}
