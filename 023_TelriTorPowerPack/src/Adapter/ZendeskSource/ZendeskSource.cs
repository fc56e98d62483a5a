/*
 * Declares a pipeline source adapter for Zendesk built on the generic ApiSource component, adding
 * only its attribute and a preselected provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ZendeskSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.ZendeskSource.ZendeskSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Zendesk Source",
       Description = "Read data from Zendesk.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZendeskSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ZendeskSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public ZendeskSource() : base(Consts.CLASSNAME, HelpLinks.ZendeskSource, ClassInfo.ICO_FILE)
        {
            // Assigned after the base constructor, so new components start with this provider
            // rather than any base default.
            DefaultProvider = ApiProvider.Zendesk;
        }
    }
}
