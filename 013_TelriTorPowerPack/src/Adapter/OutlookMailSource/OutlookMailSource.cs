/*
 * Registers an Outlook Mail variant of the API source adapter. It inherits ApiSource unchanged
 * apart from its registration attribute, resource strings and a preset Outlook Mail provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    [DtsPipelineComponent(
        DisplayName="ZS Outlook Mail Source",
        Description = "Read data from Microsoft Outlook Mail.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OutlookMailSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Chains to ApiSource with Outlook Mail resource strings and the full type name as class
        /// name.
        /// </summary>
        public OutlookMailSource()
            : base(Resources.OutlookMailSourceName, Resources.OutlookMailSourceDesc, typeof(OutlookMailSource).FullName)
        {
            // Set in the body, after ApiSource has emptied its access mode and query properties,
            // so it is in place once construction ends.
            DefaultProvider = ApiProvider.OutlookMail;

        }
    }
}
