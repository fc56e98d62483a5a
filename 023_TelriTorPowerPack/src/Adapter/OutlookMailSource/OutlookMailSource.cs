/*
 * Declares a pipeline source adapter for Outlook mail that reuses the generic ApiSource component
 * unchanged apart from its attribute and default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.OutlookMailSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.OutlookMailSource.OutlookMailSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Outlook Mail Source",
       Description = "Read data from Microsoft Outlook Mail.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.OutlookMailSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OutlookMailSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        /// <summary>
        /// The base constructor receives the class name, help link and icon before the body sets
        /// the provider.
        /// </summary>
        public OutlookMailSource() : base(Consts.CLASSNAME, HelpLinks.OutlookMailSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.OutlookMail;
        }
    }
}
