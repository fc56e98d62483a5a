using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.OAuth;

namespace TelriTor.Crm
{
    /// <summary>
    /// What the CRM connections share: the service address and sign-in settings, the OAuth
    /// connection that holds their token, their connection-string pairs, and the helpers for
    /// parallel saves and data tables.
    /// </summary>
    public abstract class CrmConnectionBase : HttpConnectionBase
    {
        public const string PROP_SERVICE_URL = "ServiceUrl";
        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";
        public const string PROP_TIMEOUT = "Timeout";
        public const string PROP_CLIENT_ID = "ClientId";
        public const string PROP_CLIENT_SECRET = "ClientSecret";
        public const string PROP_TOKEN_URL = "TokenUrl";

        /// <summary>
        /// The default text of the object (table) pickers.
        /// </summary>
        public const string STR_EntityName = "<Select Entity>";

        /// <summary>
        /// Holds the OAuth token once signed in with OAuth; null otherwise.
        /// </summary>
        protected OAuthConnection _oAuthConnection;

        protected CrmConnectionBase(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps)
            : base(funcPropsToToConnString, funcConnStringToProps)
        {
            Timeout = 120;
        }

        public string ServiceUrl { get; set; }
        public string Url { get { return ServiceUrl; } set { ServiceUrl = value; } }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
        public bool UseIntegratedAuth { get; set; }

        /// <summary>
        /// Request timeout in seconds.
        /// </summary>
        public int Timeout { get; set; }
        public int TimeoutInMiliseconds { get { return Timeout * 1000; } }

        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TokenUrl { get; set; }
        public string AuthUrl { get; set; }
        public string RedirectUrl { get; set; }
        public string Scopes { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public bool EnablePkceCodeVerifier { get; set; }

        protected void LogDebug(string message)
        {
            if (Logger != null && Logger.LogLevel == LogDetailLevel.Verbose)
                Logger.FireInfo(message);
        }

        protected override string CreateConnectionStringFromProperties(bool hidesensetive, string str)
        {
            str = base.CreateConnectionStringFromProperties(hidesensetive, str);
            str = AddHttpConnStrInfo(hidesensetive, str);

            AddPair(ref str, PROP_SERVICE_URL, ServiceUrl);
            AddPair(ref str, PROP_USERNAME, UserName);
            AddPair(ref str, PROP_TIMEOUT, Timeout);
            AddPair(ref str, PROP_CLIENT_ID, ClientId);
            AddPair(ref str, PROP_TOKEN_URL, TokenUrl);
            if (!hidesensetive)
            {
                AddPair(ref str, PROP_PASSWORD, Password);
                AddPair(ref str, PROP_CLIENT_SECRET, ClientSecret);
            }
            return str;
        }

        /// <summary>
        /// Reads back what CreateConnectionStringFromProperties writes.
        /// </summary>
        protected void LoadConnectionStringFromProperties(string connStr, Dictionary<string, string> lookup)
        {
            LoadPropertiesFromConnectionString(connStr, lookup);
            LoadHttpConnInfo(connStr, lookup);

            ServiceUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_SERVICE_URL, ServiceUrl), "");
            UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_USERNAME, UserName), "");
            Password = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PASSWORD, Password), "");
            Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_TIMEOUT, Timeout), Timeout);
            ClientId = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_CLIENT_ID, ClientId), "");
            ClientSecret = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_CLIENT_SECRET, ClientSecret), "");
            TokenUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_TOKEN_URL, TokenUrl), "");
        }

        /// <summary>
        /// Signs in with the client id and secret (client-credentials grant). With isScope the
        /// first value is the scope asked for, and the token comes from TokenUrl, else from the
        /// sign-in authority; otherwise the first value is the token URL itself.
        /// </summary>
        protected void CreateOAuthInstanceWithTokenForClientCreds(string scopeOrTokenUrl, string authority, bool isScope)
        {
            OAuthConnection oauth = NewOAuthConnection(OAuthGrantType.ClientCredentials);
            if (isScope)
            {
                oauth.Scope = scopeOrTokenUrl;
                oauth.TokenUrl = !string.IsNullOrEmpty(TokenUrl) ? TokenUrl : authority.TrimEnd('/') + "/oauth2/v2.0/token";
            }
            else
            {
                oauth.TokenUrl = scopeOrTokenUrl;
                oauth.Scope = Scopes;
            }
            ConnectOAuth(oauth);
        }

        /// <summary>
        /// Signs in with the refresh token kept in the connection (authorization-code grant).
        /// </summary>
        protected void CreateOAuthInstanceWithTokenForRefreshToken(string authUrl, string tokenUrl)
        {
            OAuthConnection oauth = NewOAuthConnection(OAuthGrantType.AuthorizationCode);
            oauth.AuthUrl = authUrl;
            oauth.TokenUrl = tokenUrl;
            oauth.ReturnUrl = RedirectUrl;
            oauth.Scope = Scopes;
            oauth.EnableCodeVerifier = EnablePkceCodeVerifier;
            oauth.RefreshToken = RefreshToken;
            oauth.AccessToken = AccessToken;
            ConnectOAuth(oauth);
        }

        private OAuthConnection NewOAuthConnection(OAuthGrantType grantType)
        {
            OAuthConnection oauth = new OAuthConnection();
            oauth.ServiceProvider = OAuthServiceProvider.Custom;
            oauth.OAuthVersion = OAuthVersion.OAuth2;
            oauth.GrantType = grantType;
            oauth.UseCustomApp = true;
            oauth.ClientId = ClientId;
            oauth.ClientSecret = ClientSecret;
            oauth.Proxy = Proxy;
            oauth.RetryInfo = RetryInfo;
            return oauth;
        }

        private void ConnectOAuth(OAuthConnection oauth)
        {
            oauth.Connect();
            if (string.IsNullOrEmpty(oauth.GetCurrentToken()))
                throw new Exception("OAuth sign-in failed: no access token was returned by " + oauth.TokenUrl);
            _oAuthConnection = oauth;
        }

        /// <summary>
        /// Saves the request's records in batches of BatchSize on up to MaxParallelThreads
        /// threads. Results keep the order of the records.
        /// </summary>
        protected IEnumerable<CrmSaveResult> SaveRecordsMultiThreaded(CrmDataRequest request, Func<CrmDataRequest, List<Record>, IEnumerable<CrmSaveResult>> saveBatch)
        {
            List<Record> records = request.Records;
            int batchSize = request.BatchSize > 0 ? request.BatchSize : 200;
            List<List<Record>> batches = new List<List<Record>>();
            for (int i = 0; i < records.Count; i += batchSize)
                batches.Add(records.GetRange(i, Math.Min(batchSize, records.Count - i)));

            List<CrmSaveResult>[] results = new List<CrmSaveResult>[batches.Count];
            Parallel.For(0, batches.Count, new ParallelOptions() { MaxDegreeOfParallelism = request.MaxParallelThreads },
                i => { results[i] = saveBatch(request, batches[i]).ToList(); });

            return results.SelectMany(r => r).ToList();
        }

        /// <summary>
        /// Reads the request's rows into a table. With metadataFirst the columns come from the
        /// connection's metadata; otherwise from the given columns, the request's, or the rows.
        /// </summary>
        protected DataTable GetDataTable(CrmDataRequest request, ICrmConnection connection, bool metadataFirst, List<IColumnInfo> columns = null, IEnumerable<CrmDataRow> rows = null)
        {
            if (metadataFirst || (columns == null && request.Columns == null))
                columns = connection.GetCrmMetaData(request);
            else if (columns == null)
                columns = request.Columns;

            DataTable table = DataHelper.CreateDataTableFromColumnInfoList(columns);
            foreach (CrmDataRow row in rows ?? connection.GetCrmRows(request))
            {
                DataRow dr = table.NewRow();
                foreach (DataColumn col in table.Columns)
                {
                    object val = row.ContainsKey(col.ColumnName) ? row[col.ColumnName] : null;
                    dr[col] = val ?? DBNull.Value;
                }
                table.Rows.Add(dr);
            }
            return table;
        }

        public virtual List<TreeNodeInfo> GetFunctionTree()
        {
            return new List<TreeNodeInfo>();
        }
    }
}
