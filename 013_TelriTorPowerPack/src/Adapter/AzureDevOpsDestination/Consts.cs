/*
 * Supplies the fixed names, icon resource, UI type name and help link for the Azure DevOps
 * destination component, tied to the AzureDevOps provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    public static class Consts
    {
        /// <summary>
        /// The ApiProvider member this component names as its default; the AzureDevOpsSource
        /// constants use the same member.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;

        public const string CLASSNAME = "AzureDevOpsDestination";

        public const string DISPLAY_NAME_BASE = "Azure DevOps Destination";
        public const string DESCRIPTION = "Write data to Azure DevOps.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico";

        /// <summary>
        /// Assembly-qualified editor type name whose version, culture and key token must match the
        /// UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


        public const string HELP_URL = "https://help.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}
