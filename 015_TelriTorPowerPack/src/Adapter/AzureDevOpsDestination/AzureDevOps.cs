/*
 * Declares constants for the Azure DevOps connector. It has a standalone static Consts class for
 * the destination and adds to the source's partial Consts class, which is brought into scope with
 * using static. Both classes name ApiProvider.AzureDevOps and the same help page.
 */
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Cloud;
using static TelriTor.PowerPack.Adapter.AzureDevOpsSource.Consts;

#region Destination Consts
namespace TelriTor.PowerPack.Adapter.AzureDevOpsDestination
{
    public static class Consts
    {
        /// <summary>
        /// Matches the source's DEFAULT_PROVIDER, so destination and source resolve to one API
        /// provider.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;

        public const string CLASSNAME = "AzureDevOpsDestination";
        public const string DISPLAY_NAME_BASE = "Azure DevOps Destination";
        public const string DESCRIPTION = "Write data to Azure DevOps.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure DevOps Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsDestination.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureDevOpsDestination.AzureDevOpsDestinationUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";
    }
}
#endregion


#region Source Consts
namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    public static partial class Consts
    {
        /// <summary>
        /// Source-side copy of the provider and help link. Keep it in step with the destination
        /// constants above when either changes.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.AzureDevOps;

        public const string HELP_URL = "https://telritor.example/api/integration-hub/azure-devops-connector/help/ssis/getting-started/";


    }
}
#endregion
