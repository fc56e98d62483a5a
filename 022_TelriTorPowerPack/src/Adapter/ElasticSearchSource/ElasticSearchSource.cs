/*
 * Registers an SSIS source for ElasticSearch with no behaviour beyond ApiSource; the attribute
 * drives how the designer lists it and which UI type it opens.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    [DtsPipelineComponent(
        UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI," + ProductConst.AssemblyNameUI,
        CurrentVersion = 1,
        DisplayName = "ZS ElasticSearch Source",
        Description = "Read data from ElasticSearch.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = ProductConst.ResourcePath + "Api.Adapter.ElasticSearchSource.ico"
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ElasticSearchSource : ApiSource.ApiSource
    {
        /// <summary>
        /// The description and class-name strings mirror the attribute and the class, so changes
        /// must be kept in step. The provider is fixed only after the ApiSource constructor
        /// finishes.
        /// </summary>
        public ElasticSearchSource() : base("ElasticSearch Source", "Read data from ElasticSearch.", "ElasticSearchSource") { DefaultProvider = ApiProvider.ElasticSearch; }
    }
}
