using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    /// <summary>
    /// The display text says Outlook Mail, while the provider value set below is Outlook.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Outlook Mail Source", Description = "Read data from Microsoft Outlook Mail.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OutlookMailSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The identity and help link go to ApiSource, which handles all requests.
        /// </summary>
        public OutlookMailSource()
            : base("OutlookMailSource", "Read data from Microsoft Outlook Mail.", "https://telritor.com/links/?id=ssis_powerpack_help&src=OutlookMailSource")
        {
            // New components default to the Outlook provider.
            DefaultProvider = ApiProvider.Outlook;
        }

    }
}
