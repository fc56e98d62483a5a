/*
 * Holds the HTTP settings shared by connection types built on ConnectionPropBag: an API endpoint
 * found through an optional "meta" request, extra headers, retry and socket proxy options, SSL
 * selection and client certificates. A relative URL goes through AddEndpointIfNeeded, which asks
 * GetEndpoint for a cached base address. On first use GetEndpoint runs QueryServiceEndpoint, which
 * sends the meta request, pulls field values from the response, and either fills MetaTemplate with
 * them or returns the first value. ApiEndpoint is the shared cache, and Disconnect clears it.
 * AddHttpConnStrInfo and LoadHttpConnInfo write and read the retry, proxy and timeout pairs under
 * the same interface checks, so a saved connection string loads back into the same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TelriTor.Common.IO;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Base class for all Http connections (example ApiConnection, WebConnection etc)
    /// </summary>
    public class HttpConnectionBase : ConnectionPropBag
    {
        /// <summary>
        /// Single-bar and double-bar separators for token and header lists. The double form is what
        /// SetRequestHeadersRaw looks for before it falls back to the single bar.
        /// </summary>
        public const string TOKEN_HDR_SEP = "|";
        public const string TOKEN_HDR_SEP_ALT = "||"; //TO compatible with marketo variable where burried column name as access.user|doitself

        /// <summary>
        /// Cached base URL for relative requests. GetEndpoint fills it from the meta request only
        /// while it is null or empty, and Disconnect resets it to null so the next call queries
        /// again.
        /// </summary>
        public string ApiEndpoint; // Used internally to cache API Endpoint // Extracted once overall connection https://azureresturi.com/api/v10.

        /// <summary>
        /// Raw header list in "name:value" pairs separated by bars; read and written only through
        /// ExtraHeaders.
        /// </summary>
        private string _extraHeaders; //Header1:MyVal1|Header2=MyVal2

        /// <summary>
        /// Extra Headers to add
        /// </summary>
        public string ExtraHeaders { get { return _extraHeaders; } set { _extraHeaders = value; } }

        /// <summary>
        /// Shape of a callback that builds a WebRequest for a URL. The flags say whether to add
        /// authentication and whether the request is the meta (endpoint lookup) call.
        /// </summary>
        public delegate System.Net.WebRequest MetaRequestDelegate(string url, bool addAuth, HttpRequestInfo info, bool forMetaUrl = false);

        /// <summary>
        /// Set by AddEndpointIfNeeded before GetEndpoint runs, so code that reads this field during
        /// the endpoint lookup sees the delegate from the current call.
        /// </summary>
        protected MetaRequestDelegate MetaRequestFunc;

        /// <summary>
        /// Clears only the cached endpoint, which forces the next GetEndpoint call to run the meta
        /// request again.
        /// </summary>
        public virtual void Disconnect()
        {
            ApiEndpoint = null;
        }

        /// <summary>
        /// Lazily resolves the base URL. If nothing is cached and MetaUrl is set, it runs
        /// QueryServiceEndpoint once and caches the result. With no MetaUrl it returns whatever
        /// ApiEndpoint already holds, which may be null or empty.
        /// </summary>
        public virtual string GetEndpoint()
        {
            // A null or empty result from QueryServiceEndpoint is stored as is, so a failed lookup
            // is retried on the next call rather than cached.
            if (string.IsNullOrEmpty(ApiEndpoint))
            {
                if (!string.IsNullOrEmpty(MetaUrl))
                {
                    ApiEndpoint = QueryServiceEndpoint();
                }
            }

            return ApiEndpoint;
        }

        /// <summary>
        /// Turns a relative URL into an absolute one using the meta endpoint. For example, with a
        /// cached endpoint and url "customers", the result is WebUtil.Combine(endpoint,
        /// "customers"). A url that already starts with a scheme or with a query or fragment
        /// character is returned unchanged.
        /// </summary>
        protected string AddEndpointIfNeeded(string url, MetaRequestDelegate metaRequestFunction)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // The scheme test is case-insensitive. IndexOfAny(...) == 0 matches only when '?',
                // '&' or '#' is the first character, so a url such as "?id=5" is left for the
                // caller to append to something else.
                if (url.IndexOf("http://", StringComparison.OrdinalIgnoreCase) == 0 || 
                    url.IndexOf("https://", StringComparison.OrdinalIgnoreCase) == 0 || 
                    url.IndexOfAny("?&#".ToCharArray()) == 0 )
                {
                    return url;
                }
            }
            // Stored before GetEndpoint so the endpoint lookup can reach the caller's request
            // builder. A null or empty url also reaches this point and is combined with the
            // endpoint.
            MetaRequestFunc = metaRequestFunction;

            // May trigger the meta HTTP request on the first relative URL; after that the cached
            // value is used.
            string endpoint = GetEndpoint();
            if (string.IsNullOrEmpty(endpoint))
            {
                // With no endpoint available, the relative url is returned unchanged (null stays
                // null).
                return url;
            }
            // WebUtil.Combine joins the base and the relative part.
            return WebUtil.Combine(endpoint, url);
        }

        /// <summary>
        /// Extracts preconfigured API Endpoint
        /// </summary>
        /// <returns>API Base URL</returns>
        internal virtual string QueryServiceEndpoint()
        {
            // Builds the meta request from the Meta* properties. ForMetaUrl and
            // OverrideConnectionUrl mark it as the endpoint lookup call, and HttpConnection casts
            // this to IHttpConnection, so the cast fails on a derived type that does not implement
            // it.
            HttpRequestInfo reqInfo = new HttpRequestInfo
            {
                RequestUrl = MetaUrl,
                RequestMethod = MetaMethod,
                RequestData = MetaBody,
                HttpConnection = (IHttpConnection)this,
                ForMetaUrl = true,
                OverrideConnectionUrl = true
            };
            // MetaHeaders goes through the instance method of HttpRequestInfo with its default
            // separator handling, not through the static SetRequestHeadersRaw below.
            reqInfo.SetRequestHeadersRaw(MetaHeaders);

            // The whole response body is read as text once; every field below is extracted from
            // this same string.
            string responseTxt = WebUtil.GetResponseText(FileValueAccessMode.DirectPath, reqInfo.RequestUrl, "", "", null, null, reqInfo);

            string metaVal = null;
            // MetaFields and MetaFilters are comma-separated and matched by position. For example,
            // fields "token,url" with filters "$.a" use "$.a" for token and the default filter for
            // url.
            string[] fieldNames = MetaFields?.Split(',');
            string[] filters = MetaFilters?.Split(',');
            string metaTemplate = MetaTemplate;

            // Replaced on every call, so GetMetaValues reflects only the latest lookup.
            MetaValues = new List<string>();

            // With MetaFields null the loop does not run, leaving MetaValues empty.
            for (int i = 0; fieldNames != null && i < fieldNames.Length; i++)
            {
                string cName = fieldNames[i];
                string filter = "";
                // For JSON or Auto content a plain field name becomes a path filter. For example,
                // field "access_token" gets the filter "//access_token".
                if (MetaContentType == HttpResponseContentType.Json || MetaContentType == HttpResponseContentType.Auto)
                {
                    if (!cName.StartsWith("//"))
                    {
                        filter = "//" + cName;
                    }
                }

                // An explicit filter at the same position replaces the default built above.
                if (filters != null && filters.Length > i)
                {
                    filter = filters[i];
                }

                // The filter function is chosen by content type. When there is none, the whole
                // response text becomes the value of every field.
                Func<string, string, string> filterFunc = HttpRequestInfo.GetFilterFunction(MetaContentType);
                string val = filterFunc == null ? responseTxt : filterFunc(responseTxt, filter);

                MetaValues.Add(val);
                // Each field fills its placeholder in the template, built from HTTP_META_URL_PFX +
                // field name + HTTP_META_URL_SFX. Placeholders with no matching field stay in the
                // text.
                if (!string.IsNullOrEmpty(metaTemplate))
                {
                    metaTemplate = metaTemplate.Replace(HttpRequestInfo.HTTP_META_URL_PFX + cName + HttpRequestInfo.HTTP_META_URL_SFX, val);
                }
            }

            // A non-empty template takes priority: the filled template is the endpoint and the
            // individual values are only kept in MetaValues.
            if (!string.IsNullOrEmpty(metaTemplate))
            {
                return metaTemplate;
            }

            
            // Without a template, the endpoint is the first extracted value. It is null when
            // MetaFields was empty or null.
            if (MetaValues != null)
            {
                if (MetaValues.Count > 0)
                {
                    metaVal = MetaValues[0];
                }
            }

            return metaVal;
        }

        /// <summary>
        /// When URL is built for meta request... we may neeed to keep token "" and replace on a following request where tokens are extracted
        /// for example DynamicToken method first makes login call..then extracts token  then calls another rquest with token
        /// </summary>
        public string MetaUrl { get; set; }
        /// <summary>
        /// Template text that may contain meta field placeholders; when set, the filled template is
        /// returned as the endpoint.
        /// </summary>
        public string MetaTemplate { get; set; }
        /// <summary>
        /// Body sent with the meta request.
        /// </summary>
        public string MetaBody { get; set; }
        /// <summary>
        /// Raw headers for the meta request, passed to HttpRequestInfo.SetRequestHeadersRaw.
        /// </summary>
        public string MetaHeaders { get; set; }
        /// <summary>
        /// HTTP method for the meta request.
        /// </summary>
        public string MetaMethod { get; set; }
        /// <summary>
        /// Comma-separated names of the values to extract from the meta response; their order sets
        /// the order of MetaValues.
        /// </summary>
        public string MetaFields { get; set; }
        /// <summary>
        /// Comma-separated filters matched by position to MetaFields; a missing entry falls back to
        /// the default filter.
        /// </summary>
        public string MetaFilters { get; set; }

        /// <summary>
        /// Selects the filter function and, for Json or Auto, turns bare field names into "//name"
        /// paths.
        /// </summary>
        public HttpResponseContentType MetaContentType { get; set; }

        protected List<string> MetaValues; //Value extracted from meta response
        /// <summary>
        /// Returns the list itself, not a copy, so the caller sees later changes. It is null until
        /// QueryServiceEndpoint has run.
        /// </summary>
        public List<string> GetMetaValues()
        {
            return MetaValues;
        }

        /// <summary>
        /// Proxy selection flags held for connection code; none of them is read in this class.
        /// </summary>
        public bool SupportDualProxyMode { get; set; }
        public bool UseWebProxy { get; set; }
        public bool PreferProxyUrl { get; set; }
        private bool _disableThirdPartWebRequest;

        /// <summary>
        /// Inverted by UseThirdPartyWebRequest, which SetSslVersion copies onto requests that keep
        /// the default SSL version.
        /// </summary>
        public bool DisableThirdPartWebRequest
        {
            get { return _disableThirdPartWebRequest; }
            set { _disableThirdPartWebRequest = value; }
        }

        public bool UseThirdPartyWebRequest => !DisableThirdPartWebRequest;

        //To set WebRequest object in ApiConnection classes
        public System.Action SecurityProtocolSetter;
        /// <summary>
        /// Defaults to SSISHelper.DEFAULT_AUTH_SCHEME until set.
        /// </summary>
        private string _authScheme = SSISHelper.DEFAULT_AUTH_SCHEME;

        #region HTTP_GLOBAL_PROPS

        public string AuthScheme
        {
            get { return _authScheme; }
            set { _authScheme = value; }
        }

        /// <summary>
        /// Created in the constructor. The Retry* wrapper properties below read through it and
        /// throw a NullReferenceException if it is later set to null.
        /// </summary>
        public RetryInfo RetryInfo { get; set; }

        //if HTTP Chunked transfer is ON you can set specific timeout to read specific block
        public int StreamReadWriteTimeoutMs { get; set; }

        /// <summary>
        /// Flat wrappers so the retry settings can be edited as plain connection properties while
        /// RetryInfo holds the values.
        /// </summary>
        public RetryMode RetryMode
        {
            get { return RetryInfo.RetryMode; }
            set { RetryInfo.RetryMode = value; }
        }

        public int RetryCountMax
        {
            get { return RetryInfo.MaxRetryCount; }
            set { RetryInfo.MaxRetryCount = value; }
        }

        public int RetryWaitTimeMs
        {
            get { return RetryInfo.WaitTimeMs; }
            set { RetryInfo.WaitTimeMs = value; }
        }

        public bool RetryMultiplyWaitTime {
            get { return RetryInfo.MultiplyWaitTimeForEachAttempt; }
            set { RetryInfo.MultiplyWaitTimeForEachAttempt = value; }
        }

        public string RetryStatusCodeList
        {
            get { return RetryInfo.StatusCodeListToHandle; }
            set { RetryInfo.StatusCodeListToHandle = value; }
        }

        public string RetryMessageList
        {
            get { return RetryInfo.MessageListToHandle; }
            set { RetryInfo.MessageListToHandle = value; }
        }

        /// <summary>
        /// Connection-string keys used by AddRetryInfo and LoadRetryInfo; the saved and loaded
        /// names must stay equal.
        /// </summary>
        public const string PROP_RETRY_MODE = "RetryMode";
        public const string PROP_RETRY_COUNT_MAX = "RetryCountMax";
        public const string PROP_RETRY_WAIT_TIME_MS = "RetryWaitTimeMs";
        public const string PROP_RETRY_MULTIPLY_WAITTIME = "RetryMultiplyWaitTime";
        public const string PROP_RETRY_STATUS_CODE_LIST = "RetryStatusCodeList";
        public const string PROP_RETRY_MESSAGE_LIST = "RetryMessageList";

        // Socket proxy keys: the same keys as the proxy names in ConnectionPropBag.
        public const string PROP_ENABLEPROXY = PROP_USE_PROXY;
        public const string PROP_PROXYTYPE = PROP_PROXY_TYPE;
        public const string PROP_PROXYAUTHMODE = PROP_PROXY_AUTH_MODE;
        public const string PROP_PROXYHOST = PROP_PROXY_SERVER;
        public const string PROP_PROXYPORT = PROP_PROXY_PORT;
        public const string PROP_PROXYUSER = PROP_PROXY_USERNAME;
        public const string PROP_PROXYDOMAIN = PROP_PROXY_DOMAIN;
        public const string PROP_PROXYPASSWORD = PROP_PROXY_PASSWORD;



        /// <summary>
        /// Help text shown for authorization header settings; these strings are descriptions, not
        /// keys.
        /// </summary>
        public const string PROP_AUTH_HEADER_DESC = "Authorization Header Name for Security Token. Default AuthHeader name is Authorization if you leave this field blank";
        public const string PROP_AUTH_PREFIX_DESC = "Auth scheme is a prefix in the Authorization header value. e.g. Authorization: Bearer xxxxxxxxxx. Default prefix is Bearer if you dont specify this property. To use blank prefix set this to {none} (including curly brackets). If your prefix has space then another space is not appended otherwise space automatically appended after prefix.";


        /// <summary>
        /// Key and help text pairs: each PROP_ constant is a connection-string property name and
        /// the matching _DESC is its help text.
        /// </summary>
        public const string PROP_SOAP_WSS_PASSWORDTYPE = "SoapWssPasswordType";
        public const string PROP_SOAP_PASSWORDTYPE_DESC = "Password type for SOAP WSS Header. By default password is sent in plain text. You can change to Hash mode for better security if your server supports it.";
        public const string PROP_JWTCUSTOMCLAIMS = "JwtCustomClaims";
        public const string PROP_JWTCUSTOMCLAIMS_DESC = "Additional JWT Claims to be passed along with standard claims (e.g. iss, exp). To pass multiple claims use JSON like format except opening and closing brackets { and } (Example: \"prop1\": \"YourVal1\"\"prop2\": \"YourVal2\"  ). This option is only valid if you set CredentialType=TokenJwt  ";

        public const string PROP_RETAINCOOKIES = "RetainCookies";
        public const string PROP_RETAINCOOKIES_DESC = "Enable this option to pass on login Cookies to next call when using DynamicToken Method. Some API may require you to pass session cookies along with extracted token.";

        public const string PROP_ENABLE_REQUEST_HASHING = "EnableRequestHashing";
        public const string PROP_ENABLE_REQUEST_HASHING_DESC = "Enable this option to add hashed signature part of request header. For now this option is only valid when you choose DynamicToken method. If you Choose HashSignature then this option is ignored.";

        public const string PROP_HASHALGO = "HashAlgorithm";
        public const string PROP_HASHALGO_DESC = "Hashing Algorithm to be used to generate HMAC signature. You can use value like md5, sha1, sha256, sha512 or any other valid Hashing algorithms installed on your system (Name must be valid e.g. see some valid HMAC Algo names here https://docs.microsoft.com/en-us/dotnet/api/system.security.cryptography.hmac.create).";


        #region HASH_AUTH_PLACEHOLDERS

        //Add -lc post functnio to make lowercase result

        public const string PLACEHOLDER_SUFFIX_LC = "-lc";
        public const string PLACEHOLDER_SUFFIX_ENC = "-enc"; //encode result

        public const string PLACEHOLDER_TOKEN = "[$token$]";
        public const string PLACEHOLDER_USERID = "[$userid$]";
        public const string PLACEHOLDER_PASSWORD = "[$password$]";
        public const string PLACEHOLDER_TIMESTAMP = "[$timestamp$]";
        public const string PLACEHOLDER_REQUEST_METHOD = "[$http-method$]";
        public const string PLACEHOLDER_URL_RELATIVE = "[$url-relative$]";
        public const string PLACEHOLDER_SIGNATURE = "[$signature$]";
        public const string PLACEHOLDER_SIGNATURE_HEX = "[$signature-hex$]";

        public const string PLACEHOLDER_CR = "[$cr$]";
        public const string PLACEHOLDER_CR_DESC = "Indicates Carriage Return Character (same as \\r)";
        
        public const string PLACEHOLDER_LF = "[$lf$]";

        public const string PLACEHOLDER_TAB = "[$tab$]";

        public const string PLACEHOLDER_NOUNCE = "[$nounce$]";
        public const string PLACEHOLDER_HOST = "[$host$]";
        public const string PLACEHOLDER_HOST_NOPORT = "[$host-noport$]";
        public const string PLACEHOLDER_PORT = "[$port$]";
        public const string PLACEHOLDER_URL_PATH_QUERY = "[$url-path-query$]";
        public const string PLACEHOLDER_URL_QUERY = "[$url-query$]";
        public const string PLACEHOLDER_URL_QUERY_CANONICAL = "[$url-query-canonical]";        
        public const string PLACEHOLDER_BODY = "[$body$]";
        public const string PLACEHOLDER_RETURN_BLANK_ON_BLANK_BODY = "-rbbb";
        public const string PLACEHOLDER_KEEP_EMPTY = "-ke";
        /// <summary>
        /// Matches body hash placeholders. For "[$body-hash-sha256-hex-ke$]" the groups are algo
        /// "sha256", hex "-hex" and keepempty "-ke". The algorithm name cannot contain a hyphen
        /// because \w excludes it.
        /// </summary>
        public const string PLACEHOLDER_BODY_HASH_REGX = @"\[\$body-hash-(?<algo>\w+)(?<hex>-hex)?(?<keepempty>(-ke|-rbbb))?\$\]";
        /// <summary>
        /// Matches a whole "&lt;&lt;-rbbb|...|-rbbb&gt;&gt;" block, with the inner text in group 2;
        /// the lazy .*? stops at the first closing marker.
        /// </summary>
        public const string PLACEHOLDER_REMOVE_EMPTY_REGX_FULL = @"(\<\<\-rbbb\|)(.*?)(\|\-rbbb\>\>)";
        /// <summary>
        /// Matches either marker on its own, so the markers can be stripped while the text between
        /// them is kept.
        /// </summary>
        public const string PLACEHOLDER_REMOVE_EMPTY_REGX_ENDS = @"(\<\<\-rbbb\|)|(\|\-rbbb\>\>)";
        public const string PLACEHOLDER_BODY_HASH_SHA256 = "[$body-hash-sha256$]";
        public const string PLACEHOLDER_BODY_HASH_SHA256_HEX = "[$body-hash-sha256-hex$]";

        public const string PLACEHOLDER_URL_PART = "$url-part-";
        /// <summary>
        /// For "[$url-part-left-4-2$]" the groups are side "left", pos "4" and pos2 "-2"; pos2
        /// keeps its leading hyphen.
        /// </summary>
        public const string PLACEHOLDER_URL_PART_REGX = @"\[\$url-part-(?<side>(left|right))-(?<pos>\d+)(?<pos2>-\d+)?\$\]";

        public const string PLACEHOLDER_URL_PART_PATTERN = "$url-part-regex-"; //http([s]):\/\/(.*?)\/api\/
        /// <summary>
        /// Captures everything between "[$url-part-regex-" and the first "$]" as the pattern text.
        /// </summary>
        public const string PLACEHOLDER_URL_PART_PATTERN_REGX = @"\[\$url-part-regex-(?<pattern>(.*?))\$\]";

        public const string PLACEHOLDER_CONTENTTYPE = "[$content-type$]";
        public const string PLACEHOLDER_CONTENTTYPE_KE = "[$content-type-ke$]";

        public const string PROP_HASH_SIG_FORMAT = "HashSignatureFormat";
        /// <summary>
        /// Built at compile time by joining a fixed lead-in with PLACEHOLDERS_HELP; the private
        /// constant can be used here because constant strings are folded into the public value.
        /// </summary>
        public const string PROP_HASH_SIG_FORMAT_DESC =
            "Format for String to Sign to generate HMAC Signature. This string is hashed with password / secret key and then passed via Header. You can use any of the following placeholders (except [$signature$] ) to build dynamic string. \r\n" +
        PLACEHOLDERS_HELP
        ; 
        public const string PROP_HASH_SIG_FORMAT_FOR_LOGIN = "HashSignatureFormatForLogin";
        public const string PROP_HASH_SIG_FORMAT_FOR_LOGIN_DESC =
            "Format for String to Sign to generate HMAC Signature For DynamicToken Login call. This string is hashed with password / secret key and then passed via Header. You can use any of the following placeholders (except [$signature$] ) to build dynamic string. \r\n" +
        PLACEHOLDERS_HELP
        ;
        #endregion HASH_AUTH_PLACEHOLDERS

        /// <summary>
        /// The cache file path is what lets connections share one token, so every connection that
        /// shares a token must use the same path.
        /// </summary>
        public const string PROP_CACHE_TOKEN = "CacheToken";
        public const string PROP_CACHE_TOKEN_DESC = 
            "Set this option and enter a valid file path to cache the token. This option is helpful for some API providers, which enforce a limit on the number of active tokens. By checking this option, it reuses tokens across multiple connections / threads and processes so all of them uses only one active token and avoids extra token calls reducing number of token fetch calls. To enable token sharing you must use the same token cache file path in all connections connecting to the same API / using the same credentials."; 

        public const string PROP_EXTRA_HEADERS = "ExtraHeaders";
        public const string PROP_EXTRA_HEADERS_DESC_OAuth = "If your provider requires you to pass additional header(s) for each token request or data request then supply this value. You can pass multiple headers in key/value pairs separated by double pipe (e.g. x-header1:AA||x-header2:BB). You can also use functions and system placeholder functions e.g. x-my-auth:<<[$clientid$]:[$clientsecret$], FUN_BASE64ENC>>. Allowed placeholders are [$clientid$], [$clientsecret$], [$userid$], [$password$]. Placeholders replaced first and then functions are invoked. See this help link for details about functions - https://telritor.com/links/?id=10014";

        public const string PROP_EXTRA_HEADERS_DESC = 
            "Extra Headers to include along with each requests (Key value pairs separated by double bar. Example... X-MyHeader:some-value||X-TimeStamp:[$timestamp$]||X-Signature:[$signature$] ). Your API may need to include additional headers such as Timestamp, Signature, Hash for Body. In such case you can specify header(s) in this property. You can use following Placeholders anywhere in your Header list.\r\n" 
            + PLACEHOLDERS_HELP;
        public const string PROP_EXTRA_HEADERS_FOR_LOGIN = "ExtraHeadersForLogin";
        public const string PROP_EXTRA_HEADERS_FOR_LOGIN_DESC = 
            "For DynamicToken mode when you enable Signature Hash, you can supply different set of Extra Headers just for login API call to include along with each requests (Key value pairs separated by double bar. Example... X-MyHeader:some-value||X-TimeStamp:[$timestamp$]||X-Signature:[$signature$] ). Your API may need to include additional headers such as Timestamp, Signature, Hash for Body. In such case you can specify header(s) in this property. You can use following Placeholders anywhere in your Header list. To supply Extra Headers for non-login calls you can set ExtraHeaders. If this property is NULL or blank then value from ExtraHeaders is used for both Login and Data calls.\r\n"
             + PLACEHOLDERS_HELP;


        public const string PROP_HASH_TIMESTAMP_FORMAT = "HashTimestampFormat";
        public const string PROP_HASH_TIMESTAMP_FORMAT_DESC =
            "Timestamp format for Signature calculation. Default format for timestamp is ISO (e.g. yyyy-MM-ddTHH:mm:ss.fffZ) If you want to use Unix based format then enter word [epoch] without bracket. You can use any of these custom date format specifiers https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings";

        public const string PROP_HASH_TREAT_SECRET_AS_NONBASE64 = "HashTreatSecretAsNonBase64";
        public const string PROP_HASH_TREAT_SECRET_AS_NONBASE64_DESC =
            "Treat HMAC secret / signing key as non-base64 string. By default secret is treated as base64 encoded string (see also HashSignWithApiKey). You can also suffix your key or secret with --non-base64 word and its same effect as using this option.";

        public const string PROP_HASH_DO_NOT_SIGN = "HashDoNotSign";
        public const string PROP_HASH_DO_NOT_SIGN_DESC =
            "Do not sign data with Key or Secret and just HASH data to produce signature. By default HMAC is performed (HASH + SIGN) on data when you choose CredentialType = HashSignature. If you have usecase like producing PasswordDigest which doesnt need to be signed using SecretKey then use this option.";

        public const string PROP_HASH_SIGN_WITH_APIKEY = "HashSignWithApiKey";
        public const string PROP_HASH_SIGN_WITH_APIKEY_DESC =
            "User ApiKey / UserId to sign payload rather than ApiSecret/Password. By default ApiSecret/Password is used to sign your string to generate signature (i.e. [$signature$] or [$signature-hex$]) .";

        #endregion HTTP_GLOBAL_PROPS

        /// <summary>
        /// Shared help text appended to several public descriptions; changing it changes all of
        /// them.
        /// </summary>
        private const string PLACEHOLDERS_HELP =
            "NOTE:   Adding -lc after [$sometag$] will give you lowercase value (e.g. [$host$]-lc will give lowercase HOST)\r\n" +
            "  Adding -enc after [$sometag$] will give you URL encoded value (e.g. [$host$]-enc will give URL encoded value)\r\n" +
            "[$cr$]           - Indicates Carriage Return Character (same as \\r)\r\n" +
            "[$lf$]           - Indicates Line Feed Character (same as \\n)\r\n" +
            "[$tab$]           - Indicates Tab Character (same as \\t)\r\n" +
            "[$userid$]  - Your userid or account id entered in UserName property\r\n" +
            "[$http-method$]  - Indicates HTTP Verb for current request (e.g GET, POST, PUT, HEAD, DELETE)\r\n" +
            "[$host$]         - Host name part from URL (e.g. returns www.telritor.com for https://www.telritor.com/someapi) \r\n" +
            "[$host-noport$]         - Host name without port number (e.g. returns myserver for https://myserver:8888 ) \r\n" +
            "[$port$]         - Port number from host name (e.g. returns 8888 for https://myserver:8888 ) \r\n" +
            "[$url-relative$] - Indicates URL path of current request. This part is after host name and before ? if parameters used (e.g /api/v1/customers  for http://a.com/api/v1/customers?id=123)\r\n" +
            "[$url-query$]           - URL parameters (key and value pairs) (e.g. for http://a.com/api/v1/customers?z=123&a=true it will return z=123&a=true) \r\n" +
            "[$url-path-query$] - Indicates URL path and query portion of current request. (e.g returns /api/v1/customers?id=123  for http://a.com/api/v1/customers?id=123)\r\n" +
            "[$url-part-[left|right]-N1-[N2]$] - URL part from left or right.  Where N1 is start position, N2 is end position. \r\n" +
            "   When calling part-right function N1 starts from right (1=first) and N2 starts from left (1=first). \r\n" +
            "   When calling part-left function N1 starts from left (1=first) and N2 starts from right (0=first). \r\n" +
            "   Notice that [N2] is zero based index when using part-left else start at 1.\r\n" +
            "   ***** See below examples **** for URL http://abc.com/api/v1/customers?z=123&a=true \r\n" +
            "   [$url-part-right-1$] returns..... customers\r\n" +
            "   [$url-part-right-2$] returns..... v1\r\n" +
            "   [$url-part-right-1-1$] returns... http://abc.com/api/v1/customers\r\n" +
            "   [$url-part-right-1-2$] returns... http://abc.com/api/v1\r\n" +
            "   [$url-part-right-1-4$] returns... api/v1/customers (all parts except domain and query)\r\n" +
            "   [$url-part-left-1$] returns...... http:\r\n" +
            "   [$url-part-left-3$] returns...... abc.com\r\n" +
            "   [$url-part-left-3-1$] returns.... abc.com/api/v1/customers (3rd from left till last part)\r\n" +
            "   [$url-part-left-1-0$] returns.... http://abc.com/api/v1/customers (all parts except query)\r\n" +
            "   [$url-part-left-1-1$] returns.... http://abc.com/api/v1\r\n" +
            "   [$url-part-left-1-2$] returns.... http://abc.com/api\r\n" +
            "   [$url-part-left-4-0$] returns.... api/v1/customers (all parts except first 3 parts from left)\r\n" +
            "   [$url-part-left-4-1$] returns.... api/v1\r\n" +
            "   [$url-part-left-4-2$] returns.... api \r\n" +
            "[$url-query-canonical] - URL parameters in Canonical Format (key and value pairs are sorted by key. Key is returned as lowercase and both key+value URL encoded) (e.g. for http://a.com/api/v1/customers?Zebra=Good&Apple Cake=Yummy ...it will return apple%20cake=Yummy&zebra=Good) \r\n" +
            "[$timestamp$]    - Indicates Current Timestamp in UTC (Use TimestampFormat property to change default Date Format which is ISO. To use Unix based time enter epoch, for custom format use something like yyyy-MM-ddTHH:mm:ss.fffZ for ISO. For Date specifier visit https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings)\r\n" +
            "[$nounce$]       - A unique random string (e.g. nonce). This is sometimes asked by provider to put in signature to avoid replay attack.\r\n" +
            "[$body$]         - Body text for the request.\r\n" +
            "[$body-hash-ALGORITHM[-hex][-ke]$] - (example: [$body-hash-sha256-hex$] or [$body-hash-sha256$]) This placeholder is for HASH of supplied body for current request. Replace ALGORITHM with valid name (e.g. md5, sha1, sha256, sha512). Also to Output Hash as lowercase Alphanumeric Hex suffix by -hex (e.g. [$body-hash-sha256-hex$] ). By default this placeholder is not included for GET / HEAD requests (We remove HASH and trailing \\n for GET / HEAD requests). To include Body HASH regardless request Method you need to add -ke (Keep Empty) suffix. e.g. [$body-hash-sha256-ke$]  \r\n" +
            "[$content-type[-ke]$] - (example: [$content-type$] or [$content-type-ke$]) This placeholder is to indicate request COntent-Type (e.g. application/json). By default this placeholder is not included for GET / HEAD requests (We remove content-type from String Format along with trailing \\n for GET / HEAD requests). To include Body content-type regardless request method you need to add -ke (Keep Empty) suffix. e.g. [$content-type-ke$]  \r\n" +
            "[$signature$] - Signature in base64 format. This is calculated based on HashSignatureFormat string.  \r\n" +
            "[$signature-hex$] - Signature in lowercase Hex format. This is calculated based on HashSignatureFormat string.  \r\n" +
            "[$token$] - If you using DynamicToken method to login first and then extract token to call next API then you can use this placeholder for Headers. \r\n";


        /// <summary>
        /// Key under which StreamReadWriteTimeoutMs is saved and loaded.
        /// </summary>
        public const string PROP_STREAMREADWRITETIMEOUTMS = "StreamReadWriteTimeoutMs";
        public const string PROP_STREAMREADWRITETIMEOUTMS_DESC =
            "HTTP stream read/write timeout in milliseconds. This controls how long to wait while reading or writing data on the network stream before timing out. Set to 0 to use the .NET default read/write timeout (typically 5-10 minutes).";


        #region Constructors

        /// <summary>
        /// The two delegates go to ConnectionPropBag for converting properties to and from a
        /// connection string. Proxy, ClientCertificateInfo and RetryInfo are created here so later
        /// calls can use them without null checks.
        /// </summary>
        public HttpConnectionBase(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps)
            : base(funcPropsToToConnString, funcConnStringToProps)
        {
            Proxy = new ProxyInfo();
            ClientCertificateInfo = new ClientCertificateInfo();
            RetryInfo = new RetryInfo();
        }

        #endregion Constructors

        /// <summary>
        /// Appends the HTTP settings to a connection string. Socket proxy pairs are added only for
        /// ISockProxySupport types with DisableSockProxySupport off, retry pairs only for
        /// IRetrySupport types, and the stream timeout always. hidesensetive leaves out the proxy
        /// password.
        /// </summary>
        protected string AddHttpConnStrInfo(bool hidesensetive, string str)
        {
            if (this is ISockProxySupport)
            {
                if (!DisableSockProxySupport)
                {
                    str = AddProxyInfoForSock(Proxy, hidesensetive, str);
                }
            }
            // AddRetryInfo takes hidesensetive but writes every retry field either way.
            if (this is IRetrySupport) { str = AddRetryInfo(RetryInfo, hidesensetive, str); }

            AddPair(ref str, PROP_STREAMREADWRITETIMEOUTMS, StreamReadWriteTimeoutMs);

            return str;
        }

        /// <summary>
        /// Turns off saving and loading of socket proxy pairs even for types that implement
        /// ISockProxySupport.
        /// </summary>
        public bool DisableSockProxySupport { get; set; }

        /// <summary>
        /// Writes proxy pairs in a fixed order. The EnableProxy pair is added only when the type
        /// reports HasEnableProxyOption, and the password only when hidesensetive is false.
        /// </summary>
        protected string AddProxyInfoForSock(ProxyInfo proxy, bool hidesensetive, string str)
        {
            if (this is ISockProxySupport) {
                if ( ((ISockProxySupport)this).HasEnableProxyOption)
                    AddPair(ref str, PROP_ENABLEPROXY, proxy.EnableProxy); }
            
            AddPair(ref str, PROP_PROXYTYPE, proxy.ProxyType);
            AddPair(ref str, PROP_PROXYAUTHMODE, proxy.ProxyAuthMode);
            AddPair(ref str, PROP_PROXYHOST, proxy.ProxyHost);
            AddPair(ref str, PROP_PROXYPORT, proxy.ProxyPort);
            AddPair(ref str, PROP_PROXYUSER, proxy.ProxyUser);
            AddPair(ref str, PROP_PROXYDOMAIN, proxy.ProxyDomain);
            if (!hidesensetive) AddPair(ref str, PROP_PROXYPASSWORD, proxy.ProxyPassword);
            return str;
        }

        /// <summary>
        /// Writes all six retry pairs, using the same keys that LoadRetryInfo reads.
        /// </summary>
        protected string AddRetryInfo(RetryInfo info, bool hidesensetive, string str)
        {
            AddPair(ref str, PROP_RETRY_MODE, info.RetryMode);
            AddPair(ref str, PROP_RETRY_COUNT_MAX, info.MaxRetryCount);
            AddPair(ref str, PROP_RETRY_WAIT_TIME_MS, info.WaitTimeMs);
            AddPair(ref str, PROP_RETRY_MULTIPLY_WAITTIME, info.MultiplyWaitTimeForEachAttempt);
            AddPair(ref str, PROP_RETRY_MESSAGE_LIST, info.MessageListToHandle);
            AddPair(ref str, PROP_RETRY_STATUS_CODE_LIST, info.StatusCodeListToHandle);
            return str;
        }

        /// <summary>
        /// Fills info from the connection string. Each key falls back to the value info already
        /// holds, so missing keys keep their current settings. Passing a prepared lookup avoids
        /// parsing connStr again.
        /// </summary>
        protected void LoadRetryInfo(RetryInfo info, string connStr, Dictionary<string, string> lookup = null)
        {
            if (lookup == null) lookup = CommonUtil.GetConnectionStringLookup(connStr);

            // An unrecognized retry mode falls back to the current mode.
            info.RetryMode =
                CommonUtil.GetSafeEnum<RetryMode>(
                    CommonUtil.GetConnParameter(lookup, PROP_RETRY_MODE, info.RetryMode),
                    info.RetryMode);
            // Non-numeric counts and wait times become 0 through GetSafeInt's fallback.
            info.MaxRetryCount =
                CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_RETRY_COUNT_MAX, info.MaxRetryCount),
                    0);
            info.WaitTimeMs =
                CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_RETRY_WAIT_TIME_MS, info.WaitTimeMs),
                    0);
            info.MultiplyWaitTimeForEachAttempt =
                CommonUtil.GetSafeBool(
                    CommonUtil.GetConnParameter(lookup, PROP_RETRY_MULTIPLY_WAITTIME,
                        info.MultiplyWaitTimeForEachAttempt), false);
            info.MessageListToHandle =
                CommonUtil.GetSafeString(
                    CommonUtil.GetConnParameter(lookup, PROP_RETRY_MESSAGE_LIST,
                        info.MessageListToHandle), "");
            info.StatusCodeListToHandle =
                CommonUtil.GetSafeString(
                    CommonUtil.GetConnParameter(lookup, PROP_RETRY_STATUS_CODE_LIST,
                        info.StatusCodeListToHandle), "");
        }
 
        /// <summary>
        /// Loads the proxy settings with the current values as defaults. EnableProxy is read only
        /// when the type offers that option, matching AddProxyInfoForSock.
        /// </summary>
        protected void LoadProxyInfoForSock(ProxyInfo proxy, string connStr, Dictionary<string, string> lookup = null)
        {
            if (lookup == null) lookup = CommonUtil.GetConnectionStringLookup(connStr);

            if (this is ISockProxySupport) {
                if (((ISockProxySupport)this).HasEnableProxyOption)
                    proxy.EnableProxy = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_ENABLEPROXY, proxy.EnableProxy), false); }
            
            // Bad enum text resolves to SocketProxyType.None and SocketProxyAuthMode.Basic.
            proxy.ProxyType = CommonUtil.GetSafeEnum<SocketProxyType>(CommonUtil.GetConnParameter(lookup, PROP_PROXYTYPE, proxy.ProxyType), SocketProxyType.None);
            proxy.ProxyAuthMode = CommonUtil.GetSafeEnum<SocketProxyAuthMode>(CommonUtil.GetConnParameter(lookup, PROP_PROXYAUTHMODE, proxy.ProxyAuthMode), SocketProxyAuthMode.Basic);
            proxy.ProxyHost = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXYHOST, proxy.ProxyHost));
            proxy.ProxyPort = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_PROXYPORT, proxy.ProxyPort));
            proxy.ProxyUser = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXYUSER, proxy.ProxyUser));
            proxy.ProxyDomain = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXYDOMAIN, proxy.ProxyDomain));
            proxy.ProxyPassword = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXYPASSWORD, proxy.ProxyPassword));
        }

        /// <summary>
        /// Reverse of AddHttpConnStrInfo under the same interface and DisableSockProxySupport
        /// checks, so saved pairs load into the same fields. lookup is passed on as is, and the
        /// helpers parse connStr themselves if it is null.
        /// </summary>
        protected void LoadHttpConnInfo(string connStr, Dictionary<string, string> lookup)
        {
            if (this is IRetrySupport) { 
                LoadRetryInfo(this.RetryInfo, connStr, lookup);
            }

            if (this is ISockProxySupport && !DisableSockProxySupport) {
                LoadProxyInfoForSock(Proxy, connStr, lookup); }
            
            // Unlike the helpers above, this line reads lookup directly, so lookup should be
            // non-null here.
            StreamReadWriteTimeoutMs = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_STREAMREADWRITETIMEOUTMS, StreamReadWriteTimeoutMs));
        }

        /// <summary>
        /// Merges the connection's SSL version into the request settings. httpRequestInfo is passed
        /// by ref so a null request info can be replaced with a new one when a non-default version
        /// has to be applied.
        /// </summary>
        protected void SetSslVersion(SslVersion connSslVersion, ref HttpRequestInfo httpRequestInfo)
        {
            // Only a non-default connection version creates request info or calls
            // SecurityProtocolSetter.
            if (connSslVersion != SslVersion.Default)
            {
                if (httpRequestInfo == null) httpRequestInfo = new HttpRequestInfo();
                // A version already set on the request wins over the connection's version.
                if (httpRequestInfo.SslVersion == SslVersion.Default) httpRequestInfo.SslVersion = connSslVersion;
                if (SecurityProtocolSetter != null) SecurityProtocolSetter();
            }

            // With a default connection version and no request info, nothing is changed and null
            // is returned to the caller.
            if (httpRequestInfo != null)
            {
                // Requests at the default version follow the connection's
                // DisableThirdPartWebRequest setting.
                if (httpRequestInfo.SslVersion == SslVersion.Default)
                {
                    httpRequestInfo.UseThirdPartyWebRequest = UseThirdPartyWebRequest;
                    return;
                }
                // Any explicit SSL version forces the third-party request path, whatever
                // DisableThirdPartWebRequest says.
                httpRequestInfo.UseThirdPartyWebRequest = true;
            }
        }

        /// <summary>
        /// Attaches the client certificate only when certificate info exists and EnableCertificate
        /// is set; otherwise the request is left untouched.
        /// </summary>
        public void SetClientCertificate(System.Net.WebRequest request)
        {
            if (ClientCertificateInfo != null && ClientCertificateInfo.EnableCertificate)
            {
                Action<string> logFunc = null;
                // Without a Logger the attach call gets a null log callback.
                if (Logger != null) logFunc = Logger.FireInfo;
                WebUtil.AttachClientCertificate(logFunc, ClientCertificateInfo, request);
            }
        }

        /// <summary>
        /// Applies the connection's proxy settings to one request; the second argument is always
        /// null from here.
        /// </summary>
        public void SetWebRequestProxy(System.Net.WebRequest request, HttpRequestInfo info)
        {
            WebUtil.SetRequestProxy(this.Proxy, null, request, info);
        }

        /// <summary>
        /// Picks the separator from the text. Any "||" means the list is split on double bars, for
        /// example "A:1||B:2", otherwise on single bars, for example "A:1|B:2". The third argument
        /// is true only for the double-bar form.
        /// </summary>
        public static void SetRequestHeadersRaw(HttpRequestInfo httprequest, string headers, bool updateIfExists = false)
        {
            if (headers != null && headers.Contains("||"))
                httprequest.SetRequestHeadersRaw(headers, "||", true, updateIfExists);
            else
                httprequest.SetRequestHeadersRaw(headers, "|", false, updateIfExists);
        }

        /// <summary>
        /// Same separator rule as the HttpRequestInfo overload, applied straight to a WebRequest's
        /// header collection.
        /// </summary>
        public static void SetRequestHeadersRaw(System.Net.WebRequest httprequest, string headers, bool updateIfExists = false)
        {
            // Empty or null header text returns before the request is touched.
            if (string.IsNullOrEmpty(headers)) return;
            // Creates the collection when it is missing so WebUtil always receives a non-null
            // target.
            if (httprequest.Headers == null) httprequest.Headers = new System.Net.WebHeaderCollection();
            if (headers != null && headers.Contains("||"))
                WebUtil.SetRequestHeadersRaw(httprequest.Headers, headers, "||", true, updateIfExists);
            else
                WebUtil.SetRequestHeadersRaw(httprequest.Headers, headers, "|", false, updateIfExists);
        }

    }

}
