/*
 * Registers an SSIS source for Outlook mail that inherits all reading from ApiSource and fixes
 * only its metadata and provider.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Outlook Mail Source",
        Description = "Read data from Microsoft Outlook Mail.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.OutlookMailSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OutlookMailSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The provider chosen is ApiProvider.AzureEmail rather than a value named after Outlook,
        /// and it is set after the base constructor. The strings repeat the attribute description
        /// and the class name.
        /// </summary>
        public OutlookMailSource() : base("Outlook Mail Source", "Read data from Microsoft Outlook Mail.", "OutlookMailSource") { DefaultProvider = ApiProvider.AzureEmail; }
    }
}
