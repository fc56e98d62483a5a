/*
 * Registers a Zendesk variant of the API source adapter. Everything but its names, icon, editor
 * type and the preset Zendesk provider comes from ApiSource.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    [DtsPipelineComponent(
        DisplayName="ZS Zendesk Source",
        Description = "Read data from Zendesk.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZendeskSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Uses ApiSource's three-argument constructor with Zendesk resource strings and this
        /// type's full name.
        /// </summary>
        public ZendeskSource()
            : base(Resources.ZendeskSourceName, Resources.ZendeskSourceDesc, typeof(ZendeskSource).FullName)
        {
            // Assigned once base construction is done, so the Zendesk provider is set once
            // construction ends.
            DefaultProvider = ApiProvider.Zendesk;

        }
    }
}
