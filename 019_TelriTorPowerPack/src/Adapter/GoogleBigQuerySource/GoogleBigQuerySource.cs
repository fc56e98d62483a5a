/*
 * Registers the Google BigQuery flavour of the API source. The designer attribute carries its own
 * name, description, icon and UI type, and all behaviour comes from ApiSource and
 * RestComponentBase. The constructor passes its texts and class name to ApiSource, then records
 * ApiProvider.GoogleBigQuery in DefaultProvider.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TelriTor.PowerPack.Adapter.ApiSource;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using PowerPack.XmlControl;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Adapters;
using TelriTor.Common.Util;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Common.Util;
using TelriTor.Json;
using TelriTor.PowerPack.Adapter.Util;
using TelriTor.Rest;
using TelriTor.Rest.Framework;

namespace TelriTor.PowerPack.Adapter.GoogleBigQuerySource
{
    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.GoogleBigQuerySource.GoogleBigQuerySourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = "ZS Google BigQuery Source",
        Description = "Read data from Google BigQuery.",
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleBigQuerySource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleBigQuerySource : ApiSource.ApiSource
    {
        public GoogleBigQuerySource()
            : base("ZS Google BigQuery Source", "Read data from Google BigQuery.", "GoogleBigQuerySource")
        {
            // Assigned after the base constructors have run, so code running inside them does not
            // see this provider.
            DefaultProvider = ApiProvider.GoogleBigQuery;
        }
    }
}
