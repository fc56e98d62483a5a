/*
 * Zendesk source component. ApiSource supplies the behaviour, and this class supplies the toolbox
 * entry and default provider.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    /// <summary>
    /// The icon and editor type are found by name at design time, so these strings must match the
    /// embedded resource and the UI class.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS Zendesk Source", Description = "Read data from Zendesk.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZendeskSource : ApiSource.ApiSource
    {
        public ZendeskSource()
            : base("ZendeskSource", "Read data from Zendesk.", "https://telritor.com/links/?id=ssis_powerpack_help&src=ZendeskSource")
        {
            // Provider preset for new instances.
            DefaultProvider = ApiProvider.Zendesk;
        }

    }
}
