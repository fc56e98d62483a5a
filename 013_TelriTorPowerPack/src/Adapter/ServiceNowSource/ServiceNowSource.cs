/*
 * Registers a ServiceNow variant of the API source adapter. It keeps ApiSource's behaviour,
 * changing only the registered names, icon and editor, and presets the ServiceNow provider.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    [DtsPipelineComponent(
        DisplayName="ZS ServiceNow Source",
        Description = "Read data from ServiceNow.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ServiceNowSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Forwards ServiceNow resource strings and this type's full name to ApiSource's
        /// three-argument constructor.
        /// </summary>
        public ServiceNowSource()
            : base(Resources.ServiceNowSourceName, Resources.ServiceNowSourceDesc, typeof(ServiceNowSource).FullName)
        {
            // Assigned after the base constructors finish, so the ServiceNow provider is set once
            // construction ends.
            DefaultProvider = ApiProvider.ServiceNow;

        }
    }
}
