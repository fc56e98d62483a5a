/*
 * Registers an SSIS source for ServiceNow whose behaviour is all inherited from ApiSource; it only
 * sets its designer metadata and provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS ServiceNow Source",
        Description = "Read data from ServiceNow.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.ServiceNowSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ServiceNowSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The three base arguments are a display string, the description repeated from the
        /// attribute, and the class name, so keep them matching the attribute when editing.
        /// DefaultProvider is set after base construction.
        /// </summary>
        public ServiceNowSource() : base("ServiceNow Source", "Read data from ServiceNow.", "ServiceNowSource") { DefaultProvider = ApiProvider.ServiceNow; }
    }
}
