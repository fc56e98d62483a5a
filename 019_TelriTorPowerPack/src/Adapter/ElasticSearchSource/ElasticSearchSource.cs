/*
 * Exposes ElasticSearch as an SSIS source by deriving from ApiSource and presetting its provider.
 * The constructor is the only member, so all runtime behaviour belongs to the base.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.ComponentModel;
using TelriTor.PowerPack.Adapter.ApiSource;
using TelriTor.IO;
using TelriTor.Ssrs;
using TelriTor.Common.UIHelper;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Connectivity.Api.ProviderMetadata;
using TelriTor.JSON;
using System.Linq;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    /// <summary>
    /// The designer shows the display name and description given here. The constructor passes its
    /// own copies of the name, description and help link to the base.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS ElasticSearch Source", Description = "Read data from ElasticSearch.",
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 1, ComponentType = ComponentType.SourceAdapter)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ElasticSearchSource : ApiSource.ApiSource
    {
        public ElasticSearchSource()
            : base("ElasticSearchSource", "Read data from ElasticSearch.", "https://telritor.com/links/?id=ssis_powerpack_help&src=ElasticSearchSource")
        {
            // Set after base construction has finished.
            DefaultProvider = ApiProvider.ElasticSearch;
        }

    }
}
