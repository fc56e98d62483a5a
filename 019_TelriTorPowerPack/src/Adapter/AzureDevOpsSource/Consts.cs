/*
 * Constant identity for the Azure DevOps source, parallel to the destination's: default provider,
 * names, description, icon, editor type and help address.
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

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;
        public const string CLASSNAME = "AzureDevOpsSource";
        public const string DISPLAY_NAME_BASE = "Azure DevOps Source";
        public const string DESCRIPTION = "Read data from Azure DevOps.";
        /// <summary>
        /// The toolbox name is the base display name with a ZS prefix, the pattern each Consts
        /// class in this set follows.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Source";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico";
        /// <summary>
        /// Editor type name; the Source and Destination versions differ only in that suffix.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}
