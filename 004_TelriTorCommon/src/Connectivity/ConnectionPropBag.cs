/*
 * Holds the shared settings of a connection manager and converts them to and from a
 * semicolon-separated key=value connection string. The constructor takes two delegates.
 * ConnectionString and ConnectionStringFull are read through the props-to-string delegate, and a
 * value assigned to ConnectionString goes to the string-to-props delegate. The protected Load and
 * Add helpers each cover one optional feature: retain connection, client certificate, proxy or
 * meta URL. Each runs only when the runtime type implements the matching interface, and loading
 * and writing use the same key names. A connection string file named in the text can add pairs,
 * and SaveRecordsWithPartition splits a record stream into batches for a save callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TelriTor.Common.Data;
using TelriTor.Common.Web;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Common.Connectivity
{
    public class ConnectionPropBag : ISupportConnectionString, ISupportConnectionStringFile
    {
        /// <summary>
        /// Key names used inside connection strings; the constants ending in _DESC hold the
        /// matching help text.
        /// </summary>
        public const string PROP_CONNECTIONSTRING_FILE = "ConnectionStringFile";
        public const string PROP_RETAIN_SAME_CONNECTION = "RetainSameConnection";
        public const string CONNSTR_TIMEOUT = "Timeout";
        public const string PROP_TIMEOUT_DESC = "Connection Timeout in Milliseconds.";

        public const string CONNSTR_MAXRETRYONERROR = "MaxRetryOnError";
        public const string CONNSTR_RETRYINTERVAL = "RetryInterval";
        public const string CONNSTR_MAXPARALLELTHREADS = "MaxParallelThreads";
        public const string CONNSTR_PROGRESSUPDATEINTERVAL = "ProgressUpdateInterval";
        public const string CONNSTR_BUFFERSIZE = "BufferSize";
        protected static int ConnectionCount = 0;
        /// <summary>
        /// Both delegates are set once by the constructor and must be non-null before
        /// ConnectionString or ConnectionStringFull is used.
        /// </summary>
        protected Action<string> FuncConnStringToProps;
        protected Func<bool, string> FuncPropsToConnString;

        public const string PROP_CONNECTIONSTRING_DESC = "ConnectionString for this connection manager. If you don't want to set each property separately then just adjust full connectionstring (e.g. prop1Name=val;prop2Name=val) to configure entire connection manager";

        #region CertificateInfo

        public const string PROP_USE_CLIENT_CERT = "UseClientCertificate";
        public const string PROP_CERT_STORAGE_TYPE = "CertificateStorageType";
        public const string PROP_CERT_STORE_NAME = "CertificateStoreName";
        public const string PROP_CERT_PATH = "CertificatePath";
        public const string PROP_CERT_THUMBPRINT = "CertificateThumbprint";
        public const string PROP_CERT_PASSWORD = "CertificatePassword";
        public const string PROP_CERT_PASSWORD_DESC = "Password for X509 Client certificate";
        public const string PROP_CERT_CHECK_REVOCATION = "CheckCertificateRevocation";
        public const string PROP_CERT_ALLOW_INVALID = "AllowInvalidCertificate";

        /// <summary>
        /// Stays null until LoadPropertiesFromConnectionString creates it for
        /// IClientCertificateSupport types or a caller assigns one.
        /// </summary>
        private ClientCertificateInfo _clientCertificateInfo;
        public ClientCertificateInfo ClientCertificateInfo
        {
            get { return _clientCertificateInfo; }
            set { _clientCertificateInfo = value; }
        }

        /// <summary>
        /// Set by Dispose and turned into an exception by ThrowIfDisposed; nothing sets it back to
        /// false.
        /// </summary>
        private bool _isDisposed = false;

        private bool _retainSameConnection;
        private string _connectionStringFile = null;
        private object _innerObj = null;
        private bool _disableTest;
        /// <summary>
        /// Last value assigned to ConnectionString, with null stored as an empty string.
        /// </summary>
        private string connStrLast = "";

        /// <summary>
        /// Appends certificate pairs to str and returns the longer string. Store type, store name
        /// and thumbprint are written only when supportAdvancedOpt is true, and the password only
        /// when hidesensetive is false. cert is read without a null check, so it must be set.
        /// </summary>
        protected string AddClientCertInfo(ClientCertificateInfo cert, bool hidesensetive, string str, bool supportAdvancedOpt = true)
        {
            AddPair(ref str, "UseClientCertificate", (object)cert.EnableCertificate);
            AddPair(ref str, "CertificatePath", cert.CertificatePath);
            if (supportAdvancedOpt)
            {
                AddPair(ref str, "CertificateStorageType", (object)cert.StorageType);
                AddPair(ref str, "CertificateStoreName", (object)cert.StoreName);
                AddPair(ref str, "CertificateThumbprint", cert.Thumbprint);
            }
            if (!hidesensetive)
                AddPair(ref str, "CertificatePassword", cert.CertificatePassword);
            return str;
        }

        protected void LoadClientCertInfo(
          ClientCertificateInfo certInfo,
          string connStr,
          Dictionary<string, string> lookup = null)
        {
            // A caller that has already parsed the text can pass the lookup; connStr is parsed
            // only when lookup is null.
            if (lookup == null)
                lookup = CommonUtil.GetConnectionStringLookup(connStr);
            // Each key is looked up with the property's current value as the default, so a string
            // that leaves out a key keeps that setting as it was.
            certInfo.EnableCertificate = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "UseClientCertificate", certInfo.EnableCertificate), false);
            certInfo.StorageType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "CertificateStorageType", certInfo.StorageType), certInfo.StorageType);
            certInfo.StoreName = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "CertificateStoreName", certInfo.StoreName), certInfo.StoreName);
            certInfo.CertificatePath = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "CertificatePath", certInfo.CertificatePath), "");
            certInfo.Thumbprint = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "CertificateThumbprint", certInfo.Thumbprint), "");
            certInfo.CertificatePassword = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "CertificatePassword", certInfo.CertificatePassword), "");
        }
        #endregion
        /// <summary>
        /// Starts as a ConsoleLogger, so Logger is non-null unless a caller assigns null.
        /// </summary>
        protected ILogger _logger = new ConsoleLogger();
        public virtual ILogger Logger
        {
            get => _logger;
            set => _logger = value;
        }
        public virtual void SetLogger(ILogger logger)
        {
            Logger = logger;
        }
        /// <summary>
        /// Only marks the bag as disposed and releases nothing; after this, ThrowIfDisposed throws.
        /// </summary>
        public virtual void Dispose()
        {
            _isDisposed = true;
        }

        protected void ThrowIfDisposed()
        {
            if (_isDisposed) throw new Exception("Connection is disposed");
        }

        /// <summary>
        /// ConnectionString calls funcPropsToToConnString with true and ConnectionStringFull calls
        /// it with false; funcConnStringToProps receives each value assigned to ConnectionString.
        /// </summary>
        public ConnectionPropBag(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps)
        {
            FuncConnStringToProps = funcConnStringToProps;
            FuncPropsToConnString = funcPropsToToConnString;
        }

        //to write to target buffers in batches
        public IEnumerable<ISaveResult> SaveRecordsWithPartition(RecordsDataRequest request, Func<RecordsDataRequest, IEnumerable<ISaveResult>> funSave, int batchSize)
        {
            // Passes 0 as the size limit, which the overload below replaces with int.MaxValue.
            return SaveRecordsWithPartition(request, funSave, batchSize, 0);
        }
        //to write to target buffers in batches  limit string length - maxRequestSizeBytes is limited to int.MaxValue if connstr not set
        public IEnumerable<ISaveResult> SaveRecordsWithPartition(RecordsDataRequest request, Func<RecordsDataRequest, IEnumerable<ISaveResult>> funSave, int batchSize, long maxRequestSizeBytes)
        {
            // This method uses yield return, so this check and the single call to
            // RecordsStreamFunc run only when the caller starts enumerating, not when the method
            // is called.
            if (request.RecordsStreamFunc == null) throw new Exception("RecordsStreamFunc is not provided wih input data");
            IEnumerable<Record> dataStream = request.RecordsStreamFunc();

            int baseLength = 1024 * 1024; //1MB Base Size

            // A limit of zero or less means the caller set none, so int.MaxValue is used instead.
            if (maxRequestSizeBytes <= 0) //if not set then use max string value
                maxRequestSizeBytes = int.MaxValue; //Max of String length is 2GB

            if (request != null && request.Columns != null)
            {
                baseLength += request.Columns.Count * 6 + request.Columns.Sum(a => a.Name.Length);
            }

            // PartitionWithReturn receives the stream, the batch size, a callback for each batch,
            // a size estimate for each record and the byte limit; its results are yielded on in
            // the order it returns them.
            IEnumerable<ISaveResult> result = DataHelper.PartitionWithReturn(dataStream, batchSize, (recs) =>
            {
                // req is the same object as request, not a copy, so each batch replaces
                // RecordsStreamFunc on the caller's request before funSave reads it.
                RecordsDataRequest req = request;
                req.RecordsStreamFunc = () => recs; //Set new data to be written
                return funSave(req);
            }, (rec) =>
            {
                // Estimates a record's size from its CSV text plus 3 characters per field; for
                // example, a record of 4 fields whose CSV text is 40 characters counts as 40 + 4 *
                // 3 = 52.
                string str = CommonUtil.RecordToCsv(rec);
                int reclength = str.Length + rec.Count * 3; // Rough length estimate 3 bytes is for comma,Double quotes
                return reclength;
            }, maxRequestSizeBytes);
            foreach (var a in result)
            {
                yield return a;
            }
        }

        public bool RetainSameConnection
        {
            get { return _retainSameConnection; }
            set { _retainSameConnection = value; }
        }

        public string ConnectionStringFile
        {
            get { return _connectionStringFile; }
            set { _connectionStringFile = value; }
        }

        /// <summary>
        /// Built fresh on every read by calling the props-to-string delegate with false.
        /// </summary>
        public string ConnectionStringFull => FuncPropsToConnString.Invoke(false);

        public string ConnectionStringNonDefaultsOnlyFull => GetConnectionStringNonDefaultsOnly(true);

        public string ConnectionStringNonDefaultsOnly => GetConnectionStringNonDefaultsOnly(false);

        /// <summary>
        /// Creates a new object of the runtime type through reflection, so its properties hold
        /// their initial values; GetConnectionStringNonDefaultsOnly compares against it.
        /// </summary>
        public ISupportConnectionString GetNewInstance()
        {
            return ReflectionHelper.CreateInstance(GetType()) as ISupportConnectionString;
        }

        /// <summary>
        /// Drops every key=value pair whose text appears unchanged in a default instance's string.
        /// Example: a default of A=1;B=2; and a current value of A=1;B=3 give ;A=1;B=3; after
        /// padding. ;A=1; is found and replaced by ;, which leaves ;B=3;, returned as B=3;.
        /// Matching is exact, case-sensitive text, and if every pair matches the result is a lone
        /// ;.
        /// </summary>
        public string GetConnectionStringNonDefaultsOnly(bool full)
        {
            ISupportConnectionString instanceWithDefaultValues = ((ISupportConnectionString)this).GetNewInstance();

            string connStrDefault = "";
            string connStrCur = "";
            if (full)
            {
                connStrDefault = instanceWithDefaultValues.ConnectionStringFull;
                connStrCur = ConnectionStringFull;
            }
            else
            {
                connStrDefault = instanceWithDefaultValues.ConnectionString;
                connStrCur = ConnectionString;
            }

            // Padding both strings with semicolons lets each pair, including the first and last,
            // be searched as ;pair;, so A=1 cannot match inside AA=1 or A=10.
            string connStrDefaultPadded = ";" + connStrDefault.TrimEnd(';') + ";";

            string newConnStr = ";" + connStrCur + ";";

            // Splitting the padded default also yields empty pieces at both ends; they become ;;
            // and match nothing in a normal string.
            foreach (string pair in connStrDefaultPadded.Split(new[] { ';' }))
            {
                string pairPadded = ";" + pair + ";";
                if (newConnStr.Contains(pairPadded))
                {
                    newConnStr = newConnStr.Replace(pairPadded, ";");
                }
            }
            return newConnStr.Trim(';') + ";";
        }

        public string ConnectionString
        {
            // Calls the props-to-string delegate with true on every read; nothing is cached, so a
            // changed property shows up at once.
            get { return FuncPropsToConnString.Invoke(true); }
            set
            {
                // The setter passes the text to the string-to-props delegate, and null is turned
                // into an empty string first so the delegate never receives null.
                connStrLast = value;

                if (connStrLast == null)
                    connStrLast = "";

                FuncConnStringToProps.Invoke(connStrLast);
            }
        }

        public object GetInner()
        {
            return _innerObj;
        }
        /// <summary>
        /// Any caller can set the inner object, but only this class and subclasses read it through
        /// Inner; other code uses GetInner.
        /// </summary>
        public object Inner { protected get => _innerObj; set => _innerObj = value; }

        public bool DisableTest
        {
            get { return _disableTest; }
            set { _disableTest = value; }
        }

        public const string ESC_SEMI_COLON = @"\x003B";

        /// <summary>
        /// Every Add helper appends through here with ; between pairs; str is passed by reference
        /// and replaced by the extended string.
        /// </summary>
        protected void AddPair(ref string str, string prop, object valObj)
        {
            CommonUtil.AddPair(ref str, prop, valObj, ";");
        }

        /// <summary>
        /// Parses connStr into a dictionary, then lets a ConnectionStringFile key update the
        /// ConnectionStringFile property. If a file name is then set, the file's trimmed text is
        /// parsed the same way and each of its pairs goes through AddOrUpdateCI, after the pairs
        /// from connStr. optionsToSkipValueTrim is passed to both parses.
        /// </summary>
        protected Dictionary<string, string> GetConnectionStringLookup(string connStr, List<string> optionsToSkipValueTrim = null)
        {
            Dictionary<string, string> dictionary = CommonUtil.GetKeyValueLookup(connStr, ";", "=", true, false, false, null, true, false, false, false, false, optionsToSkipValueTrim);
            LoadConnectionFileInfo(dictionary);
            if (!string.IsNullOrEmpty(ConnectionStringFile))
            {
                foreach (var pair in CommonUtil.GetKeyValueLookup(FileHelper.ReadAllText(ConnectionStringFile, false).Trim(), ";", "=", true, false, false, null, true, false, false, false, false, optionsToSkipValueTrim))
                {
                    DataHelper.AddOrUpdateCI(dictionary, pair.Key, pair.Value);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Sets ConnectionStringFile from the lookup, with the current value as the default when
        /// the key is missing.
        /// </summary>
        protected void LoadConnectionFileInfo(Dictionary<string, string> lookup)
        {
            if (this != null)
                ConnectionStringFile = CommonUtil.GetConnParameter(lookup, "ConnectionStringFile", ConnectionStringFile);
        }

        /// <summary>
        /// Applies a parsed connection string to the feature sections in a fixed order: connection
        /// file, retain-connection flag, client certificate, proxy, then meta URL. Each section
        /// runs only when this object implements the matching interface. When lookup is null it is
        /// built with CommonUtil.GetConnectionStringLookup rather than this class's
        /// GetConnectionStringLookup, so in that case no pairs from a connection string file are
        /// merged.
        /// </summary>
        protected virtual void LoadPropertiesFromConnectionString(string connStr, Dictionary<string, string> lookup)
        {
            if (lookup == null)
                lookup = CommonUtil.GetConnectionStringLookup(connStr);
            LoadConnectionFileInfo(lookup);

            if (this is ISupportRetainConnection)
                RetainSameConnection = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "RetainSameConnection", RetainSameConnection), false);

            if (this is IClientCertificateSupport)
            {
                // Created on demand so that LoadClientCertInfo never gets a null target. Proxy is
                // created with the bag.
                if (ClientCertificateInfo == null)
                    ClientCertificateInfo = new ClientCertificateInfo();
                LoadClientCertInfo(ClientCertificateInfo, connStr, lookup);
            }

            // Proxy starts as a new ProxyInfo, so it has a target here unless a caller assigned
            // null.
            if (this is IProxySupport)
                LoadProxyInfo(Proxy, connStr, lookup);

            if (this is ISupportMetaUrl)
                LoadMetaUrlInfo(connStr, lookup);
        }

        #region MetaUrl
        public const string PROP_METAURL = "MetaUrl";
        public const string PROP_METAURL_DESC = "URL to get base URL or metadata for base URL";

        public const string PROP_METAMETHOD = "MetaMethod";
        public const string PROP_METAMETHOD_DESC = "HTTP Method for meta URL request";

        public const string PROP_METABODY = "MetaBody";
        public const string PROP_METABODY_DESC = "Body for Meta request";


        public const string PROP_METAHEADERS = "MetaHeaders";
        public const string PROP_METAHEADERS_DESC = "Headers for Meta request. You can use || to separate multiple headers. e.g. HDR1:AAA||HDR2:BBB";

        public const string PROP_METAFIELDS = "MetaFields";
        public const string PROP_METAFIELDS_DESC =
            "Fields / URL element name to return for Meta request. Use comma if you like to use MetaTemplate instead of just extracting URL from Meta response. " +
            "If MetaFilters is blank then filed name is treated as Filter expression. You do not have to prefix with $ (e.g. $.info.api_url or info.api_url both valid). " +
            "To refer extracted fields in MetaTemplate use {$your_field_name$} format. E.g. http://api.abc.com/{$accountid$}";

        public const string PROP_METAFILTERS = "MetaFilters";
        public const string PROP_METAFILTERS_DESC = "Filters for each Fields extracted from Meta response. Use comma if you like to use MetaTemplate instead of just extracting URL from Meta response.";



        public const string PROP_METATEMPLATE = "MetaTemplate";
        public const string PROP_METATEMPLATE_DESC = "Template for Base URL you like to build from Meta response. Some times Base API url is not returned from Meta Response but we can extract pieces and build URL based on Template. You can Field names like {$somename$} anywhere in the Template URL E.g. http://api.abc.com/{$accountid$}.";


        public const string PROP_METACONTENTTYPE = "MetaContentType";
        public const string PROP_METACONTENTTYPE_DESC = "Filter type for Meta response (Default = Json). Filter is treated either JSONPath, XMLPath or Regex based on this setting.";

        #endregion

        /// <summary>
        /// Returns str unchanged for types without ISupportMetaUrl; otherwise writes all eight meta
        /// settings, whatever hidesensetive is.
        /// </summary>
        protected string AddMetaUrlInfo(bool hidesensetive, string str)
        {
            ISupportMetaUrl metaUrl = this as ISupportMetaUrl;
            if (metaUrl == null) return str;
            AddPair(ref str, PROP_METAMETHOD, metaUrl.MetaMethod);
            AddPair(ref str, PROP_METAURL, metaUrl.MetaUrl);
            AddPair(ref str, PROP_METABODY, metaUrl.MetaBody);
            AddPair(ref str, PROP_METAHEADERS, metaUrl.MetaHeaders);
            AddPair(ref str, PROP_METATEMPLATE, metaUrl.MetaTemplate);
            AddPair(ref str, PROP_METAFIELDS, metaUrl.MetaFields);
            AddPair(ref str, PROP_METAFILTERS, metaUrl.MetaFilters);
            AddPair(ref str, PROP_METACONTENTTYPE, metaUrl.MetaContentType);

            return str;
        }

        /// <summary>
        /// Reads each meta setting with its current value as the lookup default; the GetSafe calls
        /// are given HttpResponseContentType.None for the content type and an empty string for the
        /// text settings.
        /// </summary>
        private void LoadMetaUrlInfo(string connStr
            , Dictionary<string, string> lookup)
        {
            ISupportMetaUrl metaUrl = this as ISupportMetaUrl;
            if (metaUrl == null) return;
            metaUrl.MetaMethod = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METAMETHOD, metaUrl.MetaMethod), "");
            metaUrl.MetaUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METAURL, metaUrl.MetaUrl), "");
            metaUrl.MetaBody = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METABODY, metaUrl.MetaBody), "");
            metaUrl.MetaHeaders = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METAHEADERS, metaUrl.MetaHeaders), "");
            metaUrl.MetaContentType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_METACONTENTTYPE, metaUrl.MetaContentType), HttpResponseContentType.None);
            metaUrl.MetaFields = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METAFIELDS, metaUrl.MetaFields), "");
            metaUrl.MetaFilters = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METAFILTERS, metaUrl.MetaFilters), "");
            metaUrl.MetaTemplate = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_METATEMPLATE, metaUrl.MetaTemplate), "");
        }

        /// <summary>
        /// Writes the sections in the same order that LoadPropertiesFromConnectionString reads
        /// them. The ConnectionStringFile pair is added for every type, and the other sections only
        /// for types that implement the matching interface. hidesensetive is passed to the
        /// certificate and proxy writers, which then leave out their passwords.
        /// </summary>
        protected virtual string CreateConnectionStringFromProperties(bool hidesensetive, string str)
        {
            if (this != null)
                AddPair(ref str, "ConnectionStringFile", ConnectionStringFile);

            if (this is ISupportRetainConnection)
                AddPair(ref str, "RetainSameConnection", (object)RetainSameConnection);

            if (this is IClientCertificateSupport)
                str = AddClientCertInfo(ClientCertificateInfo, hidesensetive, str);

            if (this is IProxySupport)
                str = AddProxyInfo(Proxy, hidesensetive, str);

            if (this is ISupportMetaUrl)
                str = AddMetaUrlInfo(hidesensetive, str);

            return str;
        }



        #region Proxy

        /// <summary>
        /// Created with the bag, so LoadProxyInfo and AddProxyInfo get a target without a null
        /// check.
        /// </summary>
        private ProxyInfo _proxyInfo = new ProxyInfo();
        public ProxyInfo Proxy
        {
            get { return _proxyInfo; }
            set { _proxyInfo = value; }
        }

        public const string PROP_USE_PROXY_CREDS = "UseProxyCreds";
        public const string PROP_USE_PROXY = "UseProxy";
        public const string PROP_DONOT_USE_SYS_DEFAULT_PROXY = "DoNotUseDefaultProxy";
        public const string PROP_PROXY_URL = "ProxyUrl";
        public const string PROP_PROXY_URL_DESC = "Proxy Server Url (e.g. http://myproxyserver:8080)";
        public const string PROP_PROXY_SERVER = "ProxyServer";
        public const string PROP_PROXY_SERVER_DESC = "Proxy Server or IP (e.g. MyProxy01 --or-- 192.168.0.1 --or-- proxy1.mydomain.com)";

        public const string PROP_PROXY_PORT = "ProxyPort";
        public const string PROP_PROXY_PORT_DESC = "Proxy server port number";

        public const string PROP_PROXY_DOMAIN = "ProxyDomain";
        public const string PROP_PROXY_DOMAIN_DESC = "Domain to submit to the proxy server for authentication.";

        public const string PROP_PROXY_USERNAME = "ProxyUserName";
        public const string PROP_PROXY_USERNAME_DESC = "UserName for proxy authentication";

        public const string PROP_PROXY_PASSWORD = "ProxyPassword";
        public const string PROP_PROXY_PASSWORD_DESC = "Password for proxy authentication";

        public const string PROP_PROXY_TYPE = "ProxyType";
        public const string PROP_PROXY_TYPE_DESC = "Proxy server type";

        public const string PROP_PROXY_AUTH_MODE = "ProxyAuthMode";
        public const string PROP_PROXY_AUTH_MODE_DESC = "Proxy authentication mode";

        /// <summary>
        /// Writes the enable flag, URL, use-credentials flag, user name and do-not-use-default
        /// flag, and adds the password only when hidesensetive is false.
        /// </summary>
        protected string AddProxyInfo(ProxyInfo proxy, bool hidesensetive, string str)
        {
            AddPair(ref str, ProxyInfo.PROP_USE_PROXY, (object)proxy.EnableProxy);
            AddPair(ref str, PROP_PROXY_URL, proxy.ProxyUrl);
            AddPair(ref str, PROP_USE_PROXY_CREDS, (object)proxy.ProxyUseCreds);
            AddPair(ref str, ProxyInfo.PROP_PROXY_USERNAME, proxy.ProxyUser);
            AddPair(ref str, PROP_DONOT_USE_SYS_DEFAULT_PROXY, (object)proxy.DoNotUseDefaultProxy);

            if (!hidesensetive)
                AddPair(ref str, ProxyInfo.PROP_PROXY_PASSWORD, proxy.ProxyPassword);
            return str;
        }

        /// <summary>
        /// Works like LoadClientCertInfo: connStr is parsed only when no lookup is given, and each
        /// key keeps the proxy's current value when it is missing.
        /// </summary>
        protected void LoadProxyInfo(ProxyInfo proxy, string connStr, Dictionary<string, string> lookup = null)
        {
            if (lookup == null) lookup = CommonUtil.GetConnectionStringLookup(connStr);
            proxy.EnableProxy = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, ProxyInfo.PROP_USE_PROXY, proxy.EnableProxy));
            proxy.ProxyUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXY_URL, proxy.ProxyUrl));
            proxy.ProxyUseCreds = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_USE_PROXY_CREDS, proxy.ProxyUseCreds));
            proxy.ProxyUser = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, ProxyInfo.PROP_PROXY_USERNAME, proxy.ProxyUser));
            proxy.ProxyPassword = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, ProxyInfo.PROP_PROXY_PASSWORD, proxy.ProxyPassword));
            proxy.DoNotUseDefaultProxy = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_DONOT_USE_SYS_DEFAULT_PROXY, proxy.DoNotUseDefaultProxy));
        }

        #endregion
    }

    /// <summary>
    /// Input to a connection test; AllowCancel is its only setting.
    /// </summary>
    public class TestConnectionArgs
    {
        public bool AllowCancel;
    }

    /// <summary>
    /// Outcome of a connection test; neither constructor sets InnerClone.
    /// </summary>
    public class TestConnectionResult
    {
        public bool IsSuccessful;
        public object Result;
        public ConnectionPropBag InnerClone;

        public TestConnectionResult(bool isSuccess, object result)
        {
            Result = result;
            IsSuccessful = isSuccess;
        }

        public TestConnectionResult(bool isSuccess) : this(isSuccess, null)
        {
            IsSuccessful = isSuccess;
        }

        /// <summary>
        /// Shows Result's text when a result is set; otherwise it falls back to object.ToString,
        /// which gives the type name.
        /// </summary>
        public override string ToString()
        {
            if (Result != null)
                return Result.ToString();
            return base.ToString();
        }
    }
}
