/*
 * Compile-time strings for the Amazon Selling Partner source. The toolbox name, description, icon
 * and UI type feed its DtsPipelineComponent attribute, which accepts only constants, and
 * DISPLAY_NAME_BASE goes to the base constructor.
 */
namespace TelriTor.PowerPack.Adapter.AmazonSPSource
{
    public static partial class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AmazonSPSource.ico";
        public const string DISPLAY_NAME_BASE = "Amazon Selling Partner Source";

        public const string CLASSNAME = "AmazonSPSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Selling Partner Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonSPSource.AmazonSPSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Amazon Selling Partner (SP-API).";
    }
}
