/*
 * Adds NoSQL helpers for component editors. The table and preview methods acquire the named
 * connection as an ICloudStorageConnection and build a NoSQL helper chosen by ClassName. They then
 * list table names or turn the queried entities into a DataTable. JSON previews read through
 * JsonHelper without a connection, and the default metadata scan mode is Balanced.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Controls;
using Microsoft.DataTransformationServices.Design;
using TelriTor.Common.NoSql;
using System.Linq;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.Common.UI;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Design;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.Common.Data;
using JsonUtil = TelriTor.Common.Util.JsonUtil;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class NoSQLComponentUIBase : ComponentUIBase, ISupportMetaScanOptions
    {
        public NoSQLComponentUIBase()
        {

        }
        protected List<string> GetTables(string connName)
        {
            ConnectionManager conn = GetConnectionManager(connName);
            // A connection that is not an ICloudStorageConnection becomes null here and is
            // rejected with the SET_VALID_CONN_UI resource message.
            ICloudStorageConnection loConn = conn.AcquireConnection(null) as ICloudStorageConnection;
            if (loConn == null) throw new ArgumentNullException(Resources.GetString(ResourceKey.SET_VALID_CONN_UI));

            INoSQLHelper _objHelper = NoSQLFactory.CreateNoSQLHelper(ClassName, loConn);

            // Names are returned in the helper's order, and an empty table list gives an empty
            // result.
            List<INoSQLTable> tableList = _objHelper.GetTableInfoList(false);

            return tableList.Select(x => x.Name).ToList();

        }

        protected DataTable GetPreviewDataForJson(JsonDataPreviewArgs args)
        {
            // All inputs come from args. The entity list is also stored back on args, so the
            // caller can reuse it after the table is built.
            var jsonDocList = TelriTor.Json.JsonHelper.GetJsonEntityList(args.Path, args.Value, args.FilterInfo, null, args.ReadVariableFun, args.Limit, args.HttpRequestInfo, false);

            DataTable dt = ConvertNoSQLEntityListToDataTable(jsonDocList, false, false, args.TreatDataAsObject, args.FilterInfo);

            args.JsonDocList = jsonDocList;

            return dt;
        }
        /// <summary>
        /// Runs the same query as GetPreviewData but with RawMode on; both read 100 rows by
        /// default.
        /// </summary>
        protected DataTable GetPreviewDataRawDoc(string connName, string tableOrQuery, TelriTor.Common.Util.JsonColumnOutputMode mode, int limit = 100)
        {
            return GetPreviewDataInternal(connName, tableOrQuery, limit, mode, true);
        }
        protected DataTable GetPreviewData(string connName, string tableOrQuery, TelriTor.Common.Util.JsonColumnOutputMode mode,int limit = 100)
        {
            return GetPreviewDataInternal(connName, tableOrQuery, limit,mode);
        }
        private DataTable GetPreviewDataInternal(string connName, string tableOrQuery, int limit, TelriTor.Common.Util.JsonColumnOutputMode mode, bool rawMode=false, bool rawContent=false)
        {
            ConnectionManager conn = GetConnectionManager(connName);
            ICloudStorageConnection loConn = conn.AcquireConnection(null) as ICloudStorageConnection;
            if (loConn == null) throw new ArgumentNullException(Resources.GetString(ResourceKey.SET_VALID_CONN_UI));

            var helper = NoSQLFactory.CreateNoSQLHelper(ClassName, loConn);
            // The same context is passed to QueryTable and then to the conversion.
            var ctx = NoSQLFactory.CreateNoSQLContext(ClassName, helper);

            // opState starts null for a fresh query, and QueryTable may replace it through the
            // ref.
            object opState = null;
            // MaxRows caps the preview, for example at 100 rows with the default limit.
            QuerySpecs specs = new TelriTor.Common.QuerySpecs(tableOrQuery) { MaxRows = limit, RawMode = rawMode, JsonColumnOutputMode = mode };
            var entityList = helper.QueryTable(specs, false, ref opState, ctx);
            rawContent = true;

            return TelriTor.Json.JsonHelper.ConvertNoSQLEntityListToDataTableWithContext(specs, ctx, entityList,false, rawMode, rawContent);
        }
        /// <summary>
        /// Answers ISupportMetaScanOptions with Balanced for every caller.
        /// </summary>
        public MetaDataScanMode GetDefaultScanMode()
        {
            return MetaDataScanMode.Balanced;
        }

       
    }
}
