/*
 * Constants for the ServiceNow source. Each one is used either in its DtsPipelineComponent
 * attribute, which accepts only constants, or in the base constructor call.
 */
namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    public static class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowSource.ico";
        public const string DISPLAY_NAME_BASE = "ServiceNow Source";

        public const string CLASSNAME = "ServiceNowSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ServiceNow Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from ServiceNow.";
    }
}
