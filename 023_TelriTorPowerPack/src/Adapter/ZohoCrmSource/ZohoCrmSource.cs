/*
 * Declares a pipeline source adapter for Zoho CRM that inherits all reading behaviour from the
 * generic ApiSource component and fixes only identity and provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ZohoCrmSource
{
    /// <summary>
    /// UITypeName must name an existing editor type in the UI assembly, or the designer cannot open
    /// this component.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.ZohoCrmSource.ZohoCrmSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Zoho CRM Source",
       Description = "Read data from Zoho CRM.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ZohoCrmSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ZohoCrmSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public ZohoCrmSource() : base(Consts.CLASSNAME, HelpLinks.ZohoCrmSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.ZohoCrm;
        }
    }
}
