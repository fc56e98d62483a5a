/*
 * Declares a pipeline source adapter for Dropbox built on the generic ApiSource component, adding
 * only designer metadata and a default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.DropBoxSource
{
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.DropBoxSource.DropBoxSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS Dropbox Source",
       Description = "Read data from Dropbox.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class DropBoxSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public DropBoxSource() : base(Consts.CLASSNAME, HelpLinks.DropBoxSource, ClassInfo.ICO_FILE)
        {
            // Assigned after the base constructor, so a newly created component starts with this
            // provider in place of any base default.
            DefaultProvider = ApiProvider.DropBox;
        }
    }
}
