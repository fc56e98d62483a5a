/*
 * Declares a pipeline source adapter for ElasticSearch that reuses the generic ApiSource component
 * and differs from it only in designer metadata and default provider.
 */
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    /// <summary>
    /// CurrentVersion is what the runtime compares with the version stored in a package when
    /// deciding whether to upgrade the component.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponentAttribute(
      UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
      CurrentVersion = 1,
       DisplayName = "ZS ElasticSearch Source",
       Description = "Read data from ElasticSearch.",
       ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter,
       IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico"
  )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ElasticSearchSource : TelriTor.PowerPack.Adapter.ApiSource.ApiSource
    {
        public ElasticSearchSource() : base(Consts.CLASSNAME, HelpLinks.ElasticSearchSource, ClassInfo.ICO_FILE)
        {
            DefaultProvider = ApiProvider.ElasticSearch;
        }
    }
}
