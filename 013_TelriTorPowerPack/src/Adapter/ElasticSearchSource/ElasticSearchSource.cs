/*
 * Registers an ElasticSearch flavour of the API source adapter. It reuses ApiSource unchanged,
 * with its own display name, icon and designer UI, and presets the provider to ElasticSearch.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Connectivity.Api;
using TelriTor.PowerPack.Adapter.ApiSource;
using Resources = TelriTor.PowerPack.Properties.Resources;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    [DtsPipelineComponent(
        DisplayName="ZS ElasticSearch Source",
        Description = "Read data from ElasticSearch.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        ComponentType = ComponentType.SourceAdapter,
        CurrentVersion = 1)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ElasticSearchSource : ApiSource.ApiSource
    {
        /// <summary>
        /// Passes this class's resource strings and full type name into ApiSource's three-argument
        /// constructor.
        /// </summary>
        public ElasticSearchSource()
            : base(Resources.ElasticSearchSourceName, Resources.ElasticSearchSourceDesc, typeof(ElasticSearchSource).FullName)
        {
            // Assigned in the body, after ApiSource has emptied its access mode and query
            // properties.
            DefaultProvider = ApiProvider.ElasticSearch;

        }
    }
}
