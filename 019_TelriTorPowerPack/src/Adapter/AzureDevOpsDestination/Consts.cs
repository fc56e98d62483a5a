/*
 * Constant identity for the Azure DevOps destination: ApiProvider.AzureDevOps as default provider,
 * plus class, display and toolbox names, description, icon resource, editor type and help address.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.BaseClasses;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Ini;
using TelriTor.Common.Attributes;
using TelriTor.PowerPack.Resources;
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    public static class Consts
    {
        /// <summary>
        /// A const enum value, so it can serve as an attribute argument or switch label, and
        /// callers compile its value in.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;
        public const string CLASSNAME = "AzureDevOpsDestination";
        public const string DISPLAY_NAME_BASE = "Azure DevOps Destination";
        public const string DESCRIPTION = "Write data to Azure DevOps.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// The same address as the Azure DevOps source's HELP_URL.
        /// </summary>
        public const string HELP_URL = "https://telritor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}
