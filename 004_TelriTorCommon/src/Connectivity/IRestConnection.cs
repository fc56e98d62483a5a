/*
 * Contract for a REST API connection. It merges HTTP transport with SQL-style reading, writing and
 * saving, metadata queries and API config fetching. It adds the provider, endpoint config held as
 * text or a file path with a UseEmbeddedConfig switch, credential and token properties, a timeout,
 * and lists of endpoints and targets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Log;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// IRetrySupport, IProxySupport, IClientCertificateSupport, IHttpCreateRequest,
    /// ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect and ICloneable also
    /// come through IHttpConnection, so listing them again adds no members.
    /// </summary>
    public interface IRestConnection : ISupportUrl, IHttpConnection, IRetrySupport, IProxySupport, IClientCertificateSupport, IHttpCreateRequest, ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect, ICloneable
        , ISqlDataConnection, ISupportMetadataQuery, ISupportRetainConnection, ISqlDataReader, ISqlDataWriter, INoSqlDataReader, ISqlDataSave, IApiConfigFetcher
        , ISupportTableWriteList, ISupportCustomFeatureReporting, IExamples
    {
        ApiProvider Provider { get; set; }
       
        string GetDesc();
        string GetTitle();
        Image GetImage();
        List<string> TrustedDomainList { get; }
        string TrustedDomains { get; set; }
        string ServiceUrl { get; set; }
        string Parameters { get; set; }
        List<IApiParameter> ParametersKeyValuePairs { get; }
        bool UseEmbeddedConfig { get; set; }
        string ConfigText { get; set; }
        string ConfigFile { get; set; }
        string AuthName { get; set; }
        IApiAuth Auth { get; }
        /// <summary>
        /// These six credential properties match the members of ApiTemplateProperties by name.
        /// </summary>
        string UserName { get; set; }
        string Password { get; set; }
        string ClientId { get; set; }
        string ClientSecret { get; set; }
        string AccessToken { get; set; }
        string RefreshToken { get; set; }
        string RefreshTokenFilePath { get; set; }
        bool CacheToken { get; set; }
        
        string GetDefaultSql();
        
        /// <summary>
        /// check ApiHelper.IsApiConnection(curConn, out string epName, out IApiParameter sqlParamName) for similar logic without dependency on interface
        /// </summary>
        /// <param name="sqlParamName"></param>
        /// <returns></returns>
        IApiEndPoint GetSqlEndPoint(out IApiParameter sqlParamName);

        IHttpConnection InnerConnection { get; }
        bool HasInnerConnectionSupport { get; }
        /// <summary>
        /// Every filter here defaults to false, so a call with no arguments returns all endpoints
        /// unsorted.
        /// </summary>
        List<IApiEndPoint> GetEndpoints(bool sort = false, bool excludeWriteOnly = false, bool excludeEpNeedsDynamicInputCols = false);
        /// <summary>
        /// Unlike GetEndpoints, the defaults here sort the list and leave out write-only targets.
        /// </summary>
        List<IApiObject> GetTargets(bool sort = true, bool excludeWriteOnly = true);
        int Timeout { get; set; }
        List<IApiColumn> GetInputKeyFields(SqlDataRequest request);
        /// <summary>
        /// Sends the request's records to the mapped write endpoint, one result per record sent.
        /// </summary>
        IEnumerable<ISaveResult> WriteApi(RecordsDataRequest request, bool lastCapturedInputHasSucceded);
    }
}
