using System;
using System.Collections.Generic;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Log;
using TelriTor.Common.NoSql;
using TelriTor.Rest.Framework;

namespace TelriTor.Rest
{
    public partial class RestConnection : HttpConnectionBase, IRestConnection, ISupportUrl, IHttpConnection, IRetrySupport, IProxySupport
        , IClientCertificateSupport, IHttpCreateRequest, ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect, ICloneable
        , ISqlDataConnection, ISupportMetadataQuery, ISupportRetainConnection, ISqlDataReader, ISqlDataWriter, ISqlDataSave
        , IApiConfigFetcher, INoSqlDataReader, ISupportTableWriteList, ISupportCustomFeatureReporting, IExamples
    {

        /// <summary>
        /// Runs lazily as an iterator, so the service is not called until the caller starts
        /// enumerating.
        /// </summary>
        public IEnumerable<SqlDataRow> ReadApi(SqlDataRequest request, IApiEndPoint apiEndPoint, IApiFilterInfo quickFilter, List<IApiParameter> paras, bool noPgCountQuery, ApiMetaDetectionOrder metaDetectionOrder)
        {
            IEnumerable<INoSQLEntity> res = RestMainEngine(request, apiEndPoint, quickFilter, paras, null, noPgCountQuery, null);

            List<IApiColumn> resultColumns = null;

            bool isSimpleReaderMetaDetection = (apiEndPoint.MetaDetectionOrder == ApiMetaDetectionOrder.FirstRow);
            // A default value means the caller made no choice, so the endpoint's own detection
            // order applies.
            if (metaDetectionOrder != default(ApiMetaDetectionOrder))
                isSimpleReaderMetaDetection = metaDetectionOrder == ApiMetaDetectionOrder.FirstRow;

            resultColumns = ((ISupportApiOutputColumns)apiEndPoint).OutputColumnsWithTemplate;

            bool simpleReaderMetaDetected = false;
            bool isRowByRowDtReader = false;
            bool noColsDetected = false;
            Dictionary<string, string> dupColTracker = null; //For column name dedup

            // The path lookup is only needed when column layout is taken from the first row.
            var findOutColByPath = isSimpleReaderMetaDetection ? ToOutColDictinary(resultColumns) : null;

            int nRows = 0;
            foreach (var response in res)
            {
                // The ref values carry detection state from one row to the next.
                yield return ReadRowFromEntity(response, apiEndPoint, request, ref isRowByRowDtReader
                    , ref noColsDetected, ref dupColTracker, ref simpleReaderMetaDetected
                    , resultColumns, isSimpleReaderMetaDetection, findOutColByPath);
                nRows++;
                // A MaxRows of zero or less means no limit; stopping here also stops further reads
                // from the engine.
                if (request.MaxRows > 0 && nRows >= request.MaxRows)
                    yield break;
            }
        }

        IEnumerable<ISaveResult> IRestConnection.WriteApi(RecordsDataRequest request, bool lastCapturedInputHasSucceded)
        {
            var apiRequest = (ApiDataRequest)request;

            // && binds tighter than ||, so auto-detect must be on and then either mapped
            // parameters with several records, or a batch size of one.
            if (apiRequest.AutoDetectForRowByRowSave && (apiRequest.HasMappedPara && request.Records?.Count > 1 || request.BatchSize == 1)) //Run all rows in separate API call (first case if some param is row based)
            {
                var records = request.Records;
                var tmpApiReqClone = apiRequest;
                foreach (var rec in records)
                {
                    // Each record gets its own cloned request, so the caller's request keeps its
                    // full record list.
                    apiRequest = (ApiDataRequest)tmpApiReqClone.Clone();
                    apiRequest.Reset();
                    apiRequest.SetRecords(new List<Record> { rec }, rec.Columns);
                    foreach (var saveResult in WriteApiWithPaging(apiRequest, lastCapturedInputHasSucceded))
                    {
                        // The input document is copied back after every result, so the caller ends
                        // up with the one from the last record.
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

    }
}
