/*
 * Constant strings for the Azure DevOps source, kept const so the DtsPipelineComponent attribute
 * can take them. The class is partial, so other declarations may add members.
 */
namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public static partial class Consts
    {
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico";
        public const string DISPLAY_NAME_BASE = "Azure DevOps Source";

        public const string CLASSNAME = "AzureDevOpsSource";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Source";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI," + Common.Consts.UI_ASSEMBLY_NAME_FULL;
        public const string DESCRIPTION = "Read data from Azure DevOps.";
    }
}
