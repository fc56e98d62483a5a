/*
 * Constant identity for the ElasticSearch source, with the same provider and help address as the
 * destination's Consts.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.BaseClasses;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Ini;
using TelriTor.Common.Attributes;
using TelriTor.PowerPack.Resources;
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.ElasticSearchSource
{
    public static class Consts
    {
        public const ApiProvider DEFAULT_PROVIDER = ApiProvider.ElasticSearch;
        /// <summary>
        /// Matches the last namespace segment and the editor type's class name without UI.
        /// </summary>
        public const string CLASSNAME = "ElasticSearchSource";
        public const string DISPLAY_NAME_BASE = "ElasticSearch Source";
        public const string DESCRIPTION = "Read data from ElasticSearch.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS ElasticSearch Source";
        /// <summary>
        /// Manifest resource name of the embedded icon; as a plain string, a mismatch with the real
        /// resource is not caught at build time.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ElasticSearchSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ElasticSearchSource.ElasticSearchSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/elasticsearch-connector/help/ssis/getting-started/";
    }
}
