using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json.Linq;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Json;
using TelriTor.Rest.Framework;

namespace TelriTor.Rest
{
    /// <summary>
    /// Connection to a REST API described by an API configuration (settings XML, see ApiConfig):
    /// ConfigText when UseEmbeddedConfig, else ConfigFile, else the connector file of Provider.
    /// Requests go through the HTTP connection of the selected auth (InnerConnection); tables and
    /// endpoints of the configuration are read and written as rows.
    /// </summary>
    public partial class RestConnection
    {
        public const string PROP_PROVIDER = "Provider";
        public const string PROP_SERVICEURL = "ServiceUrl";
        public const string PROP_CONFIGFILE = "ConfigFile";
        public const string PROP_USEEMBEDDEDCONFIG = "UseEmbeddedConfig";
        public const string PROP_CONFIGTEXT = "ConfigText";
        public const string PROP_AUTHNAME = "AuthName";
        public const string PROP_PARAMETERS = "Parameters";
        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";
        public const string PROP_CLIENTID = "ClientId";
        public const string PROP_CLIENTSECRET = "ClientSecret";
        public const string PROP_ACCESSTOKEN = "AccessToken";
        public const string PROP_REFRESHTOKEN = "RefreshToken";
        public const string PROP_REFRESHTOKENFILEPATH = "RefreshTokenFilePath";
        public const string PROP_CACHETOKEN = "CacheToken";
        public const string PROP_TRUSTEDDOMAINS = "TrustedDomains";

        /// <summary>
        /// The loaded API configuration (see ApplyCmdParameters).
        /// </summary>
        IApiConfig pq;

        /// <summary>
        /// Raw responses kept for endpoints with UseRawCache, by request hash.
        /// </summary>
        ConcurrentDictionary<string, y> qo;

        HttpConnection _inner;

        ApiProvider _provider;
        string _serviceUrl, _configFile, _configText, _authName, _parameters, _userName, _password, _accessToken;
        bool _useEmbeddedConfig;

        public RestConnection() : base(null, null)
        {
            FuncConnStringToProps = LoadFromConnectionStringToProperties;
            FuncPropsToConnString = CreateConnectionStringFromProperties;
            Timeout = 100000;
        }

        #region Settings

        /// <summary>
        /// Leaves ConfigText out of the connection string (the connection manager saves it on
        /// its own).
        /// </summary>
        public bool ExcludeConfigTextInConnStr { get; set; }

        public ApiProvider Provider { get { return _provider; } set { _provider = value; Unbind(true); } }
        public string ServiceUrl { get { return _serviceUrl; } set { _serviceUrl = value; Unbind(false); } }

        /// <summary>
        /// Same as ServiceUrl.
        /// </summary>
        public string Url { get { return ServiceUrl; } set { ServiceUrl = value; } }
        public bool UseEmbeddedConfig { get { return _useEmbeddedConfig; } set { _useEmbeddedConfig = value; Unbind(true); } }
        public string ConfigText { get { return _configText; } set { _configText = value; Unbind(true); } }
        public string ConfigFile { get { return _configFile; } set { _configFile = value; Unbind(true); } }
        public string AuthName { get { return _authName; } set { _authName = value; Unbind(false); } }

        /// <summary>
        /// Parameter values for every request, as name=value pairs separated by ';'. A name of an
        /// ApiConfig setting (e.g. DoNotValidateTableName=True) sets that setting instead.
        /// </summary>
        public string Parameters { get { return _parameters; } set { _parameters = value; Unbind(true); } }
        public string UserName { get { return _userName; } set { _userName = value; Unbind(false); } }
        public string Password { get { return _password; } set { _password = value; Unbind(false); } }

        /// <summary>
        /// Used as the password of the auth's HTTP connection (token credentials) when Password
        /// is empty.
        /// </summary>
        public string AccessToken { get { return _accessToken; } set { _accessToken = value; Unbind(false); } }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RefreshToken { get; set; }
        public string RefreshTokenFilePath { get; set; }
        public bool CacheToken { get; set; }

        /// <summary>
        /// Domains (separated by ',' or ';') the connection is meant to send requests to.
        /// </summary>
        public string TrustedDomains { get; set; }

        public List<string> TrustedDomainList
        {
            get
            {
                if (string.IsNullOrEmpty(TrustedDomains)) return new List<string>();
                return TrustedDomains.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(d => d.Trim()).Where(d => d.Length > 0).ToList();
            }
        }

        /// <summary>
        /// Request timeout in milliseconds.
        /// </summary>
        public int Timeout { get; set; }

        public List<IApiParameter> ParametersKeyValuePairs
        {
            get { return ApiParameter.ParseKeyValuePairs(Parameters, pq); }
        }

        /// <summary>
        /// The auth named by AuthName, else the configuration's first; null when it has none.
        /// </summary>
        public IApiAuth Auth
        {
            get
            {
                ApplyCmdParameters();
                if (!string.IsNullOrEmpty(AuthName))
                {
                    var auth = pq.Auths.FirstOrDefault(a => string.Equals(a.Name, AuthName, StringComparison.OrdinalIgnoreCase));
                    if (auth == null) throw new Exception("Auth [" + AuthName + "] not found in API configuration");
                    return auth;
                }
                return pq.Auths.FirstOrDefault();
            }
        }

        public bool HasInnerConnectionSupport { get { return true; } }

        /// <summary>
        /// HTTP connection the requests are made with: the auth's ConnectionString with this
        /// connection's credentials, timeout, proxy, retry and certificate settings.
        /// </summary>
        public IHttpConnection InnerConnection
        {
            get
            {
                if (_inner == null)
                {
                    var inner = new HttpConnection();
                    var auth = Auth;
                    if (auth != null && !string.IsNullOrEmpty(auth.ConnectionString))
                        inner.ConnectionString = auth.ConnectionString;
                    inner.Url = ServiceUrl;
                    inner.UserName = UserName ?? "";
                    inner.Password = string.IsNullOrEmpty(Password) ? (AccessToken ?? "") : Password;
                    inner.Timeout = Timeout;
                    inner.Proxy = Proxy;
                    inner.RetryInfo = RetryInfo;
                    inner.ClientCertificateInfo = ClientCertificateInfo;
                    _inner = inner;
                }
                return _inner;
            }
        }

        void Unbind(bool config)
        {
            _inner = null;
            if (config) pq = null;
        }

        #endregion

        #region Connection string

        private string CreateConnectionStringFromProperties(bool hideSensitive)
        {
            string str = string.Empty;
            AddPair(ref str, PROP_PROVIDER, Provider);
            AddPair(ref str, PROP_SERVICEURL, ServiceUrl);
            AddPair(ref str, PROP_CONFIGFILE, ConfigFile);
            AddPair(ref str, PROP_USEEMBEDDEDCONFIG, UseEmbeddedConfig);
            if (!ExcludeConfigTextInConnStr)
                AddPair(ref str, PROP_CONFIGTEXT, ConfigText);
            AddPair(ref str, PROP_AUTHNAME, AuthName);
            AddPair(ref str, PROP_PARAMETERS, Parameters);
            AddPair(ref str, PROP_USERNAME, UserName);
            AddSecret(ref str, PROP_PASSWORD, Password, hideSensitive);
            AddPair(ref str, PROP_CLIENTID, ClientId);
            AddSecret(ref str, PROP_CLIENTSECRET, ClientSecret, hideSensitive);
            AddSecret(ref str, PROP_ACCESSTOKEN, AccessToken, hideSensitive);
            AddSecret(ref str, PROP_REFRESHTOKEN, RefreshToken, hideSensitive);
            AddPair(ref str, PROP_REFRESHTOKENFILEPATH, RefreshTokenFilePath);
            AddPair(ref str, PROP_CACHETOKEN, CacheToken);
            AddPair(ref str, PROP_TRUSTEDDOMAINS, TrustedDomains);
            AddPair(ref str, CONNSTR_TIMEOUT, Timeout);
            str = AddHttpConnStrInfo(hideSensitive, str);
            str = base.CreateConnectionStringFromProperties(hideSensitive, str);
            return str.TrimEnd(CommonUtil.PropSeparator.ToCharArray());
        }

        void AddSecret(ref string str, string prop, string value, bool hideSensitive)
        {
            if (string.IsNullOrEmpty(value)) return;
            AddPair(ref str, prop, hideSensitive ? CommonUtil.PasswordTemplate : value);
        }

        private void LoadFromConnectionStringToProperties(string connString)
        {
            Dictionary<string, string> dict = GetConnectionStringLookup(connString, null);
            base.LoadPropertiesFromConnectionString(connString, dict);

            Provider = CommonUtil.GetSafeEnum<ApiProvider>(CommonUtil.GetConnParameter(dict, PROP_PROVIDER, Provider), Provider);
            ServiceUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_SERVICEURL, ServiceUrl));
            ConfigFile = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_CONFIGFILE, ConfigFile));
            UseEmbeddedConfig = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_USEEMBEDDEDCONFIG, UseEmbeddedConfig), false);
            ConfigText = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_CONFIGTEXT, ConfigText));
            AuthName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_AUTHNAME, AuthName));
            Parameters = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_PARAMETERS, Parameters));
            UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_USERNAME, UserName));
            Password = ReadSecret(dict, PROP_PASSWORD, Password);
            ClientId = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_CLIENTID, ClientId));
            ClientSecret = ReadSecret(dict, PROP_CLIENTSECRET, ClientSecret);
            AccessToken = ReadSecret(dict, PROP_ACCESSTOKEN, AccessToken);
            RefreshToken = ReadSecret(dict, PROP_REFRESHTOKEN, RefreshToken);
            RefreshTokenFilePath = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_REFRESHTOKENFILEPATH, RefreshTokenFilePath));
            CacheToken = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_CACHETOKEN, CacheToken), false);
            TrustedDomains = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TRUSTEDDOMAINS, TrustedDomains));
            Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(dict, CONNSTR_TIMEOUT, Timeout));
            LoadHttpConnInfo(connString, dict);
        }

        /// <summary>
        /// A hidden secret (********) keeps the current value.
        /// </summary>
        static string ReadSecret(Dictionary<string, string> dict, string prop, string current)
        {
            string value = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, prop, current));
            return value == CommonUtil.PasswordTemplate ? current : value;
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Loads the configuration when none is loaded, binds it to this connection and applies
        /// the connection's Parameters that name ApiConfig settings (command options such as
        /// DoNotValidateTableName=True).
        /// </summary>
        void ApplyCmdParameters()
        {
            if (pq == null)
            {
                var config = new ApiConfig();
                config.LoadSettings(GetConfigXml());
                pq = config;
            }
            pq.Connection = this;
            foreach (var p in ApiParameter.ParseKeyValuePairs(Parameters, pq))
            {
                if (pq.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly) != null)
                    ApiCommon.SetSimpleProperty(pq, p.Name, p.Value);
            }
        }

        string GetConfigXml()
        {
            if (UseEmbeddedConfig)
            {
                if (string.IsNullOrEmpty(ConfigText)) throw new Exception("UseEmbeddedConfig is set but ConfigText is empty");
                return ConfigText;
            }
            if (!string.IsNullOrEmpty(ConfigFile)) return File.ReadAllText(ConfigFile);
            if (Provider != ApiProvider.Notset && Provider != ApiProvider.Custom) return GetConfigString(Provider);
            if (!string.IsNullOrEmpty(ConfigText)) return ConfigText;
            throw new Exception("No API configuration: set ConfigFile, ConfigText (with UseEmbeddedConfig) or a Provider");
        }

        /// <summary>
        /// Text of the provider's connector file (named by its Link), looked up beside this
        /// assembly and in its Connectors folder.
        /// </summary>
        public string GetConfigString(ApiProvider provider)
        {
            FieldInfo field = typeof(ApiProvider).GetField(provider.ToString());
            var link = field == null ? null : (LinkAttribute)Attribute.GetCustomAttribute(field, typeof(LinkAttribute));
            if (link == null || string.IsNullOrEmpty(link.Link)) throw new Exception("Provider [" + provider + "] has no connector file");
            string dir = Path.GetDirectoryName(typeof(RestConnection).Assembly.Location);
            foreach (string path in new[] { Path.Combine(dir, link.Link), Path.Combine(dir, "Connectors", link.Link) })
            {
                if (File.Exists(path)) return File.ReadAllText(path);
            }
            throw new FileNotFoundException("Connector file for provider [" + provider + "] not found", link.Link);
        }

        public string GetTitle()
        {
            ApplyCmdParameters();
            return pq.Label;
        }

        public string GetDesc()
        {
            ApplyCmdParameters();
            return pq.Desc;
        }

        /// <summary>
        /// The configuration's Logo when it names an image file; otherwise null.
        /// </summary>
        public Image GetImage()
        {
            ApplyCmdParameters();
            if (string.IsNullOrEmpty(pq.Logo) || !File.Exists(pq.Logo)) return null;
            return Image.FromFile(pq.Logo);
        }

        public string GetDefaultSql()
        {
            var first = GetTables().FirstOrDefault();
            return first == null ? string.Empty : GetDefaultQuery(first);
        }

        public string GetDefaultQuery(string table)
        {
            return "SELECT * FROM " + table;
        }

        /// <summary>
        /// The endpoint marked IsSqlEndPoint and its parameter marked IsSqlParameter; null when
        /// there is none.
        /// </summary>
        public IApiEndPoint GetSqlEndPoint(out IApiParameter sqlParamName)
        {
            ApplyCmdParameters();
            sqlParamName = null;
            var ep = pq.EndPoints.FirstOrDefault(e => e.IsSqlEndPoint);
            if (ep != null) sqlParamName = ep.ParametersWithTemplate.FirstOrDefault(p => p.IsSqlParameter);
            return ep;
        }

        public List<IApiEndPoint> GetEndpoints(bool sort = false, bool excludeWriteOnly = false, bool excludeEpNeedsDynamicInputCols = false)
        {
            ApplyCmdParameters();
            var list = pq.EndPoints.Where(e => !e.Hidden && !(excludeWriteOnly && e.WriteOnly)
                && !(excludeEpNeedsDynamicInputCols && (e.MetaDetectionOrder == ApiMetaDetectionOrder.Method || e.MetaDetectionOrder == ApiMetaDetectionOrder.Smart))).ToList();
            if (sort) list.Sort((a, b) => a.CompareTo((ISupportApiOrder)b));
            return list;
        }

        /// <summary>
        /// Tables, then endpoints.
        /// </summary>
        public List<IApiObject> GetTargets(bool sort = true, bool excludeWriteOnly = true)
        {
            ApplyCmdParameters();
            var tables = pq.Tables.Cast<IApiObject>().ToList();
            var endpoints = GetEndpoints(false, excludeWriteOnly).Cast<IApiObject>().ToList();
            if (sort)
            {
                tables.Sort((a, b) => a.CompareTo((ISupportApiOrder)b));
                endpoints.Sort((a, b) => a.CompareTo((ISupportApiOrder)b));
            }
            return tables.Concat(endpoints).ToList();
        }

        /// <summary>
        /// Input columns of the request's endpoint that are keys, always or for its write mode.
        /// </summary>
        public List<IApiColumn> GetInputKeyFields(SqlDataRequest request)
        {
            var ep = GetRequestEndPoint(request, true);
            var mode = request is ApiDataRequest ? ((ApiDataRequest)request).ApiWriteMode.ToString() : null;
            bool mapToParam;
            string paramName;
            return ep.InputColumnsWithTemplate.Where(c => c.Key || c.ContainsInKeyIf(mode, out mapToParam, out paramName)).ToList();
        }

        public string GetFeatureName()
        {
            return "API-" + Provider;
        }

        #endregion

        #region Endpoint mapping

        /// <summary>
        /// The endpoint the request's TableName maps to (null when none and throwIfNotFound is
        /// false).
        /// </summary>
        public IApiEndPoint GetRequestEndPoint(SqlDataRequest request, bool throwIfNotFound)
        {
            ApplyCmdParameters();
            var req = request as ApiDataRequest;
            if (req == null)
            {
                if (throwIfNotFound) throw new ArgumentException("RestConnection needs an ApiDataRequest");
                return null;
            }
            IApiFilterInfo filterInfo;
            try
            {
                req.DoNotValidateTableName = pq.DoNotValidateTableName;
                return GetMappedEndPointV3(pq, req, out filterInfo, false, !throwIfNotFound);
            }
            finally
            {
                req.DoNotValidateTableName = false;
            }
        }

        /// <summary>
        /// Sets the request's batch size from its endpoint (1 when the endpoint gives none);
        /// returns the endpoint, or null (batch size unchanged) when there is none.
        /// </summary>
        public IApiEndPoint UpdateApiRequestBatchSize(ApiDataRequest request)
        {
            var ep = GetRequestEndPoint(request, false);
            if (ep != null) request.BatchSize = ep.BatchSize > 0 ? ep.BatchSize : 1;
            return ep;
        }

        IApiEndPoint GetMappedEndPointV3(IApiConfig config, ApiDataRequest req, out IApiFilterInfo filterInfo)
        {
            return GetMappedEndPointV3(config, req, out filterInfo, false, false);
        }

        /// <summary>
        /// An API has no schema to change, so isSchemaChange is always false.
        /// </summary>
        IApiEndPoint GetMappedEndPointV3(IApiConfig config, ApiDataRequest req, out IApiFilterInfo filterInfo, out bool isSchemaChange)
        {
            isSchemaChange = false;
            return GetMappedEndPointV3(config, req, out filterInfo, false, false);
        }

        /// <summary>
        /// Maps TableName: a table gives its select endpoint (reads, or asSource) or the endpoint
        /// of the write mode, and its filter; else an endpoint of that name; else "METHOD url"
        /// matched against the endpoints' Method and Url. With DoNotValidateTableName an unmatched
        /// name is called as a URL ("METHOD url" or just the url, relative to the service URL).
        /// A miss gives null when safe, else throws.
        /// </summary>
        IApiEndPoint GetMappedEndPointV3(IApiConfig config, ApiDataRequest req, out IApiFilterInfo filterInfo, bool asSource, bool safe)
        {
            filterInfo = null;
            string name = req.TableName == null ? null : req.TableName.Trim();
            if (string.IsNullOrEmpty(name))
            {
                if (safe) return null;
                throw new Exception("Table or endpoint name is not set");
            }

            var table = config.FindTable(name, true);
            if (table != null)
            {
                filterInfo = table.FilterInfo;
                if (req.IsWrite && !asSource) return table.GetWriteEndpoint(req.ApiWriteMode, safe);
                if (string.IsNullOrEmpty(table.SelectEndPoint))
                {
                    if (safe) return null;
                    throw new Exception("Table [" + table.Name + "] has no SelectEndPoint to read from");
                }
                return config.FindEndPoint(table.SelectEndPoint, safe);
            }

            var endPoint = config.FindEndPoint(name, true);
            if (endPoint != null) return endPoint;

            string method = "GET", url = name;
            int space = name.IndexOf(' ');
            if (space > 0)
            {
                method = name.Substring(0, space).ToUpperInvariant();
                url = name.Substring(space + 1).Trim();
            }
            endPoint = config.EndPoints.FirstOrDefault(e => string.Equals(e.Method, method, StringComparison.OrdinalIgnoreCase) && string.Equals(e.Url, url, StringComparison.OrdinalIgnoreCase));
            if (endPoint != null) return endPoint;

            if (req.DoNotValidateTableName)
                return new ApiEndPoint(config) { Name = name, Method = method, Url = url, IsRuntimeInst = true };

            if (safe) return null;
            throw new Exception("Table or endpoint [" + name + "] not found in API configuration. Use a table or endpoint name, or METHOD url (e.g. GET /items) of an endpoint");
        }

        List<IApiParameter> GetParameters(SqlDataRequest request)
        {
            var req = request as ApiDataRequest;
            return req == null || req.Parameters == null ? new List<IApiParameter>() : req.Parameters;
        }

        /// <summary>
        /// True when the _metaDetectionOrder parameter names an order (not None).
        /// </summary>
        bool GetMetaDetectionOrder(List<IApiParameter> parameters, out ApiMetaDetectionOrder order)
        {
            order = ApiMetaDetectionOrder.None;
            string value = ReadParam(ApiCommon.MetaDetectionOrderParamName, parameters);
            if (string.IsNullOrEmpty(value)) return false;
            return Enum.TryParse(value, true, out order) && order != ApiMetaDetectionOrder.None;
        }

        #endregion

        #region Metadata

        public List<IColumnInfo> GetMetaData(SqlDataRequest request)
        {
            IApiEndPoint endPoint;
            List<IApiParameter> parameters;
            return GetMetadata(request, out endPoint, out parameters);
        }

        /// <summary>
        /// The columns declared for the request (input columns for input metadata, else output
        /// columns), with the parameter columns of a write when addParaColumns. With scanContent
        /// the full detection (GetMetadata) runs instead.
        /// </summary>
        List<IColumnInfo> GetMetadata(SqlDataRequest request, bool scanContent, bool addParaColumns)
        {
            if (scanContent) return GetMetaData(request);
            var req = (ApiDataRequest)request;
            IApiFilterInfo filterInfo;
            var ep = GetMappedEndPointV3(pq, req, out filterInfo, false, true);
            if (ep == null) return new List<IColumnInfo>();
            var paraCols = addParaColumns && req.IsWrite ? GetParaAsMappedColumns(ep) : null;
            var cols = req.IsMetaDataRequestForInput ? ep.InputColumnsWithTemplate : ep.OutputColumnsWithTemplate;
            return PopulateColumnInfo(ep, cols, GetParameters(req), paraCols, true);
        }

        /// <summary>
        /// The endpoint's parameters that an input column may carry (@param_name): all but
        /// Property and hidden ones.
        /// </summary>
        List<IApiParameter> GetParaAsMappedColumns(IApiEndPoint endPoint)
        {
            return endPoint.ParametersWithTemplate.Where(p => p.Type != ApiParameterType.Property && !p.Hidden).ToList();
        }

        /// <summary>
        /// Appends a column (@param_name, the parameter's type or a 4000 wide string) for each
        /// parameter not already present; returns cols.
        /// </summary>
        List<IColumnInfo> AddParaColumns(List<IColumnInfo> cols, List<IApiParameter> paraCols)
        {
            if (paraCols == null) return cols;
            foreach (var p in paraCols)
            {
                if (cols.Any(c => c.Name == p.ColumnName)) continue;
                var type = p.DataType == SsisDataType.DT_EMPTY ? SsisDataType.DT_WSTR : p.DataType;
                cols.Add(new ColumnInfoBaseGeneric(p.ColumnName, type, type == SsisDataType.DT_WSTR ? 4000 : 0, 0));
            }
            return cols;
        }

        List<IColumnInfo> PopulateColumnInfo(IApiEndPoint endPoint, List<IApiParameter> parameters, List<IApiParameter> paraCols, bool expand, bool addParaColumns)
        {
            return PopulateColumnInfo(endPoint, endPoint.OutputColumnsWithTemplate, parameters, addParaColumns ? paraCols : null, expand);
        }

        /// <summary>
        /// The columns' layouts (an expanded column gives one per runtime copy when expand), then
        /// the parameter columns.
        /// </summary>
        List<IColumnInfo> PopulateColumnInfo(IApiEndPoint endPoint, List<IApiColumn> columns, List<IApiParameter> parameters, List<IApiParameter> paraCols, bool expand)
        {
            var result = new List<IColumnInfo>();
            foreach (var col in columns ?? new List<IApiColumn>())
            {
                if (expand && col.Expand)
                {
                    foreach (var x in col.GetExpandedList(endPoint, parameters).OfType<IApiColumn>())
                        result.Add(x.ColumnInfo);
                }
                else
                    result.Add(col.ColumnInfo);
            }
            return AddParaColumns(result, paraCols);
        }

        public IColumnInfo GetColumnInfo(string name, string dbType, int len, int prec, int scale)
        {
            SsisDataType type;
            if (!Enum.TryParse(dbType, true, out type)) type = SsisDataType.DT_WSTR;
            return new ColumnInfoBaseGeneric(name, type, len, prec, scale, 0);
        }

        /// <summary>
        /// An API cannot run a where or order by clause, so there is no server side request.
        /// </summary>
        public SqlDataRequest GetServerSideRequstIfPossible(SqlDataRequest request, string whereClause, string orderByClause)
        {
            return null;
        }

        public List<string> GetTables()
        {
            return GetTargets(true, true).Select(t => t.Name).ToList();
        }

        public List<string> GetViews()
        {
            return new List<string>();
        }

        public List<string> GetTablesAndViews()
        {
            return GetTables();
        }

        public List<string> GetTableFields(string requestTableName)
        {
            var ep = GetRequestEndPoint(new ApiDataRequest { TableName = requestTableName }, true);
            return ep.OutputColumnsWithTemplate.Select(c => c.Name).ToList();
        }

        public List<string> GetKeyFields(string requestTableName)
        {
            var ep = GetRequestEndPoint(new ApiDataRequest { TableName = requestTableName }, true);
            return ep.OutputColumnsWithTemplate.Where(c => c.Key).Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Tables with a write endpoint, and endpoints whose method is not GET.
        /// </summary>
        public ArrayList GetTablesWithWriteSupport()
        {
            ApplyCmdParameters();
            var list = new ArrayList();
            foreach (var t in pq.Tables.Where(t => !string.IsNullOrEmpty(t.InsertEndPoint) || !string.IsNullOrEmpty(t.UpdateEndPoint)
                || !string.IsNullOrEmpty(t.DeleteEndPoint) || !string.IsNullOrEmpty(t.UpsertEndPoint)))
                list.Add(t.Name);
            foreach (var e in pq.EndPoints.Where(e => !e.Hidden && !string.Equals(e.Method, "GET", StringComparison.OrdinalIgnoreCase)))
                list.Add(e.Name);
            return list;
        }

        #endregion

        #region Reading

        public IEnumerable<SqlDataRow> GetRows(SqlDataRequest request)
        {
            ApplyCmdParameters();
            var req = (ApiDataRequest)request;
            IApiFilterInfo apiFilterInfo;
            IApiEndPoint apiEndPoint;
            try
            {
                req.DoNotValidateTableName = pq.DoNotValidateTableName;
                apiEndPoint = GetMappedEndPointV3(pq, req, out apiFilterInfo);
            }
            finally
            {
                req.DoNotValidateTableName = false;
            }
            ApiMetaDetectionOrder metaDetOrder;
            GetMetaDetectionOrder(req.Parameters, out metaDetOrder);
            ExpandColumnsIfRequired(request, apiEndPoint, req.Parameters);
            return GetRow2RowsV3(request, apiEndPoint, apiFilterInfo, null, false, metaDetOrder);
        }

        IEnumerable<SqlDataRow> GetRow2RowsV3(SqlDataRequest request, IApiEndPoint endPoint, IApiFilterInfo filterInfo, List<IApiParameter> parameters, bool noPgCountQuery, ApiMetaDetectionOrder metaDetectionOrder)
        {
            return ReadApi(request, endPoint, filterInfo, parameters ?? GetParameters(request), noPgCountQuery, metaDetectionOrder);
        }

        /// <summary>
        /// Rows of the endpoint; when it has a child endpoint (not disabled), the child is called
        /// once per row with that row as its parent ([$column$] placeholders, pushed parameters)
        /// and its rows are returned instead, with the parent's columns added when
        /// IncludeParentColumns.
        /// </summary>
        IEnumerable<INoSQLEntity> RestMainEngine(SqlDataRequest request, IApiEndPoint endPoint, IApiFilterInfo quickFilter, List<IApiParameter> paras, BuildRequestArgs args, bool noPgCountQuery, bool? responseIsJsonL)
        {
            var rows = GetRawOriginalEntities(request, endPoint, this, paras, quickFilter, args, false, responseIsJsonL);
            var child = endPoint.ChildEndPoint;
            if (child == null || endPoint.DisableChildEndPoint)
            {
                foreach (var row in rows) yield return row;
                yield break;
            }
            foreach (var parentRow in rows)
            {
                var levels = new List<INoSQLEntity>();
                if (args != null && args.ParentRowAllLevels != null) levels.AddRange(args.ParentRowAllLevels);
                levels.Add(parentRow);
                var childArgs = new BuildRequestArgs { ParentRow = parentRow, ParentRowAllLevels = levels, ParentParameters = paras };
                foreach (var childRow in RestMainEngine(request, child, null, paras, childArgs, noPgCountQuery, responseIsJsonL))
                {
                    if (child.IncludeParentColumns)
                    {
                        foreach (var col in parentRow.GetProperties())
                        {
                            if (!childRow.ContainsKey(col.ColumnName)) childRow.AddProperty(col);
                        }
                    }
                    yield return childRow;
                }
            }
        }

        /// <summary>
        /// Calls the endpoint and reads the rows its filter selects from each response, following
        /// the pages its Property parameters configure (JsonFilterInfo paging), up to MaxRows (the
        /// request's, else the endpoint's). Each page is fetched here through WebUtil and parsed
        /// as a value: FileHelper, which JsonHelper would read a URL through, tells a URL from a
        /// file by prefixes that are hidden strings (A.af) and would open the URL as a file.
        /// </summary>
        IEnumerable<INoSQLEntity> GetRawOriginalEntities(SqlDataRequest request, IApiEndPoint endPoint, IRestConnection connection, List<IApiParameter> parameters, IApiFilterInfo filterInfo, BuildRequestArgs args, bool noRetry, bool? responseIsJsonL)
        {
            List<IApiParameter> listProps, merged, templateParameters;
            HttpRequestInfo info = endPoint.BuildRequest(connection, parameters, out listProps, args, out merged, out templateParameters, request);
            info.RetryInfo = noRetry ? null : RetryInfo;
            info.RequestTimeoutMs = Timeout;

            JsonFilterInfo jsonFilter = CreateJsonFilterInfo(filterInfo, merged, endPoint.Filter);
            jsonFilter.Logger = request.Logger;
            jsonFilter.OriginalUrl = info.RequestUrl;
            jsonFilter.IsXmlMode = endPoint.ResponseFormat == ApiDataFormat.Xml || endPoint.ResponseFormat == ApiDataFormat.AnyTextXml;
            jsonFilter.IsCsvMode = endPoint.ResponseFormat == ApiDataFormat.Csv;
            endPoint.ApplyProperties(listProps, jsonFilter);
            // The request fills page numbers into its body from the same paging state the reader moves.
            info.PagingInfo = jsonFilter.PagingInfo;

            int maxRows = request.MaxRows > 0 ? request.MaxRows : endPoint.MaxRows;
            Action<string> fireInfo = msg => request.Logger.FireInfo(msg);
            string firstUrl = info.RequestUrl, url = firstUrl;
            int count = 0;
            while (true)
            {
                url = JsonHelper.GetPathForPagination(url, jsonFilter, info);
                string text;
                using (TextReader reader = WebUtil.GetWebResponseTextStream(fireInfo, request.ReadVariableFunc, info, null, url))
                    text = reader.ReadToEnd();
                // The reader closes the page's response once it has parsed it.
                foreach (var row in JsonHelper.GetJsonEntityList(null, text, jsonFilter, fireInfo, null, 0, info))
                {
                    if (maxRows > 0 && count >= maxRows) yield break;
                    yield return row;
                    count++;
                }
                if (!jsonFilter.SupportPagination() || !JsonHelper.UpdateNextUrl(ref url, jsonFilter, firstUrl)) yield break;
            }
        }

        /// <summary>
        /// Calls the endpoint once and returns the response as it is.
        /// </summary>
        IApiResponse ExecuteEndPointWithConfig(IApiEndPoint endPoint, List<IApiParameter> parameters, ApiDataRequest request, BuildRequestArgs args)
        {
            List<IApiParameter> listProps, merged, templateParameters;
            HttpRequestInfo info = endPoint.BuildRequest(this, parameters, out listProps, args, out merged, out templateParameters, request);
            info.RetryInfo = RetryInfo;
            info.RequestTimeoutMs = Timeout;
            string text = WebUtil.GetResponseText(info.RequestUrl, info);
            return new ApiResponse
            {
                Raw = text,
                StatusCode = info.ResponseStatusCode,
                Headers = info.ResponseHeaders == null ? null : HttpRequestInfo.GetHeadersRaw(info.ResponseHeaders)
            };
        }

        /// <summary>
        /// Raw responses of reads are cached for endpoints with UseRawCache.
        /// </summary>
        bool RawCachingEnabled(ApiDataRequest request, IApiEndPoint endPoint)
        {
            return endPoint.UseRawCache && !request.IsWrite;
        }

        /// <summary>
        /// Seconds a cached raw response lives: the endpoint's CachedTtl (0 or less: until the
        /// cache is cleared).
        /// </summary>
        int GetRawCacheTime(ApiDataRequest request, IApiEndPoint endPoint)
        {
            return endPoint.CachedTtl;
        }

        /// <summary>
        /// Output columns keyed by their field name.
        /// </summary>
        Dictionary<string, IApiColumn> ToOutColDictinary(List<IApiColumn> columns)
        {
            var dict = new Dictionary<string, IApiColumn>(StringComparer.OrdinalIgnoreCase);
            if (columns == null) return dict;
            foreach (var c in columns)
            {
                if (!string.IsNullOrEmpty(c.Name)) dict[c.Name] = c;
            }
            return dict;
        }

        /// <summary>
        /// One output row. With first-row detection every field of the row is kept (a declared
        /// column of the same name applies its template and functions; a name repeated in
        /// another case gets a _2, _3... suffix). With declared output columns the row holds
        /// exactly those (null when the field is missing). Without, every field is kept.
        /// </summary>
        SqlDataRow ReadRowFromEntity(INoSQLEntity entity, IApiEndPoint endPoint, SqlDataRequest request, ref bool isRowByRowDtReader
            , ref bool noColsDetected, ref Dictionary<string, string> dupColTracker, ref bool simpleReaderMetaDetected
            , List<IApiColumn> resultColumns, bool isSimpleReaderMetaDetection, Dictionary<string, IApiColumn> findOutColByPath)
        {
            var row = new SqlDataRow();
            row.MaintainInsertionOrder = true;
            if (isSimpleReaderMetaDetection)
            {
                if (!simpleReaderMetaDetected)
                {
                    simpleReaderMetaDetected = true;
                    noColsDetected = !entity.GetProperties().Any();
                }
                if (dupColTracker == null) dupColTracker = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var col in entity.GetProperties())
                {
                    string name = col.ColumnName;
                    string seen;
                    if (dupColTracker.TryGetValue(name, out seen) && seen != name)
                    {
                        int n = 2;
                        while (row.ContainsKey(name + "_" + n) || dupColTracker.ContainsKey(name + "_" + n)) n++;
                        name = name + "_" + n;
                    }
                    dupColTracker[name] = name;
                    object value = ValueOf(col);
                    IApiColumn outCol;
                    if (findOutColByPath != null && findOutColByPath.TryGetValue(col.ColumnName, out outCol))
                        value = outCol.GetValueWithFunctionAppliedAsObject(value, entity, null);
                    row[name] = value;
                }
                return row;
            }

            if (resultColumns != null && resultColumns.Count > 0 && !endPoint.NoOutputColumns)
            {
                foreach (var outCol in resultColumns)
                {
                    var col = entity.ContainsKey(outCol.Name) ? entity[outCol.Name] : null;
                    row[outCol.Name] = outCol.GetValueWithFunctionAppliedAsObject(col == null ? null : ValueOf(col), entity, null);
                }
                return row;
            }

            isRowByRowDtReader = true;
            foreach (var col in entity.GetProperties())
                row[col.ColumnName] = ValueOf(col);
            return row;
        }

        static object ValueOf(INoSQLColumn col)
        {
            return col is GenericNoSqlColumn ? col.Value : col.ValueForSsis;
        }

        /// <summary>
        /// A cached raw response and when it expires.
        /// </summary>
        sealed class y
        {
            readonly DateTime _expires;

            public y(List<INoSQLEntity> item, int seconds)
            {
                Item = item;
                _expires = seconds > 0 ? DateTime.UtcNow.AddSeconds(seconds) : DateTime.MaxValue;
            }

            public IEnumerable<INoSQLEntity> Item { get; private set; }

            public bool IsExpired { get { return DateTime.UtcNow >= _expires; } }
        }

        #endregion

        #region Writing

        public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest request, bool firstRequest)
        {
            var req = (ApiDataRequest)request;
            if (req.EnableRequestPartition && req.MaxRequestSizeBytes > 0 && req.RecordsStreamFunc != null)
                return SaveRecordsWithPartition(request, r => ((IRestConnection)this).WriteApi(r, true), request.BatchSize, req.MaxRequestSizeBytes);
            return ((IRestConnection)this).WriteApi(request, true);
        }

        /// <summary>
        /// An API has no transactions.
        /// </summary>
        public object TransactionStart(SqlDataRequest request)
        {
            return null;
        }

        public void TransactionEnd(object request)
        {
        }

        /// <summary>
        /// One call of the write endpoint for the request's records: the body is the endpoint's
        /// Body (placeholders [$column$] from the first record) or, without one, the records as
        /// JSON (InputDocument: an object for one record, else an array); @param_name columns and
        /// MapToParam input columns of the first record give parameter values. Returns one result
        /// per response row when the output is attached (read through the endpoint's filter and
        /// paging), the raw response with RawOutput, else one result for the call. With
        /// ContinueOnError a failed call gives a failed result instead of throwing.
        /// </summary>
        IEnumerable<ISaveResult> WriteApiWithPaging(ApiDataRequest request, bool lastCapturedInputHasSucceded)
        {
            ApplyCmdParameters();
            IApiFilterInfo filterInfo;
            IApiEndPoint endPoint;
            request.IsWrite = true;
            try
            {
                request.DoNotValidateTableName = pq.DoNotValidateTableName;
                endPoint = GetMappedEndPointV3(pq, request, out filterInfo);
            }
            finally
            {
                request.DoNotValidateTableName = false;
            }

            var records = request.Records;
            if ((records == null || records.Count == 0) && request.RecordsStreamFunc != null)
                records = request.RecordsStreamFunc().ToList();
            if (records == null || records.Count == 0) yield break;

            var parameters = new List<IApiParameter>(GetParameters(request));
            parameters.AddRange(GetParaValuesFromRecord(endPoint, records[0]));
            var args = new BuildRequestArgs { ParentRow = ToEntity(records[0]), DisableStreamMode = true };
            request.InputDocument = BuildInputDocument(endPoint, records);

            var results = new List<ISaveResult>();
            try
            {
                if (request.RawOutput)
                {
                    IApiResponse resp = ExecuteEndPointWithConfig(endPoint, parameters, request, args);
                    var row = new SqlDataRow();
                    row.Add("__RawOutput", resp.Raw);
                    row.Add("__Headers", resp.Headers);
                    row.Add("__StatusCode", resp.StatusCode);
                    results.Add(new ApiSaveResult(row));
                }
                else if (request.OutputAttached)
                {
                    bool isRowByRow = false, noCols = false, detected = false;
                    Dictionary<string, string> dupTracker = null;
                    foreach (var entity in GetRawOriginalEntities(request, endPoint, this, parameters, filterInfo, args, false, null))
                        results.Add(new ApiSaveResult(ReadRowFromEntity(entity, endPoint, request, ref isRowByRow, ref noCols, ref dupTracker, ref detected, null, false, null)));
                    if (results.Count == 0) results.Add(new ApiSaveResult(null));
                }
                else
                {
                    ExecuteEndPointWithConfig(endPoint, parameters, request, args);
                    results.Add(new ApiSaveResult(null));
                }
            }
            catch (Exception ex)
            {
                if (!request.ContinueOnError) throw;
                results.Clear();
                results.Add(new ApiSaveResult(null) { Success = false, ErrorMessage = ex.Message });
            }

            if (!string.IsNullOrEmpty(endPoint.CacheClearFor))
                RawCacheClear(endPoint.CacheClearFor);

            foreach (var result in results)
                yield return result;
        }

        /// <summary>
        /// Parameter values a record carries: @param_name columns, and input columns marked
        /// MapToParam (to the parameter of the same name).
        /// </summary>
        List<IApiParameter> GetParaValuesFromRecord(IApiEndPoint endPoint, Record record)
        {
            var list = new List<IApiParameter>();
            var mapToParam = endPoint.InputColumnsWithTemplate.Where(c => c.MapToParam).Select(c => c.Name).ToList();
            for (int i = 0; i < record.Columns.Count; i++)
            {
                string name = ColumnName(record.Columns[i]);
                string paraName = null;
                if (ApiDataRequest.IsParaColumn(name)) paraName = name.Substring(ApiCommon.ParamColumnPrefix.Length);
                else if (mapToParam.Contains(name)) paraName = name;
                if (paraName != null)
                    list.Add(new ApiParameter(pq) { Name = paraName, Value = Convert.ToString(record.Values[i], CultureInfo.InvariantCulture) });
            }
            return list;
        }

        /// <summary>
        /// The records as JSON without @param_ and MapToParam columns; a declared input column
        /// applies its template and functions. The endpoint's DocumentHeader and DocumentFooter
        /// wrap the result.
        /// </summary>
        string BuildInputDocument(IApiEndPoint endPoint, List<Record> records)
        {
            var inputCols = endPoint.InputColumnsWithTemplate;
            var docs = new JArray();
            foreach (var record in records)
            {
                var entity = ToEntity(record);
                var obj = new JObject();
                for (int i = 0; i < record.Columns.Count; i++)
                {
                    string name = ColumnName(record.Columns[i]);
                    if (ApiDataRequest.IsParaColumn(name)) continue;
                    var col = inputCols.FirstOrDefault(c => c.Name == name);
                    if (col != null && (col.MapToParam || col.ExcludeFromRowMap)) continue;
                    object value = record.Values[i];
                    if (value is DBNull) value = null;
                    if (col != null) value = col.GetValueWithFunctionAppliedAsObject(value, entity, record);
                    obj[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                }
                docs.Add(obj);
            }
            string doc = records.Count == 1 && endPoint.BatchSize <= 1 ? docs[0].ToString(Newtonsoft.Json.Formatting.None) : docs.ToString(Newtonsoft.Json.Formatting.None);
            if (endPoint.UseDocLevelHeaderFooter) doc = endPoint.DocumentHeader + doc + endPoint.DocumentFooter;
            return doc;
        }

        static string ColumnName(IColumnInfo col)
        {
            return col.GetExternalOrDefaultColumnName();
        }

        static INoSQLEntity ToEntity(Record record)
        {
            var entity = new GenericNoSqlEntity();
            for (int i = 0; i < record.Columns.Count; i++)
            {
                string name = ColumnName(record.Columns[i]);
                if (!entity.ContainsKey(name)) entity.AddProperty(name, record.Values[i], record.Columns[i].DataTypeBase);
            }
            return entity;
        }

        /// <summary>
        /// Calls the endpoint named by sql (a table, endpoint or METHOD url) and ignores the
        /// response.
        /// </summary>
        public void ExecuteNonQuery(string sql)
        {
            ApplyCmdParameters();
            var req = new ApiDataRequest { TableName = sql };
            IApiFilterInfo filterInfo;
            ExecuteEndPointWithConfig(GetMappedEndPointV3(pq, req, out filterInfo), GetParameters(req), req, null);
        }

        #endregion

        #region Connect, test, HTTP

        public object Connect()
        {
            ApplyCmdParameters();
            return pq;
        }

        /// <summary>
        /// Loads the configuration and, when the auth names a TestEndPoint, calls it with the
        /// auth's TestParameters (parsing the response when TestParser).
        /// </summary>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            ApplyCmdParameters();
            var auth = Auth;
            if (auth != null && !string.IsNullOrEmpty(auth.TestEndPoint))
            {
                var req = new ApiDataRequest
                {
                    TableName = auth.TestEndPoint,
                    Parameters = ApiParameter.ParseKeyValuePairs(auth.TestParameters, pq),
                    MaxRows = 1,
                    RawOutput = !auth.TestParser,
                    Logger = Logger
                };
                GetRowsNoSql(req).ToList();
            }
            return new TestConnectionResult(true);
        }

        public WebRequest CreateWebRequest(string url, HttpRequestInfo info)
        {
            return InnerConnection.CreateWebRequest(url, info);
        }

        public void BeforeResponse(WebRequest request)
        {
            InnerConnection.BeforeResponse(request);
        }

        public bool AfterResponse(WebResponse response)
        {
            return InnerConnection.AfterResponse(response);
        }

        public string ModifyRequestBody(string url, string postdata, HttpRequestInfo httpRequestInfo)
        {
            return InnerConnection.ModifyRequestBody(url, postdata, httpRequestInfo);
        }

        public bool DisableCustomUrl { get { return InnerConnection.DisableCustomUrl; } }

        public object Clone()
        {
            var clone = (RestConnection)MemberwiseClone();
            clone.FuncConnStringToProps = clone.LoadFromConnectionStringToProperties;
            clone.FuncPropsToConnString = clone.CreateConnectionStringFromProperties;
            clone._inner = null;
            clone.pq = null;
            clone.qo = null;
            return clone;
        }

        #endregion
    }
}
