/*
 * Names the Azure DevOps destination: the API provider it defaults to, its class and display
 * names, icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    public static class Consts
    {
        /// <summary>
        /// The Azure DevOps source's Consts shares this provider value and help link, and this
        /// class declares no support flags or version.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Azure_Devops;

        public const string CLASSNAME = "AzureDevOpsDestination";
        public const string DISPLAY_NAME_BASE = "Azure DevOps Destination";
        public const string DESCRIPTION = "Write data to Azure DevOps.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Destination";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";

    }
}
