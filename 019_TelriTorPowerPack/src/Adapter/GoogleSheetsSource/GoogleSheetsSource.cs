/*
 * Registers the Google Sheets flavour of the API source. The designer attribute supplies its own
 * name, description, icon and UI type, and all behaviour is inherited from ApiSource and
 * RestComponentBase. The constructor forwards its texts and class name, then records
 * ApiProvider.GoogleSheets in DefaultProvider.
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

namespace TelriTor.PowerPack.Adapter.GoogleSheetsSource
{
    [DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.GoogleSheetsSource.GoogleSheetsSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = "ZS Google Sheets Source",
        Description = "Read data from Google Sheets.",
        ComponentType = Consts.COMP_TYPE,
        IconResource = "TelriTor.PowerPack.Resources.Api.Adapter.GoogleSheetsSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GoogleSheetsSource : ApiSource.ApiSource
    {
        public GoogleSheetsSource()
            : base("ZS Google Sheets Source", "Read data from Google Sheets.", "GoogleSheetsSource")
        {
            // Set only after the base constructors have finished, so nothing they run sees this
            // provider.
            DefaultProvider = ApiProvider.GoogleSheets;
        }
    }
}
