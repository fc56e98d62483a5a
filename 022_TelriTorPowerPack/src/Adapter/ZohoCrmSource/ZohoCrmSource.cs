/*
 * Registers an SSIS source for Zoho CRM as a thin ApiSource subclass that sets its toolbox
 * metadata and default provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ZohoCrmSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ZohoCrmSource.ZohoCrmSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Zoho CRM Source",
        Description = "Read data from Zoho CRM.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.ZohoCrmSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ZohoCrmSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The last base argument equals the class name, and the second repeats the attribute
        /// description. DefaultProvider replaces any base default because it is set afterwards.
        /// </summary>
        public ZohoCrmSource() : base("Zoho CRM Source", "Read data from Zoho CRM.", "ZohoCrmSource") { DefaultProvider = ApiProvider.ZohoCRM; }
    }
}
