/*
 * Reads API endpoint data for a REST connection and works out its column metadata. GetMetadata
 * maps the request to an endpoint, then picks its columns from one of several sources: fixed
 * raw-output fields, a `_columns` or template parameter, the endpoint's static column definitions,
 * or a scan of a bounded number of returned rows, merging scan and static results with
 * CombineColumnLists. GetDataTable, GetRowsNoSql and ReadApi fetch rows through the same endpoint
 * mapping. In raw-output mode, GetRowsNoSql emits the three fields GetMetadata reports and can
 * keep them in the qo dictionary, keyed by a hash of the request. WriteApi sends records either in
 * one pass or as one cloned request per record.
 */
#define Rest_Source
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Log;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.Common.UI;
using TelriTor.Common.Text;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Json;
using TelriTor.Rest.Framework;
using TelriTor.Common.NoSql;
using System.Collections.Concurrent;

namespace TelriTor.Rest
{
    public partial class RestConnection : HttpConnectionBase, IRestConnection, ISupportUrl, IHttpConnection, IRetrySupport, IProxySupport
        , IClientCertificateSupport, IHttpCreateRequest, ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect, ICloneable
        , ISqlDataConnection, ISupportMetadataQuery, ISupportRetainConnection, ISqlDataReader, ISqlDataWriter, ISqlDataSave
        , IApiConfigFetcher, INoSqlDataReader, ISupportTableWriteList, ISupportCustomFeatureReporting, IExamples
    {
        #region Data Reader

        /// <summary>
        /// Builds the column list for a read or write request and also returns the mapped endpoint
        /// and its parameters through the out arguments. Later steps can replace that endpoint with
        /// one mapped as a source when the destination has no columns. Returns an empty list when
        /// no source yields columns.
        /// </summary>
        private List<IColumnInfo> GetMetadata(SqlDataRequest request, out IApiEndPoint apiEndPoint, out List<IApiParameter> parameters)
        {
            // Runs first so that command-line parameters are applied before pq is read for the
            // mapping below.
            ApplyCmdParameters();


            ApiDataRequest req = (ApiDataRequest)request;
            apiEndPoint = null;
            IApiFilterInfo apiFilterInfo;
            bool isSchemaChange;

            try
            {
                // Sets the flag only for the duration of the mapping call. The finally block
                // clears it even if mapping throws, so the request never keeps the override.
                req.DoNotValidateTableName = pq.DoNotValidateTableName; // command line options can overwrite connection meta prop values , if table mapping fails
                apiEndPoint = GetMappedEndPointV3(pq, req, out apiFilterInfo, out isSchemaChange);
            }
            finally
            {
                req.DoNotValidateTableName = false;
            }

            parameters = GetParameters(req);

            var endPoint = apiEndPoint;

            // In raw-output mode the columns are fixed and match the three properties that
            // GetRowsNoSql adds to its single raw row, so no endpoint columns are consulted.
            if (req.RawOutput)
            {
                if (!req.IsMetaDataRequestForInput) // Metadata request for InputDataPane do not return any columns
                {
                    var rawOp = new List<IColumnInfo>();
                    ApiColumn apiStatusColumn = new ApiColumn(endPoint.Config) { Name = "__StatusCode", DataType = SsisDataType.Int32 };
                    ApiColumn apiRawOutColumn = new ApiColumn(endPoint.Config) { Name = "__RawOutput", DataType = SsisDataType.NText };
                    ApiColumn apiHeadersColumn = new ApiColumn(endPoint.Config) { Name = "__Headers", DataType = SsisDataType.WString, Length = 4000 };
                    rawOp.Add(apiRawOutColumn.ColumnInfo);
                    rawOp.Add(apiHeadersColumn.ColumnInfo);
                    rawOp.Add(apiStatusColumn.ColumnInfo);

                    return rawOp;
                }
            }


            bool addVirtualColumns = endPoint.HasVirtualColumnSupport;
            var outputColumns = ((ISupportApiOutputColumns)endPoint).OutputColumnsWithTemplate;
            List<IColumnInfo> colInfo = null;

            List<IApiParameter> paraCmdMappedColumns = null;
            // Parameter-mapped columns are collected only for writes, and they are appended to
            // whatever column list is returned further down.
            if (req.IsWrite)
            {
                if (!req.DoNotUseMappedParaMode) //Better not to enable this
                {
                    paraCmdMappedColumns = GetParaAsMappedColumns(endPoint);
                }
            }

            // Scanning content as a fallback is allowed only for writes in Normal, Upsert or
            // SyncIn mode, and only when mapping reported no schema change.
            bool scanContent = !isSchemaChange && (req.IsWrite && (req.ApiWriteMode == ApiDataWriteMode.Normal || req.ApiWriteMode == ApiDataWriteMode.Upsert || req.ApiWriteMode == ApiDataWriteMode.SyncIn));
            
            if (!req.IsMetaDataRequestForInput)
            {
                // A non-empty `_columns` parameter (any casing) replaces the endpoint's output
                // columns. Input-pane requests ignore it because they use input columns instead.
                var colsArgParam = parameters?.FirstOrDefault(x => x.Name.Equals("_columns", StringComparison.OrdinalIgnoreCase));
                if (colsArgParam != null) if (!String.IsNullOrEmpty(colsArgParam.Value))
                        {
                            var tmpCols = new List<IApiColumn>();
                            ApiEndPoint.PupulateColumns(pq, colsArgParam.Value, tmpCols);
                            outputColumns = tmpCols;
                        }
            }

            bool isSrcOrDestObjByMethod = endPoint.MetaDetectionOrder == ApiMetaDetectionOrder.Method || endPoint.MetaDetectionOrder == ApiMetaDetectionOrder.Smart;
            var metaDetOrder = ApiMetaDetectionOrder.None;
            // Method or Smart detection on the endpoint, or a detection order given as a
            // parameter, clears the static list so that columns are detected rather than copied
            // from the endpoint.
            if ((isSrcOrDestObjByMethod) || GetMetaDetectionOrder(parameters, out metaDetOrder))
            {
                outputColumns = null; // To avoid reusing inputColumn etc.
            }

            // Input-column requests take columns from `_sourceObjectTemplateName` when it has a
            // value. Otherwise they use the endpoint's input columns, except for method-based
            // detection, which leaves the list empty.
            if (req.IsMetaDataRequestForInput) // Metadata request for InputColumns
            {
                var param = parameters?.FirstOrDefault(x => x.Name.Equals("_sourceObjectTemplateName", StringComparison.OrdinalIgnoreCase));
                if (param == null || string.IsNullOrEmpty(param.Value))
                {
                    if (isSrcOrDestObjByMethod)
                    {
                        outputColumns = null; // To avoid reusing endpoints inputColumn. for methods column is not static since detected via reflection
                    }
                    else
                    {
                        outputColumns = ((ISupportApiInputColumns)endPoint).InputColumnsWithTemplate;
                    }
                }
                else
                {
                    var tmpCols = new List<IApiColumn>();
                    ApiEndPoint.PupulateColumns(pq, param.Value, tmpCols);
                    outputColumns = tmpCols;
                }

                if (outputColumns == null || outputColumns.Count <= 0)
                {
                    // When the destination gives no input columns and content scanning is allowed,
                    // the same table is mapped again with the extra true, true arguments, and that
                    // endpoint's output columns are used instead.
                    if (scanContent)
                    {
                        var endPointAsSrc = GetMappedEndPointV3(pq, req, out apiFilterInfo, true, true);
                        if (endPointAsSrc == null) return AddParaColumns(new List<IColumnInfo>(), paraCmdMappedColumns);
                        outputColumns = ((ISupportApiOutputColumns)endPointAsSrc).OutputColumns;
                        // If the remapped endpoint also has no output columns, a fresh request is
                        // built that copies only the table name, parameters, hint columns, preview
                        // flag and variable reader. The scan below then runs against it.
                        if (outputColumns == null || outputColumns.Count <= 0)
                        {
                            //Create new object for safety 
                            request = new ApiDataRequest() { TableName = endPointAsSrc.Name, Parameters = parameters
                                ,HintColumns = req.HintColumns,PreviewMode = req.PreviewMode,ReadVariableFunc = req.ReadVariableFunc
                            };
                        }
                        // Both the local endpoint and the out argument are switched, so the caller
                        // also receives the endpoint that was actually used.
                        endPoint = endPointAsSrc; //Copy endpoint found as source endpoint when dest failed for get meta
                        apiEndPoint = endPointAsSrc;
                    }
                    else
                    {
                        // Without content scanning, an input request with no columns returns only
                        // the parameter-mapped columns, which is an empty list for reads.
                        return AddParaColumns(new List<IColumnInfo>(), paraCmdMappedColumns);
                    }
                }

            }
            else if (request.IsMetaDataRequest && (outputColumns == null || outputColumns.Count <= 0)) //outputColumns == null Check required because if PREVIEW mode enabled "_columns" params already added so no static or dynamic columns will added via column fetch code
                if (scanContent && !isSrcOrDestObjByMethod)
                {
                    // An output metadata request with no columns returns only parameter columns
                    // when content scanning applies and detection is not method-based. Otherwise
                    // execution falls through to the scan.
                    return AddParaColumns(new List<IColumnInfo>(), paraCmdMappedColumns);
                }

            // The endpoint's own order decides whether to scan, and a detection order passed as a
            // parameter overrides it.
            bool guessMetaFromContent = endPoint.MetaDetectionOrder == ApiMetaDetectionOrder.Scan;
            if (metaDetOrder != ApiMetaDetectionOrder.None)
            {
                guessMetaFromContent = (metaDetOrder == ApiMetaDetectionOrder.Scan);
            }
            // Writes, input-column requests and requests whose OutputColumns array is present but
            // empty never use content guessing, even when Scan was chosen above.
            if (request != null && (request.IsWrite || request.IsMetaDataRequestForInput || (request.OutputColumns != null && request.OutputColumns.Length == 0))) //Dont scan meta for output for IsWrite
            {
                guessMetaFromContent = false;
            }

            bool isStaticMetaOrder = endPoint.MetaDetectionOrder < ApiMetaDetectionOrder.Scan;

            // Shortcut: static columns are returned directly when the endpoint's order is below
            // Scan, detection is not method-based and no guessing was asked for.
            if (outputColumns != null && outputColumns.Count > 0)
            {
                if (isStaticMetaOrder && !isSrcOrDestObjByMethod && !guessMetaFromContent)
                    return PopulateColumnInfo(endPoint, outputColumns, parameters, paraCmdMappedColumns, true);
            }

            // Row limit for the scan, in priority order: endpoint MetaScanRows, then
            // MetadataScanOptions.MaxGuessRows, then 300 only if MaxRows is not already positive.
            // Example: MetaScanRows 0, MaxGuessRows 50 gives 50; both 0 with MaxRows 0 gives 300;
            // both 0 with MaxRows 20 keeps 20.
            int maxTestRows = 300;
            if (endPoint.MetaScanRows > 0)
            {
                request.MaxRows = endPoint.MetaScanRows;
            }
            else if (request.MetadataScanOptions != null && request.MetadataScanOptions.MaxGuessRows > 0)
            {
                request.MaxRows = request.MetadataScanOptions.MaxGuessRows;
            }
            else if (request.MaxRows <= 0)
                request.MaxRows = maxTestRows;


            IEnumerable<SqlDataRow> rows = GetRow2RowsV3(request, endPoint, apiFilterInfo, parameters, false, metaDetOrder);

            // Set on the request before GetMetaDataForSqlRequest runs, which receives the same
            // request object.
            request.TreatNumericAsDouble = true;

            // Callback handed to GetMetaDataForSqlRequest, calling the three-argument GetMetadata
            // overload with the current request, which may be the replacement built above.
            List<IColumnInfo> Callback()
            {
                return GetMetadata(request, false, false);
            }

            var endPointUsed = GetRequestEndPoint(request, true);

            // The JSON Lines flag is true if the endpoint or any endpoint in its child chain
            // declares JsonLines.
            bool responseIsJsonL = DetermineIfJsonLines(endPointUsed);

            // Auto and JSon both become JSon, and any other declared response format is passed
            // through unchanged.
            ApiDataFormat dataFormat = (endPointUsed.ResponseFormat != ApiDataFormat.Auto && endPointUsed.ResponseFormat != ApiDataFormat.JSon)
                ? endPointUsed.ResponseFormat : ApiDataFormat.JSon;

            List<IColumnInfo> meta = null;
            try
            {
                // Defaults to ScanMaxRows unless the request's scan options carry a non-default
                // mode.
                MetaDataScanMode scanMode = MetaDataScanMode.ScanMaxRows;
                if (request != null && request.MetadataScanOptions != null && request.MetadataScanOptions.ScanMode != default(MetaDataScanMode))
                {
                    scanMode = request.MetadataScanOptions.ScanMode;
                }
                meta = SqlDataConnection.GetMetaDataForSqlRequest(request, rows, null, scanMode, Callback, responseIsJsonL, dataFormat, true);
            }
            catch (Exception)
            {
                // A scan failure is rethrown, except when content scanning applies and the table
                // name equals either placeholder name ignoring case. In that case meta stays null
                // and the fallbacks below decide the result.
                if (!scanContent || (!request.TableName.ToLowerInvariant().Equals("placeholder_table_1") && !request.TableName.ToLowerInvariant().Equals("placeholder_table_2")))
                {
                    throw;
                }
            }

            List<IColumnInfo> fromScan = null;
            if (guessMetaFromContent)
            {
                // When guessing from content, the endpoint's static columns are built as well, so
                // that they can take priority over scanned ones.
                fromScan = PopulateColumnInfo(endPoint, outputColumns, parameters, paraCmdMappedColumns, true);
            }

            if (guessMetaFromContent && fromScan != null)
            {
                if (fromScan.Count > 0)
                {
                    // Static columns come first, and scanned columns are added only under names
                    // not already present. Example: static [Id] with scanned [Id, Name] gives [Id
                    // from static, Name].
                    meta = CombineColumnLists(fromScan, meta);
                }
            }
            if (meta != null && meta.Count > 0)
            {
                return AddParaColumns(meta, paraCmdMappedColumns);
            }
            else if (meta == null || meta.Count <= 0)
            {
                // With no detected columns, endpoints with virtual column support fall back to the
                // request's hint columns when there are any.
                if (addVirtualColumns)
                {
                    if (request.HintColumns != null) // Check required for DoNotUseOutCols=true check which will not provide HintColumns
                        return AddParaColumns(request.HintColumns, paraCmdMappedColumns);
                }
            }

            return new List<IColumnInfo>();
        }

        /// <summary>
        /// Keeps every column of the first list, including its own duplicates. It then appends
        /// columns from the second list whose Name is not yet present, compared
        /// case-sensitively. Example: [A,B] and [b,B,C] give [A,B,b,C]. A null list counts as
        /// empty.
        /// </summary>
        private List<IColumnInfo> CombineColumnLists(List<IColumnInfo> columnsFirstPriority, List<IColumnInfo> columnsSecondPriority)
        {
            List<IColumnInfo> finalInfo = new List<IColumnInfo>();

            if (columnsFirstPriority != null)
                finalInfo.AddRange(columnsFirstPriority);

            if (columnsSecondPriority != null)
            {
                foreach (var col in columnsSecondPriority)
                {
                    //Check required so we wont get same column twice
                    if (finalInfo.FirstOrDefault(x => x.Name == col.Name) == null)
                        finalInfo.Add(col);
                }
            }
            return finalInfo;
        }

        /// <summary>
        /// Resolves the request's endpoint first, then applies the same child-chain check as the
        /// overload below.
        /// </summary>
        private bool DetermineIfJsonLines(ApiDataRequest request)
        {
            IApiEndPoint endPointUsed = GetRequestEndPoint(request, true);
            return DetermineIfJsonLines(endPointUsed);
        }

        /// <summary>
        /// Walks from the given endpoint through each ChildEndPoint link until one reports
        /// JsonLines. Returns false for a null endpoint or when no link matches.
        /// </summary>
        private bool DetermineIfJsonLines(IApiEndPoint endPointUsed)
        {
            if (endPointUsed != null)
            {
                if (endPointUsed.ResponseFormat == ApiDataFormat.JsonLines)
                {
                    return true;
                }
                var child = endPointUsed.ChildEndPoint;
                while (child != null)
                {
                    if (child.ResponseFormat == ApiDataFormat.JsonLines)
                    {
                        return true;
                    }
                    child = child.ChildEndPoint;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the value of the first parameter whose name matches ignoring case, so a later
        /// duplicate is never seen. Returns null for a null or empty list or when nothing matches.
        /// </summary>
        string ReadParam(string paraName,List<IApiParameter> parameters)
        {
            if (parameters == null || parameters.Count <= 0) return null;
            foreach (IApiParameter param in parameters)
            {
                if (param.Name.Equals(paraName, StringComparison.OrdinalIgnoreCase)) return param.Value;
            }
            return null;
        }
        /// <summary>
        /// Takes the filter text from filterInfo when it is given and reads the named filter
        /// parameter only when filterInfo is null. If the text is null or empty,
        /// defaultFilterExpression is used. Dates are parsed as DateTime.
        /// </summary>
        JsonFilterInfo CreateJsonFilterInfo(IApiFilterInfo filterInfo, List<IApiParameter> parameters, string defaultFilterExpression = "")
        {
            //Default value comes from filter
            string filtExpr = "";
            if (filterInfo == null)
            {
                filtExpr = ReadParam(ApiCommon.FilterParamName, parameters);
            }
            else
                filtExpr = filterInfo.Filter;

            //priority 1 filter set from _filter named parameter
            //priority 2 filter set from filter on select query statement
            if (CryptUtil.IsNullOrEmpty(filtExpr))
            {
                filtExpr = defaultFilterExpression;
            }



            return new JsonFilterInfo(filtExpr) { DateParseHandling = TelriTor.Common.DateParseHandling.DateTime };
        }

        /// <summary>
        /// Get data as DataTable to be used by ADO.Net (Ex. DataGridView control)
        /// </summary>
        /// <param name="request">IDataRequest object to control query (sortby filter orderby derived columns)</param>
        /// <returns>DataTable object containing results</returns>
        public DataTable GetDataTable(SqlDataRequest request)
        {
            // Holds pq's preview setting so the finally block can restore it after the request's
            // preview flag is applied temporarily.
            var prevPrev = false;
            try
            {
                ApplyCmdParameters();

                if (pq != null)
                {
                    prevPrev = pq.PreviewMode;
                    pq.PreviewMode = request.PreviewMode;
                }



                ApiDataRequest req = (ApiDataRequest)request;

                IApiFilterInfo apiFilterInfo;

                IApiEndPoint apiEndPoint;
                try
                {
                    // Same temporary override of DoNotValidateTableName as in GetMetadata, cleared
                    // in finally even when mapping throws.
                    req.DoNotValidateTableName = pq.DoNotValidateTableName; // command line options can overwrite connection meta prop values , if table mapping fails
                    apiEndPoint = GetMappedEndPointV3(pq, req, out apiFilterInfo);
                }
                finally
                {
                    req.DoNotValidateTableName = false;
                }

                var metaDetOrder = ApiMetaDetectionOrder.None;
                GetMetaDetectionOrder(req.Parameters, out metaDetOrder);


                // Rows are fetched without explicit parameters and converted to a table, passing
                // request.MaxRows as the row limit.
                DataTable table = JsonHelper.ConvertSqlRowsToDataTable(GetRow2RowsV3(request, apiEndPoint, apiFilterInfo, null, false, metaDetOrder), false, false, true, request.MaxRows);

                // A table with neither rows nor columns counts as blank. A table with columns but
                // no rows is returned unchanged.
                bool outputIsBlank = (table.Rows.Count == 0 && table.Columns.Count == 0);

                List<IApiColumn> outputColumns = null;
                if (outputIsBlank)
                {
                    outputColumns = ((ISupportApiOutputColumns)apiEndPoint).OutputColumnsWithTemplate;
                }

                // For a blank result with static output columns defined, an empty table is built
                // from the endpoint's column info, so the caller still sees the schema. Writes
                // also include template parameters as columns.
                if (outputIsBlank && outputColumns != null && outputColumns.Count > 0)
                {
                    List<IApiParameter> paraCmdMappedColumns = null;
                    if (request.IsWrite)
                    {
                        paraCmdMappedColumns = ((ISupportApiTemplateParameters)apiEndPoint).ParametersWithTemplate;
                    }

                    table = DataHelper.CreateDataTableFromColumnInfoList(PopulateColumnInfo(apiEndPoint, req.Parameters, paraCmdMappedColumns, true, true));
                }

                return table;
            }
            finally
            {
                // Restores the preview flag saved earlier even if fetching throws. prevPrev stays
                // false when pq was null.
                if (pq != null)
                    pq.PreviewMode = prevPrev;
            }
            

            
        }
        /// <summary>
        /// Applies command parameters, maps the request to an endpoint, and forwards to the
        /// overload below. Parent-row arguments are passed only when the request carries a
        /// ParentRow.
        /// </summary>
        public IEnumerable<INoSQLEntity> GetRowsNoSql(SqlDataRequest request)
        {
            ApplyCmdParameters();


            BuildRequestArgs args = null;
            IApiFilterInfo apiFilterInfo;
            ApiDataRequest req = (ApiDataRequest)request;

            if (req.ParentRow != null)
            {
                args = new BuildRequestArgs()
                {
                    ParentRow = req.ParentRow,
                    ParentRowAllLevels = null
                };
            }


            IApiEndPoint apiEndPoint = GetMappedEndPointV3(pq, req, out apiFilterInfo);
            return GetRowsNoSql(request, apiEndPoint, apiFilterInfo, null, args);
        }
        /// <summary>
        /// Raw-output requests return one entity holding the response body, status code and
        /// headers, optionally served from or stored into the qo cache. Every other request goes to
        /// GetRawOriginalEntities. Parameters are derived from the request when none are given.
        /// </summary>
        private IEnumerable<INoSQLEntity> GetRowsNoSql(SqlDataRequest request, IApiEndPoint endPoint, IApiFilterInfo apiFilterInfo, List<IApiParameter> parameters = null, BuildRequestArgs args = null, bool noRetry = false, bool? responseIsJsonL = null)
        {
            if (parameters == null)
            {
                parameters = GetParameters(request);
            }

            ApiDataRequest req = request as ApiDataRequest;

            bool usesCache = false;
            if (req != null)
            {
                if (req.RawOutput)
                {
                    string cacheKey = "";
                    usesCache = RawCachingEnabled(req, endPoint);
                    if (usesCache)
                    {
                        // The key hashes the table name, write mode, raw flag, every parameter and
                        // the connection string, so a change in any of them misses the cache.
                        cacheKey = GetRequestHash(req, parameters);
                        IEnumerable<INoSQLEntity> cachedValue = GetRawCachedOutput(cacheKey);
                        if (cachedValue != null)
                        {
                            return cachedValue;
                        }
                        else if (request.PreviewMode)
                        {
                            // When enable caching not wont to overwrite any user given maxrows from command like option
                            if (endPoint.MetaScanRows > 0)
                            {
                                if (request.MaxRows < endPoint.MetaScanRows)
                                {
                                    request.MaxRows = endPoint.MetaScanRows;
                                }
                            }
                        }
                    }

                    IApiResponse resp = ExecuteEndPointWithConfig(endPoint, parameters, req, args);

                    List<INoSQLEntity> rows = new List<INoSQLEntity>();

                    var newRaw = new GenericNoSqlEntity();

                    // Property names and types match the three raw columns that GetMetadata
                    // reports, with headers limited to length 4000.
                    newRaw.AddProperty("__RawOutput", resp.Raw, SsisDataType.NText);
                    newRaw.AddProperty("__StatusCode", resp.StatusCode, SsisDataType.Int32);
                    newRaw.AddProperty("__Headers", resp.Headers, SsisDataType.WString, 4000);

                    rows.Add(newRaw);

                    if (usesCache)
                    {
                        // Stores only when a key was computed, for the time that GetRawCacheTime
                        // gives for this request and endpoint.
                        if (!CryptUtil.IsNullOrEmpty(cacheKey))
                        {
                            SetRawCacheOutput(cacheKey, GetRawCacheTime(req, endPoint), rows);
                        }
                    }

                    // An endpoint naming CacheClearFor empties the raw cache after its call.
                    // RawCacheClear clears every entry in qo, whatever name is passed.
                    if (!string.IsNullOrEmpty(endPoint.CacheClearFor))
                    {
                        RawCacheClear(endPoint.CacheClearFor);
                    }

                    return rows;
                }
            }

            

            return GetRawOriginalEntities(request, endPoint, this, parameters, apiFilterInfo, args, noRetry, responseIsJsonL);


        }

        /// <summary>
        /// Builds the key text from table name, write mode, raw flag, each parameter as name=value;
        /// in list order, and the connection string, then hashes it with ApiCommon.DEFAULT_HASH.
        /// Example: parameters a=1 and b=2 add "a=1;b=2;". The same pair in reverse order gives a
        /// different key.
        /// </summary>
        private string GetRequestHash(ApiDataRequest req,List<IApiParameter> parameters)
        {
           

            string paraValue = string.Empty;
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    string addValue = p.Name + "=" + p.Value + ";";
                    paraValue += addValue;
                }
            }

            return CryptUtil.GetHash($"{req.TableName}-{req.ApiWriteMode}-{req.RawOutput}-{paraValue}-{this.ConnectionString}", ApiCommon.DEFAULT_HASH, false);
        }

        /// <summary>
        /// Hashes URL, request body and connection string. For reads only, a non-empty original
        /// filter is appended after a semicolon, so the same URL with different filters gets
        /// separate keys.
        /// </summary>
        private string GetRequestHash(bool writeMode, HttpRequestInfo request, JsonFilterInfo filter)
        {
            string filterKey = "";
            if (!writeMode)
            {
                if (filter != null)
                {
                    if (!String.IsNullOrEmpty(filter.OriginalFilter))
                    {
                        filterKey = ";" + filter.OriginalFilter;
                    }
                }

            }
            return CryptUtil.GetHash($"{request.RequestUrl};{request.RequestData};{this.ConnectionString}{filterKey}", ApiCommon.DEFAULT_HASH, false);
        }


        private IEnumerable<INoSQLEntity> GetRawCachedOutput(string cacheKey)
        {
            // The first lookup creates the empty dictionary and reports a miss.
            if (qo == null)
            {
                qo = new ConcurrentDictionary<string, y>();
                return null;
            }
            var resp = DataHelper.GetSafe<y>(qo, cacheKey, null);

            if (resp != null)
            {
                // An expired entry is removed when it is looked up and reported as a miss, so the
                // caller fetches and stores a fresh response.
                if (resp.IsExpired)
                {
                    var removeResult = qo.TryRemove(cacheKey, out _);
                }
                else
                {
                    return resp.Item;
                }
            }

            return null;
        }

        private void SetRawCacheOutput(string cacheKey,int seconds, IEnumerable<INoSQLEntity> rows)
        {
            // Creates the dictionary when a store happens before any lookup.
            if (qo == null)
            {
                qo = new ConcurrentDictionary<string, y>();
            }

            // rows.ToList() materializes the enumerable, so the stored entry holds the row objects
            // rather than a sequence that would run again.
            DataHelper.AddOrUpdate<y>(qo, cacheKey, new y(rows.ToList(), seconds));
        }

        private void RawCacheClear(string cacheKey)
        {
            // Returns without error when nothing has been cached yet.
            if (qo == null) return;//No caches
            qo.Clear();
        }

        /// <summary>
        /// Calls PopulateColumnInfo only when the endpoint's output columns ask for expansion. That
        /// happens when the single column is marked Expand and has no ExpandedList, or when any
        /// column is marked Expand. Non-API requests and endpoints without output columns return at
        /// once.
        /// </summary>
        private void ExpandColumnsIfRequired(SqlDataRequest request, IApiEndPoint endPoint, List<IApiParameter> parameters)
        {
            if (!(request is ApiDataRequest)) return;

            bool expandRequired = false;
            List<IApiColumn> outputColumns = ((ISupportApiOutputColumns)endPoint).OutputColumnsWithTemplate;
            if (outputColumns == null || outputColumns.Count == 0) return;

            if (endPoint != null && outputColumns != null && outputColumns.Count > 0)
            {
                if (outputColumns.Count == 1 && ((ISupportApiExpand)outputColumns[0]).Expand && ((ISupportApiExpand)outputColumns[0]).ExpandedList == null)
                {
                    expandRequired = true;
                }
                else
                {
                    expandRequired = outputColumns.Any(x => ((ISupportApiExpand)x).Expand);
                }
            }

            if (expandRequired)
            {
                PopulateColumnInfo(endPoint, parameters, null, true, false);
            }
        }
        #endregion

        /// <summary>
        /// Lazy iterator: rows are produced one by one as the caller enumerates, each built from an
        /// entity returned by RestMainEngine.
        /// </summary>
        public IEnumerable<SqlDataRow> ReadApi(SqlDataRequest request, IApiEndPoint apiEndPoint, IApiFilterInfo quickFilter, List<IApiParameter> paras, bool noPgCountQuery, ApiMetaDetectionOrder metaDetectionOrder)
        {
            IEnumerable<INoSQLEntity> res = RestMainEngine(request, apiEndPoint, quickFilter, paras, null, noPgCountQuery, null);

            List<IApiColumn> resultColumns = null;

            // FirstRow detection comes from the endpoint unless a non-default detection order is
            // passed, which then decides alone.
            bool isSimpleReaderMetaDetection = (apiEndPoint.MetaDetectionOrder == ApiMetaDetectionOrder.FirstRow);
            if (metaDetectionOrder != default(ApiMetaDetectionOrder))
                isSimpleReaderMetaDetection = metaDetectionOrder == ApiMetaDetectionOrder.FirstRow;

            resultColumns = ((ISupportApiOutputColumns)apiEndPoint).OutputColumnsWithTemplate;

            bool simpleReaderMetaDetected = false;
            bool isRowByRowDtReader = false;
            bool noColsDetected = false;
            Dictionary<string, string> dupColTracker = null; //For column name dedup

            // Lookup from output path to column, built only for FirstRow detection and null
            // otherwise.
            var findOutColByPath = isSimpleReaderMetaDetection ? ToOutColDictinary(resultColumns) : null;

            int nRows = 0;
            foreach (var response in res)
            {
                // The ref flags and duplicate-name tracker persist across iterations, so what
                // ReadRowFromEntity records on one row is seen by the next.
                yield return ReadRowFromEntity(response, apiEndPoint, request, ref isRowByRowDtReader
                    , ref noColsDetected, ref dupColTracker, ref simpleReaderMetaDetected
                    , resultColumns, isSimpleReaderMetaDetection, findOutColByPath);
                nRows++;
                // Stops after MaxRows rows when it is positive. Example: MaxRows 5 yields five
                // rows even if more entities remain, while 0 or less yields all of them.
                if (request.MaxRows > 0 && nRows >= request.MaxRows)
                    yield break;
            }
        }

        IEnumerable<ISaveResult> IRestConnection.WriteApi(RecordsDataRequest request, bool lastCapturedInputHasSucceded)
        {
            var apiRequest = (ApiDataRequest)request;

            // && binds tighter than ||, so per-record calls happen when auto-detect is on and
            // either mapped parameters exist with more than one record, or the batch size is 1.
            if (apiRequest.AutoDetectForRowByRowSave && (apiRequest.HasMappedPara && request.Records?.Count > 1 || request.BatchSize == 1)) //Run all rows in separate API call (first case if some param is row based)
            {
                var records = request.Records;
                var tmpApiReqClone = apiRequest;
                foreach (var rec in records)
                {
                    // Each record gets a reset clone of the original request, so settings carry
                    // over without the other records.
                    apiRequest = (ApiDataRequest)tmpApiReqClone.Clone();
                    apiRequest.Reset();
                    apiRequest.SetRecords(new List<Record> { rec }, rec.Columns);
                    foreach (var saveResult in WriteApiWithPaging(apiRequest, lastCapturedInputHasSucceded))
                    {
                        // With input capture on, the original request's InputDocument is
                        // overwritten after each result, so it holds the document of the latest
                        // call.
                        if (tmpApiReqClone.CaptureInputDocument)
                            tmpApiReqClone.InputDocument = apiRequest.InputDocument;
                        yield return saveResult;
                    }
                }
            }
            else
            {
                foreach (var saveResult in WriteApiWithPaging(apiRequest, lastCapturedInputHasSucceded))
                    yield return saveResult;
            }
        }

    } //End class
}
