/*
 * Declares a pipeline source adapter for ServiceNow that inherits all reading behaviour from the
 * generic ApiSource component and presets only identity values and the provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ServiceNowSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.ServiceNowSource.ServiceNowSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS ServiceNow Source",
       Description = "Read data from ServiceNow.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ServiceNowSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ServiceNowSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public ServiceNowSource() : base(Consts.CLASSNAME, HelpLinks.ServiceNowSource, ClassInfo.ICO_FILE)
        {
            // Set after the base constructor, so this provider overrides any default the base
            // constructor assigned.
            DefaultProvider = ApiProvider.ServiceNow;
        }
    }
}
