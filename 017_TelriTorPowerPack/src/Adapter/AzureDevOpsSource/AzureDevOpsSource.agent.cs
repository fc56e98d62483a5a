/*
 * Names the Azure DevOps source: the API provider it defaults to, its class and display names,
 * icon resource, UI type and help link.
 */
using System;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public static class Consts
    {
        /// <summary>
        /// The destination's Consts uses the same provider and help link, and the toolbox name
        /// prefixes DISPLAY_NAME_BASE.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.Azure_Devops;

        public const string CLASSNAME = "AzureDevOpsSource";
        public const string DISPLAY_NAME_BASE = "Azure DevOps Source";
        public const string DESCRIPTION = "Read data from Azure DevOps.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://vendor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";


    }
}
