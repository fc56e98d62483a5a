/*
 * Registers a SharePoint Online variant of the API source adapter. Behaviour is inherited from
 * ApiSource; the class supplies its own names, icon and editor type and presets the SharePoint
 * provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.SharePointSource
{
    [DtsPipelineComponent(
        DisplayName="ZS SharePoint Online Source",
        Description = "Read data from SharePoint Online.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.SharePointSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.SharePointSource.SharePointSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SharePointSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Chains to ApiSource with the SharePoint name, description and full type name.
        /// </summary>
        public SharePointSource()
            : base(Resources.SharePointSourceName, Resources.SharePointSourceDesc, typeof(SharePointSource).FullName)
        {
            // Runs after ApiSource's constructor, so new components start with the SharePoint
            // provider.
            DefaultProvider = ApiProvider.SharePoint;

        }
    }
}
