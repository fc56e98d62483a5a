/*
 * Presets the generic ApiSource component to the Azure DevOps provider, so every reading step
 * lives in the base class.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.AzureDevOpsSource
{
    /// <summary>
    /// CurrentVersion 1 is the version SSIS compares with a saved package to decide whether an
    /// upgrade is needed.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Azure DevOps Source", Description = "Read data from Azure DevOps.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.AzureDevOpsSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.AzureDevOpsSource.AzureDevOpsSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureDevOpsSource : ApiSource.ApiSource
    {
        public AzureDevOpsSource()
            : base("AzureDevOpsSource", "Read data from Azure DevOps.", "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureDevOpsSource")
        {
            // The base constructor has already run when this line sets the default provider.
            DefaultProvider = ApiProvider.AzureDevOps;
        }

    }
}
