/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Azure DevOps source
 * component, tied to the AzureDevOps provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public static class Consts
    {
        /// <summary>
        /// Same ApiProvider member as the destination constants, so both components name the same
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;

        public const string CLASSNAME = "AzureDevOpsSource";

        public const string DISPLAY_NAME_BASE = "Azure DevOps Source";
        public const string DESCRIPTION = "Read data from Azure DevOps.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Source";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico";

        /// <summary>
        /// Assembly-qualified editor type name; each comma-separated part must match the UI
        /// assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}
