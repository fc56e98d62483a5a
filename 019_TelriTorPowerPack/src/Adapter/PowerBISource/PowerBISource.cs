/*
 * Power BI source component. It is an ApiSource subclass whose only job is to name itself and
 * preset the PowerBI provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.PowerBISource
{
    /// <summary>
    /// The SSIS designer reads this attribute to list and draw the component. It holds metadata
    /// only.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Power BI Source", Description = "Read data from Power BI.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.PowerBISource.ico", UITypeName = "TelriTor.PowerPack.Adapter.PowerBISource.PowerBISourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PowerBISource : ApiSource.ApiSource
    {
        public PowerBISource()
            : base("PowerBISource", "Read data from Power BI.", "https://telritor.com/links/?id=ssis_powerpack_help&src=PowerBISource")
        {
            // Set after base construction has finished.
            DefaultProvider = ApiProvider.PowerBI;
        }

    }
}
