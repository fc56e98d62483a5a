/*
 * Registers an SSIS source for Google Ads by deriving from ApiSource and presetting the provider;
 * no reading logic lives here.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.GoogleAdsSource
{
    /// <summary>
    /// UITypeName is an assembly-qualified name, so the type name before the comma must match the
    /// editor type in the UI assembly.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.GoogleAdsSource.GoogleAdsSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS Google Ads Source",
        Description = "Read data from Google Ads.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.GoogleAdsSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleAdsSource : ApiSource.ApiSource
    {
        /// <summary>
        /// This sets DefaultProvider after the base constructor has run.
        /// </summary>
        public GoogleAdsSource() : base("Google Ads Source", "Read data from Google Ads.", "GoogleAdsSource") { DefaultProvider = ApiProvider.GoogleAds; }
    }
}
