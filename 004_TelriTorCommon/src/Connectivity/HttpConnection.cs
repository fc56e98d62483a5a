using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Common.Text;
using TelriTor.Common.Ssis;
using System.IO;
using System.Globalization;

namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Encapsulate important and repatative method for working with REST/SOAP api/service calls
    /// </summary>
    public class HttpConnection : HttpConnectionBase, ISupportUrl, IHttpConnection, IRetrySupport, IProxySupport, IClientCertificateSupport, IHttpCreateRequest, ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect, ICloneable, ISupportMetaUrl, ISupportRetainConnection, ICustomSslSupport
    {
        /// <summary>
        /// Wires the connection-string converters; Clone must repeat this.
        /// </summary>
        public HttpConnection() : base(null, null)
        {
            InitAdvConnProperties();
        }
        public SoapWssPasswordType SoapWssPasswordType { get; set; }

        public const string PROP_URL = "Url";
        public string Url { get; set; }

        public const string PROP_CREDENTIAL_TYPE = "CredentialType";

        public const string PROP_USERNAME = "UserName";
        public const string PROP_PASSWORD = "Password";

        public const string PROP_TIMEOUT = "Timeout";

        const string PROP_SoapWssPasswordType = "SoapWssPasswordType";
        const string PROP_JWT_CUSTOM_CLAIMS = "JwtCustomClaims";
        const string PROP_RetainCookies = "RetainCookies";
        const string PROP_ExtraHeaders = "ExtraHeaders";

        //Placeholders used in headers, body and signature formats
        const string Hash_Token = "{token}";
        const string PLACEHOLDER_SIGNATURE = "{_Signature}";
        const string PLACEHOLDER_SIGNATURE_HEX = "{_SignatureHex}";
        const string PLACEHOLDER_TIMESTAMP = "{_Timestamp}";
        const string PLACEHOLDER_NONCE = "{_Nonce}";
        const string PLACEHOLDER_HTTP_METHOD = "{_HTTPMethod}";
        const string PLACEHOLDER_PATH = "{_PathAndQuery}";
        const string PLACEHOLDER_ABSOLUTE_PATH = "{_Path}";
        const string PLACEHOLDER_HOST = "{_Host}";
        const string PLACEHOLDER_HOST_FULL = "{_HostFull}";
        const string PLACEHOLDER_PORT = "{_Port}";
        const string PLACEHOLDER_QUERYSTRING = "{_QueryString}";
        const string PLACEHOLDER_CANON_QUERY_PARAMS_SORTED = "{_Param(*)sort}";
        const string PLACEHOLDER_CONTENTTYPE = "{_ContentType}";
        const string PLACEHOLDER_CONTENTTYPE_RAW = "{_RawContentType}";
        const string PLACEHOLDER_BODY = "{_Body}";
        const string PLACEHOLDER_CURLY_OPEN = "{_CurlyOpen}";
        const string PLACEHOLDER_CURLY_CLOSE = "{_CurlyClose}";
        const string NL = "{_NewLine}";

        /// <summary>
        /// Appended to a placeholder name, e.g. {_Nonce~lower}.
        /// </summary>
        const string PLACEHOLDER_SUFFIX_LOWER = "~lower";
        const string PLACEHOLDER_SUFFIX_URLENC = "~urlenc";

        /// <summary>
        /// Matches e.g. {_BodyHash_SHA256}, {_BodyHash~always_SHA256} or
        /// {_BodyHash~optional_SHA256~hex}.
        /// </summary>
        const string BODY_HASH_REGEX = @"\{_BodyHash(?<mode>~always|~optional)?_(?<algo>[A-Za-z0-9\-]+)(?<hex>~hex)?\}";
        const string BODY_HASH_MODE_ALWAYS = "~always";
        const string BODY_HASH_MODE_OPTIONAL = "~optional";
        /// <summary>
        /// [[ ]] mark text that is dropped when an optional body hash is empty.
        /// </summary>
        const string OPTIONAL_SECTION_MARKERS_REGEX = @"\[\[|\]\]";
        const string OPTIONAL_SECTION_REGEX = @"\[\[[^\]]*\]\]";

        const string URL_PLACEHOLDER_PREFIX = "{_Url";
        const string URL_REGEX_PLACEHOLDER_PREFIX = "{_UrlRegex:";
        const string URL_REGEX_PLACEHOLDER_PATTERN = @"\{_UrlRegex:(?<expr>[^}]+)\}";
        /// <summary>
        /// e.g. {_UrlPart:left,4} or {_UrlPart:right,1,-4}.
        /// </summary>
        const string URL_PART_PLACEHOLDER_PATTERN = @"\{_UrlPart:(?<dir>left|right),(?<count>\d+)(,(?<skip>-?\d+))?\}";

        const string HeaderSeparator = "\r\n";
        const string DefaultTimestampFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";
        const string HashTimestampFormat_Unix = "UnixTimestamp";
        const string HashTimestampFormat_UnixMs = "UnixTimestampMs";
        const string HashTimestampFormat_UnixMilliseconds = "UnixTimestampMilliseconds";

        const string WSSE_NS = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        const string WSU_NS = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        private DateTime TokenIssueDate { get; set; }  //If expired then will issue new token

        private string Token { get; set; }  //Token Returned by Token URL (call in case of CredentialType=OAuth2 and Token Request details)
        private string Cookies { get; set; }  //Special session cookies

        public bool RetainCookies { get; set; }

        private const string PROP_AuthScheme = "AuthScheme";

        public JwtAlgoType JwtAlgo;

        private object _lock = new object();

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenUrl { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenRequestData { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenRequestMethod { get; set; }


        /// <summary>
        /// Will be Used for Token Calls RequestContentTypeCode = JSON or FORM 
        /// </summary>
        public HttpRequestContentType TokenRequestContentType { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public bool TokenRequestIsMultiPart { get; set; }


        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenResponseContentFilter { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public ResponseValueExtractMode TokenResponseValueExtractMode { get; set; }


        private string _tokenRequestHeaders = "Content-Type:application/x-www-form-urlencoded\r\nAccept:*/*";
        public string TokenRequestHeaders
        {
            get
            {
                return _tokenRequestHeaders;
            }
            set
            {
                _tokenRequestHeaders = value;
            }
        }

        /// <summary>
        /// Lines are split on real CRLF when present, otherwise on the literal
        /// backslash-r-backslash-n text of the older stored form.
        /// </summary>
        public string GetTokenRequestHeadersAsXml()
        {
            HttpRequestInfo hri = new HttpRequestInfo();
            if (TokenRequestHeaders != null && TokenRequestHeaders.Contains("\r\n"))
                hri.SetRequestHeadersRaw(TokenRequestHeaders, "\r\n", true, false);
            else
                hri.SetRequestHeadersRaw(TokenRequestHeaders, "\\r\\n", false, false); //support for old style separator
            return hri.GetRequestHeadersAsXml();
        }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenResponseCookie { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenResponseHeader { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public string TokenAuthHeader { get; set; }

        public string TokenFunction { get; set; }

        /// <summary>
        /// Will be Used for Token Calls
        /// </summary>
        public int TokenExpirationTimeInSeconds { get; set; } = 3600;  //0 = never refresh, negative = refresh on every call

        public SslVersion SslVersion { get; set; }


        public HttpResponseContentType TokenResponseContentType { get; set; }
        
        const string PROP_TokenUrl = "TokenUrl";
        const string PROP_TokenAuthHeader = "TokenAuthHeader";
        const string PROP_TokenFunction = "TokenFunction";
        
        const string PROP_TokenRequestData = "TokenRequestData";
        const string PROP_TokenRequestHeaders = "TokenRequestHeaders";
        const string PROP_TokenRequestMethod = "TokenRequestMethod";
        const string PROP_TokenRequestContentType = "TokenRequestContentType";
        const string PROP_TokenRequestIsMultiPart = "TokenRequestIsMultiPart";

        const string PROP_TokenResponseContentFilter = "TokenResponseContentFilter";
        const string PROP_TokenResponseValueExtractMode = "TokenResponseValueExtractMode";

        const string PROP_TokenResponseCookie = "TokenResponseCookie";
        const string PROP_TokenResponseHeader = "TokenResponseHeader";
        const string PROP_TokenResponseContentType = "TokenResponseContentType";
        const string PROP_SslVersion = "SslVersion";

        const string PROP_TokenExpirationTimeInSeconds = "TokenExpirationTimeInSeconds";
        
        /// <summary>
        /// The initializer values for headers, data and URL are replaced below after user and
        /// password placeholders are substituted.
        /// </summary>
        private HttpRequestInfo CreateTokenHttpRequestInfo()
        {

            HttpRequestInfo requestInfo = new HttpRequestInfo()
            {
                RequestUrl = TokenUrl,
                RequestData = TokenRequestData,
                RequestMethod = TokenRequestMethod,
                RequestContentTypeCode = TokenRequestContentType,
                IsMultiPart = TokenRequestIsMultiPart,
                ResponseContentFilter = TokenResponseContentFilter,
                ResponseValueExtractMode = TokenResponseValueExtractMode,
            };

            // A fresh container per token call means each login starts without cookies from
            // earlier sessions.
            if (RetainCookies)
            {
                //Reset cookies
                _cookieContainer = new CookieContainer();
            }

            SetRequestHeadersRaw(requestInfo, HttpConnection_ReplacePlaceholdersOnly(TokenRequestHeaders), false);

            requestInfo.ResponseContentType = TokenResponseContentType;
            requestInfo.FilterFunc = HttpRequestInfo.GetFilterFunction(requestInfo.ResponseContentType);
            requestInfo.RequestData = HttpConnection_ReplacePlaceholdersOnly(TokenRequestData);
            requestInfo.RequestUrl = HttpConnection_ReplacePlaceholdersOnly(TokenUrl);

            SetSslVersion(SslVersion, ref requestInfo);

            requestInfo.Proxy = Proxy;
            requestInfo.ClientCertificate = ClientCertificateInfo;

            return requestInfo;
        }

        /// <summary>
        /// User and password placeholders first, then the general placeholders with no date
        /// arguments.
        /// </summary>
        private string HttpConnection_ReplacePlaceholdersOnly(string cmd)
        {
           return StringHelper.ReplacePlaceHoldersDirectOnly(ReplaceSpecialPlaceholders(cmd), (DateTimeConversionArg)null);
        }

        //Track cookies for modern services - some services send Access Token in Cookies so we need them to save between requests 
        private CookieContainer _cookieContainer = null;

        public string UserName { get; set; } = "";

        public string JwtCustomClaims { get; set; }

        const string PROP_HashTimestamp = "HashTimestamp";
        public string HashTimestamp { get; set; }

        string _hashTimestampFormat;
        const string PROP_HashTimestampFormat = "HashTimestampFormat";
        public string HashTimestampFormat
        {
            get
            {
                return _hashTimestampFormat;
            }
            set
            {
                _hashTimestampFormat = value;
            }
        }

        const string PROP_HashNounce = "HashNounce";
        public string HashNounce { get; set; }
        
        const string PROP_ExtraHeadersForLogin = "ExtraHeadersForLogin";
        public string ExtraHeadersForLogin { get; set; }

        const string PROP_HashSignatureFormat = "HashSignatureFormat";
        public string HashSignatureFormat { get; set; }
        
        const string PROP_HashSignatureFormatForLogin = "HashSignatureFormatForLogin";
        public string HashSignatureFormatForLogin { get; set; }

        const string PROP_EnableRequestHashing = "EnableRequestHashing";
        public bool EnableRequestHashing { get; set; }
        
        const string PROP_HashFormatForBody = "HashFormatForBody";
        public string HashFormatForBody { get; set; }

        const string PROP_HashDoNotSign = "HashDoNotSign";
        public bool HashDoNotSign { get; set; }

        const string PROP_HashSignWithApiKey = "HashSignWithApiKey";
        public bool HashSignWithApiKey { get; set; }

        const string PROP_HashTreatSecretAsNonBase64 = "HashTreatSecretAsNonBase64";
        public bool HashTreatSecretAsNonBase64 { get; set; }


        const string PROP_HashAlgorithm = "HashAlgorithm";
        const string HashAlgorithm_Default="HMACSHA1";
        private string _hashAlgorithm = HashAlgorithm_Default;
        public string HashAlgorithm
        {
            get
            {
                return _hashAlgorithm;
            }
            set
            {
                _hashAlgorithm = value;
            }
        }

        private TelriTor.Common.Connectivity.CredentialType _credentialType;
        public TelriTor.Common.Connectivity.CredentialType CredentialType
        {
            get
            {
                return _credentialType;
            }
            set
            {
                _credentialType = value;
            }
        }

        private string _Password = "";

        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
            }
        }

        private int _Timeout = 100000;

        public int Timeout
        {
            get
            {
                return _Timeout;
            }
            set
            {
                _Timeout = value;
            }
        }

        public object Connect()
        {
            return null;
        }

        public override void Disconnect()
        {
            base.Disconnect();
        }

        /// <summary>
        /// Base class pairs go last, and a trailing separator is trimmed.
        /// </summary>
        private string CreateConnectionStringFromProperties(bool showPassword)
        {
            
            string connString = string.Empty;

            AddPair(ref connString, PROP_URL, this.Url);
            AddPair(ref connString, PROP_CREDENTIAL_TYPE, this.CredentialType);
            AddPair(ref connString, PROP_USERNAME, this.UserName);
            AddPair(ref connString, PROP_TIMEOUT, this.Timeout);
            AddPair(ref connString, PROP_SoapWssPasswordType, SoapWssPasswordType);
            AddPair(ref connString, PROP_JWT_CUSTOM_CLAIMS, JwtCustomClaims);
            AddPair(ref connString, PROP_HashTimestamp, HashTimestamp);
            AddPair(ref connString, PROP_HashNounce, HashNounce);
            AddPair(ref connString, PROP_RetainCookies, RetainCookies);
            AddPair(ref connString, PROP_SslVersion, SslVersion);

            if (!string.IsNullOrEmpty(Password))
            {
                // When showPassword is false the real password is written; when true, the template
                // placeholder is written instead.
                if (!showPassword)
                    AddPair(ref connString, PROP_PASSWORD, this.Password);
                else
                    AddPair(ref connString, PROP_PASSWORD, CommonUtil.PasswordTemplate);
            }

            connString = AddHttpConnStrInfo(showPassword, connString);

            connString = HttpConnection_AddHttpSpecificProps(showPassword, connString);

            connString = AddHashingProps(showPassword, connString);

            connString = base.CreateConnectionStringFromProperties(showPassword, connString);

            return connString.TrimEnd(CommonUtil.PropSeparator.ToCharArray());
        }

        private void InitAdvConnProperties()
        {
            FuncConnStringToProps = LoadFromConnectionStringToProperties;
            FuncPropsToConnString = CreateConnectionStringFromProperties;
        }

        /// <summary>
        /// Each value defaults to its current setting, so keys missing from connString leave
        /// properties untouched.
        /// </summary>
        private void LoadFromConnectionStringToProperties(string connString)
        {

            System.Collections.Generic.Dictionary<string, string> dict = GetConnectionStringLookup(connString, null);

            base.LoadPropertiesFromConnectionString(connString, dict);

            Url = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_URL, Url));

            bool ok = EnumHelper.TryParse<CredentialType>(CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_CREDENTIAL_TYPE, CredentialType)),true, out _credentialType);

            JwtCustomClaims = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_JWT_CUSTOM_CLAIMS, JwtCustomClaims));

            UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_USERNAME, UserName));
            Password = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_PASSWORD, Password));

            Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(dict, PROP_TIMEOUT, Timeout));
            SoapWssPasswordType = CommonUtil.GetSafeEnum<SoapWssPasswordType>(CommonUtil.GetConnParameter(dict, PROP_SoapWssPasswordType, SoapWssPasswordType), SoapWssPasswordType);
            SslVersion = CommonUtil.GetSafeEnum<SslVersion>(CommonUtil.GetConnParameter(dict, PROP_SslVersion, SslVersion), SslVersion);

            LoadHttpConnInfo(connString, dict);

            //Load Specific Props
            LoadHttpSpecificProps(connString, dict);
            JwtCustomClaims = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_JWT_CUSTOM_CLAIMS, JwtCustomClaims));

            // Read from the raw string, not the parsed lookup.
            RetainCookies = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connString, PROP_RetainCookies, RetainCookies), false);

            LoadHashingProps(connString, dict);
        }

        private string AddHashingProps(bool showPassword, string connString)
        {
            AddPair(ref connString, PROP_EnableRequestHashing, EnableRequestHashing);

            AddPair(ref connString, PROP_HashAlgorithm, HashAlgorithm);
            AddPair(ref connString, PROP_HashSignatureFormat, HashSignatureFormat);
            AddPair(ref connString, PROP_HashSignatureFormatForLogin, HashSignatureFormatForLogin);

            AddPair(ref connString, PROP_ExtraHeaders, ExtraHeaders);
            AddPair(ref connString, PROP_ExtraHeadersForLogin, ExtraHeadersForLogin);

            AddPair(ref connString, PROP_HashTimestampFormat, HashTimestampFormat);
            AddPair(ref connString, PROP_HashTreatSecretAsNonBase64, HashTreatSecretAsNonBase64);

            AddPair(ref connString, PROP_HashSignWithApiKey, HashSignWithApiKey);
            AddPair(ref connString, PROP_HashDoNotSign, HashDoNotSign);


            return connString;
        }

        private void LoadHashingProps(string connString, System.Collections.Generic.Dictionary<string, string> dict)
        {
            // A null lookup is parsed from connString.
            if (dict == null)
                dict = CommonUtil.GetConnectionStringLookup(connString);

            EnableRequestHashing = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_EnableRequestHashing, EnableRequestHashing), false);

            HashAlgorithm = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_HashAlgorithm, HashAlgorithm));
            HashSignatureFormat = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_HashSignatureFormat, HashSignatureFormat));
            HashSignatureFormatForLogin = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_HashSignatureFormatForLogin, HashSignatureFormatForLogin));
            
            HashTreatSecretAsNonBase64 = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_HashTreatSecretAsNonBase64, HashTreatSecretAsNonBase64), false);

            HashTimestampFormat = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_HashTimestampFormat, HashTimestampFormat));
            ExtraHeaders = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_ExtraHeaders, ExtraHeaders));
            ExtraHeadersForLogin = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_ExtraHeadersForLogin, ExtraHeadersForLogin));

            HashSignWithApiKey = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_HashSignWithApiKey, HashSignWithApiKey), false);
            HashDoNotSign = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_HashDoNotSign, HashDoNotSign), false);


        }

        const string HashTimestampFormat_ISODate = "yyyy-MM-ddTHH:mm:ss.fffffffZ";

        /// <summary>
        /// Only Hawk gets defaults, and only for empty properties; HashTreatSecretAsNonBase64 is
        /// always forced on.
        /// </summary>
        private void SetDefaultValuesForTokenCredentialType()
        {
            if (CredentialType != CredentialType.Hawk)
                return;

            HashTreatSecretAsNonBase64 = true;

            if (CryptUtil.IsNullOrEmpty(HashAlgorithm))
                HashAlgorithm = HashAlgorithm_Default;

            if (CryptUtil.IsNullOrEmpty(HashTimestampFormat))
                HashTimestampFormat = HashTimestampFormat_ISODate;

            if (CryptUtil.IsNullOrEmpty(ExtraHeaders))
            {
                const string HEADER_PLACEHOLDER_TIMESTAMP = "{_Timestamp}";

                // Doubled braces in the interpolated string emit literal placeholders such as
                // {_Nonce}, filled per request later.
                ExtraHeaders = $"Core-SignatureTimeStamp:{HEADER_PLACEHOLDER_TIMESTAMP}\r\nCore-MerchantId:{{UserName}}\r\nCore-RequestId:{{_Nonce}}";

                // Uses HashAlgorithm after its default was applied above, so the digest header and
                // the signature use the same algorithm.
                if(EnableRequestHashing)
                    ExtraHeaders +=$"\r\nContent-Digest:{{_BodyHash_{HashAlgorithm}}}";
            }

            if (EnableRequestHashing)
            {
                if (CryptUtil.IsNullOrEmpty(HashFormatForBody))
                {
                    // Body hash input is the content type, a blank line, then the body.
                    string bodyFormat = PLACEHOLDER_CONTENTTYPE + "\r\n\r\n" + PLACEHOLDER_BODY;

                    HashFormatForBody = bodyFormat;
                }
            }

            if (CryptUtil.IsNullOrEmpty(HashSignatureFormat))
            {
                const string PLACEHOLDER_HEADER_TYPE = "hawk.1.header";

                // One field per line joined by {_NewLine}; without body hashing the body line
                // stays empty, and the final pair of markers ends the string with an empty line.
                HashSignatureFormat = PLACEHOLDER_HEADER_TYPE + NL
                    + PLACEHOLDER_TIMESTAMP + NL
                    + PLACEHOLDER_NONCE + NL
                    + PLACEHOLDER_HTTP_METHOD + NL
                    + PLACEHOLDER_PATH + NL
                    + PLACEHOLDER_HOST + NL
                    + PLACEHOLDER_PORT + NL
                    + (EnableRequestHashing ? "{_BodyHash_" + HashAlgorithm + "}" : "") + NL
                    + NL;
            }
        }
        
        private string HttpConnection_AddHttpSpecificProps(bool showPassword, string connString)
        {
            AddPair(ref connString, PROP_AuthScheme, AuthScheme);

            AddPair(ref connString, PROP_TokenAuthHeader, TokenAuthHeader);
            AddPair(ref connString, PROP_TokenFunction, TokenFunction);
            AddPair(ref connString, PROP_TokenUrl, TokenUrl);
            AddPair(ref connString, PROP_TokenRequestData, TokenRequestData);
            AddPair(ref connString, PROP_TokenRequestHeaders, TokenRequestHeaders);
            AddPair(ref connString, PROP_TokenRequestMethod, TokenRequestMethod);
            AddPair(ref connString, PROP_TokenRequestContentType, TokenRequestContentType);
            AddPair(ref connString, PROP_TokenRequestIsMultiPart, TokenRequestIsMultiPart);
            AddPair(ref connString, PROP_TokenResponseContentFilter, TokenResponseContentFilter);
            AddPair(ref connString, PROP_TokenResponseValueExtractMode, TokenResponseValueExtractMode);
            AddPair(ref connString, PROP_TokenResponseCookie, TokenResponseCookie);
            AddPair(ref connString, PROP_TokenResponseHeader, TokenResponseHeader);


            AddPair(ref connString, PROP_TokenResponseContentType, TokenResponseContentType);

            AddPair(ref connString, PROP_TokenExpirationTimeInSeconds, TokenExpirationTimeInSeconds);

            return connString;
        }


        private void LoadHttpSpecificProps(string connString, System.Collections.Generic.Dictionary<string, string> dict)
        {
            if (dict == null)
                dict = CommonUtil.GetConnectionStringLookup(connString);

            AuthScheme = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_AuthScheme, AuthScheme));

            TokenUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenUrl, TokenUrl));
            TokenAuthHeader = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenAuthHeader, TokenAuthHeader));
            TokenFunction = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenFunction, TokenFunction));

            TokenRequestData = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenRequestData, TokenRequestData));
            TokenRequestHeaders = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenRequestHeaders, TokenRequestHeaders));
            TokenRequestMethod = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenRequestMethod, TokenRequestMethod));

            TokenRequestContentType = CommonUtil.GetSafeEnum<HttpRequestContentType>(CommonUtil.GetConnParameter(dict, PROP_TokenRequestContentType, TokenRequestContentType), TokenRequestContentType);
            TokenRequestIsMultiPart = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(dict, PROP_TokenRequestIsMultiPart, TokenRequestIsMultiPart), false);
            TokenResponseContentFilter = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenResponseContentFilter, TokenResponseContentFilter));
            
            //Extract Mode
            TokenResponseValueExtractMode = CommonUtil.GetSafeEnum<ResponseValueExtractMode>(CommonUtil.GetConnParameter(dict, PROP_TokenResponseValueExtractMode, TokenResponseValueExtractMode), TokenResponseValueExtractMode);

            //Cookie Name
            TokenResponseCookie = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenResponseCookie, TokenResponseCookie));

            //Header Name
            TokenResponseHeader = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(dict, PROP_TokenResponseHeader, TokenResponseHeader));

            //Content Type
            TokenResponseContentType = CommonUtil.GetSafeEnum<HttpResponseContentType>(CommonUtil.GetConnParameter(dict, PROP_TokenResponseContentType, TokenResponseContentType), TokenResponseContentType);

            TokenExpirationTimeInSeconds = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(dict, PROP_TokenExpirationTimeInSeconds, TokenExpirationTimeInSeconds));

        }

        /// <summary>
        /// Works on a clone so the fetched token does not replace this instance's cached token.
        /// Only TokenDynamic is testable; any failure surfaces as an exception from ObtainToken.
        /// </summary>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            HttpConnection clone = (HttpConnection)this.Clone();
            if (CredentialType == CredentialType.TokenDynamic)
            {
                clone.ObtainToken();
            }
            else
                throw new Exception($"Test connection not supported for CredentialType = '{CredentialType}'");
            return new TestConnectionResult(true);
        }

        private string GetHashNounce()
        {
            // Hyphenated GUID text, used as the wsu:Id suffix.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// hasHeader and hasSecurity decide the wrapping: no Header gives Header, Security and
        /// token; Header without Security gives Security and token; both give the token alone.
        /// Custom start and end tags replace the generated Header tags.
        /// </summary>
        private string GetWssSecurityHeader(string envelopePrefix, bool passwordDigest, string userName, string password, bool hasHeader = false, bool hasSecurity = false, string headerStartTag = null, string headerEndTag = null)
        {
            string nonce = Convert.ToBase64String(GetWssNonce());
            // The same created string goes into the digest and the Created element; the receiver
            // needs both to match.
            string created = DateTimeExtensions.ToStringInvariant(DateTime.UtcNow, DefaultTimestampFormat);

            StringBuilder sb = new StringBuilder();
            if (!hasHeader)
            {
                if (string.IsNullOrEmpty(headerStartTag))
                    sb.AppendFormat("<{0}:Header>", envelopePrefix);
                else
                    sb.AppendFormat("{0}", headerStartTag);
            }

            if (!hasHeader || !hasSecurity)
                sb.AppendLine("<wsse:Security " + envelopePrefix + ":mustUnderstand=\"1\" xmlns:wsse=\"" + WSSE_NS + "\" xmlns:wsu=\"" + WSU_NS + "\">");

            sb.AppendFormat("<wsse:UsernameToken wsu:Id=\"UsernameToken-{0}\" xmlns:wsse=\"" + WSSE_NS + "\" xmlns:wsu=\"" + WSU_NS + "\">{1}", GetHashNounce(), HeaderSeparator);
            sb.AppendLine("<wsse:Username>" + XmlHelper.XmlEncode(userName) + "</wsse:Username>");

            if (passwordDigest)
                sb.AppendLine("<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest\">" + GetPasswordDigest(nonce, created, password) + "</wsse:Password>");
            else
                sb.AppendLine("<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\">" + XmlHelper.XmlEncode(password) + "</wsse:Password>");

            sb.AppendLine("<wsse:Nonce EncodingType=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary\">" + nonce + "</wsse:Nonce>");
            sb.AppendLine("<wsu:Created>" + created + "</wsu:Created>");
            sb.AppendLine("</wsse:UsernameToken>");

            if (!hasHeader || !hasSecurity)
                sb.AppendLine("</wsse:Security>");

            if (!hasHeader)
            {
                if (string.IsNullOrEmpty(headerEndTag))
                    sb.AppendFormat("</{0}:Header>", envelopePrefix);
                else
                    sb.AppendFormat("{0}", headerEndTag);
            }

            return sb.ToString();
        }

        internal static string GetPasswordDigest(string nonceBase64, string created, string password)
        {
            return GetPasswordDigest(CryptUtil.ByteArrayFromBase64String(nonceBase64), created, password);
        }

        /// <summary>
        /// Base64(SHA1(nonce bytes + UTF-8 created + UTF-8 password)), the UsernameToken profile
        /// digest; the nonce enters as raw bytes, not its Base64 text.
        /// </summary>
        internal static string GetPasswordDigest(byte[] nonce, string created, string password)
        {
            byte[] createdBytes = Encoding.UTF8.GetBytes(created);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            byte[] buffer = new byte[createdBytes.Length + nonce.Length + passwordBytes.Length];

            Buffer.BlockCopy(nonce, 0, buffer, 0, nonce.Length);
            Buffer.BlockCopy(createdBytes, 0, buffer, nonce.Length, createdBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, buffer, nonce.Length + createdBytes.Length, passwordBytes.Length);

            return Convert.ToBase64String(SHA1.Create().ComputeHash(buffer));
        }

        internal static byte[] GetWssNonce()
        {
            // 16 random bytes, giving 24 Base64 characters.
            byte[] nonce = new byte[16];
            new RNGCryptoServiceProvider().GetBytes(nonce);
            return nonce;
        }

        public bool AfterResponse(WebResponse response)
        {
            return false;
        }

        /// <summary>
        /// Fills placeholders in the outgoing body for every method except GET, and for
        /// body-signing schemes writes the extra headers once the body is known. A null
        /// RequestMethod skips all of it.
        /// </summary>
        public string ModifyRequestBody(string url, string postdata, HttpRequestInfo httpRequestInfo)
        {
            if (httpRequestInfo.RequestMethod != null && httpRequestInfo.RequestMethod.ToLowerInvariant() != "get" && !string.IsNullOrEmpty(postdata))
            {
                //If you want to replace values in body when REST method is not GET 
                //this block looks for some Placeholders in body and replaces them

                postdata = httpRequestInfo.GetBodyFromFile(postdata);
                // For SoapWss the UsernameToken is spliced into the envelope text and the method
                // returns early, so no other body placeholder is replaced.
                if (this.CredentialType == CredentialType.SoapWss)
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.XmlResolver = null; //Addressing XXE (XML external entity injection)
                    xdoc.LoadXml(postdata);
                    XmlNode xmlBody = xdoc.SelectSingleNode("//Body");

                    if (xmlBody == null)
                    {
                        throw new Exception(
                            "<Body> Element not found in XML Request. Please Check Request Parameter for missing \"<Body>xxxx</Body> tag.");
                    }

                    string xmlEnvelope = xdoc.OuterXml;
                    // Holds the envelope's namespace prefix, not the declaration.
                    string xmlDeclaration = string.Empty; //namespace prefix of the envelope

                    bool hasDecl = XmlHelper.HasXmlDeclaration(xdoc);
                    
                    if (hasDecl)
                    {
                        // The prefix is the text between the end of the declaration and the first
                        // ':' in the document, e.g. "<?xml version=\"1.0\"?><soap:Envelope" gives
                        // "soap" after whitespace and '<' are trimmed.
                        int startPos = xmlEnvelope.IndexOf("?>") + 2; 
                        int lenDecl = xmlEnvelope.IndexOf(":", StringComparison.Ordinal) - startPos;
                        xmlDeclaration = xmlEnvelope.Substring(startPos, lenDecl);
                        
                        xmlDeclaration = xmlDeclaration.TrimStart().TrimStart("\r\n<".ToCharArray());
                    }
                    else
                    {
                        // Without a declaration the prefix runs from after the opening '<' to the
                        // first ':', e.g. "<soap:Envelope" gives "soap".
                        xmlDeclaration = xmlEnvelope.Substring(1, xmlEnvelope.IndexOf(":", StringComparison.Ordinal) - 1);
                    }
                    
                    string xmlHeader = string.Empty, xmlNewBody = string.Empty;

                    XmlNode xmlHeaderNode = xdoc.SelectSingleNode("//Header");
                    bool includeHeader = xmlHeaderNode != null;
                    //Empty header element is removed and written again with the security token
                    if (xmlHeaderNode != null)
                    {
                        // An element without "</" is an empty Header; it is removed from the text
                        // and rewritten around the security token below.
                        if (!xmlHeaderNode.OuterXml.Contains("</"))
                        {
                            string newHeaderVal = xmlHeaderNode.OuterXml;
                            // A space means the empty Header carries attributes; its tag is then
                            // kept in xmlHeader so they survive.
                            bool needToFix = newHeaderVal.Contains(" ");
                            includeHeader = false;
                            if (needToFix)
                                xmlEnvelope= RegxHelper.Replace(xmlEnvelope,"<Header.*?>","", true);
                            else
                                xmlEnvelope = RegxHelper.Replace(xmlEnvelope, "<Header[^>]*", "", true);

                            xdoc.XmlResolver = null; //Addressing XXE (XML external entity injection)
                            // Reparsed so xmlEnvelope and xmlBody reflect the removed Header.
                            xdoc.LoadXml(xmlEnvelope);
                            xmlEnvelope = xdoc.OuterXml;
                            xmlBody = xdoc.SelectSingleNode("//Body");

                            if (needToFix)
                            {
                                // Turns the self-closing tag into an opening tag and builds the
                                // matching closing tag, e.g. "<Header xmlns:a=\"b\"/>" gives
                                // "<Header xmlns:a=\"b\">" and "</Header>". IndexOf is taken
                                // before '<' is trimmed, so the one extra character is the space
                                // that TrimEnd removes.
                                xmlHeader = newHeaderVal.Replace("/>", ">");
                                xmlNewBody = "</" + xmlHeader.TrimStart(new char[] { '<' }).Substring(0, xmlHeader.IndexOf(" ")).TrimEnd()+">";
                            }
                        
                        }
                    }

                    // An existing Security element receives only the UsernameToken instead of a
                    // second Security block.
                    bool hasSecurity = false;
                    XmlNode xmlSecurityNode = null;
                    if (includeHeader)
                    {
                        xmlSecurityNode = xmlHeaderNode.SelectSingleNode("//Security");
                        hasSecurity = xmlSecurityNode != null;
                    }

                    string securityHeader = GetWssSecurityHeader(xmlDeclaration, SoapWssPasswordType == SoapWssPasswordType.PasswordDigest, UserName, Password, includeHeader, hasSecurity, xmlHeader, xmlNewBody);

                    // Insertion point: before the closing tag of Security, else before the closing
                    // tag of Header, else right after the first tag following the declaration, or
                    // after the first tag of the document when there is no declaration.
                    int indexBody = -1;
                    if (includeHeader)
                    {
                        if (hasSecurity)
                        {
                            string securityXml = xmlSecurityNode.OuterXml;
                            indexBody = xmlEnvelope.IndexOf(securityXml.Substring(securityXml.LastIndexOf("</", StringComparison.Ordinal)), StringComparison.Ordinal);
                        }
                        else
                        {
                            string headerXml = xmlHeaderNode.OuterXml;
                            int closeTagPos = headerXml.LastIndexOf("</", StringComparison.Ordinal);
                            if (closeTagPos > 0)
                                indexBody = xmlEnvelope.IndexOf(headerXml.Substring(closeTagPos), StringComparison.Ordinal);
                        }
                    }
                    else if (hasDecl)
                    {
                        int startPos = xmlEnvelope.IndexOf("?>") + 2;
                        indexBody = xmlEnvelope.IndexOf(">", startPos, StringComparison.Ordinal) + 1;
                    }
                    else
                    {
                        indexBody = xmlEnvelope.IndexOf(">", StringComparison.Ordinal) + 1;
                    }
                    
                    postdata = xmlEnvelope.Insert(indexBody, securityHeader);
                    return postdata;
                }

                // For token types the hashing branch below runs only when the body holds no
                // {token}; at most one branch of this chain runs.
                if ((this.CredentialType == CredentialType.Token || CredentialType==CredentialType.TokenDynamic) && postdata.Contains(Hash_Token))
                {
                    postdata = postdata.Replace(Hash_Token, this.Token);
                }
                else if (this.CredentialType == CredentialType.PlaceholderAuth)
                {
                    if (postdata.Contains(CommonUtil.NamedPlaceholder_User))
                        postdata = postdata.Replace(CommonUtil.NamedPlaceholder_User, UserName);

                    if (postdata.Contains(CommonUtil.NamedPlaceholder_Pass))
                        postdata = postdata.Replace(CommonUtil.NamedPlaceholder_Pass, Password);
                }
                else if (this.CredentialType == CredentialType.HashSignature || this.EnableRequestHashing)
                {
                    // replaceWithSecret holds the signature from the latest ReplaceExtraHeaders
                    // call on this instance; if none was computed the placeholder becomes empty.
                    if (postdata.Contains(PLACEHOLDER_SIGNATURE))
                        postdata = ReplaceSignaturePlaceholder(postdata, PLACEHOLDER_SIGNATURE, replaceWithSecret, false, true);
                    else if (postdata.Contains(PLACEHOLDER_SIGNATURE_HEX))
                        postdata = ReplaceSignaturePlaceholder(postdata, PLACEHOLDER_SIGNATURE_HEX, replaceWithSecret, false, true);

                    if (postdata.Contains(PLACEHOLDER_TIMESTAMP))
                        postdata = ReplaceSignaturePlaceholder(postdata, PLACEHOLDER_TIMESTAMP, Hash_TimestampVal, true, true);
                    if (postdata.Contains(PLACEHOLDER_NONCE))
                        postdata = ReplaceSignaturePlaceholder(postdata, PLACEHOLDER_NONCE, Hash_NonceVal, true, true);
                    if (postdata.Contains(CommonUtil.NamedPlaceholder_User))
                        postdata = ReplaceSignaturePlaceholder(postdata, CommonUtil.NamedPlaceholder_User, this.UserName, true, true);

                    // Body-signing schemes write the extra headers here, with updateIfExists so
                    // values set earlier are overwritten.
                    if (IsHashSignatureBased(""))
                        AddExtraHeaders(httpRequestInfo, url, ExtraHeaders, postdata, true, null);
                }
            }
            else if (httpRequestInfo.RequestMethod != null && httpRequestInfo.RequestMethod.ToLowerInvariant() != "get" && string.IsNullOrEmpty(postdata) && IsHashSignatureBased(""))
            {
                // With no body here, AddExtraHeaders falls back to the request's RequestData for
                // the signature.
                AddExtraHeaders(httpRequestInfo, url, ExtraHeaders, postdata, true, null);
            }
            return postdata;
        }

        public bool DisableCustomUrl { get; private set; }

        public void BeforeResponse(WebRequest request)
        {
        }

        /// <summary>
        /// TokenFunction is a template around the token, e.g. "Bearer-{token}" with token "abc"
        /// gives "Bearer-abc"; an empty function keeps the token as is.
        /// </summary>
        private string ApplyTokenFunction(string token)
        {
            if (string.IsNullOrEmpty(TokenFunction))
                return token;

            return StringHelper.ReplacePlaceHoldersDirectOnly(TokenFunction.Replace(CommonUtil.NamedPlaceholder_User, UserName).Replace(Hash_Token, token), (DateTimeConversionArg)null);
        }

        public WebRequest CreateWebRequest()
        {
            return CreateWebRequest(this.Url, true, null, false);
        }

        public WebRequest CreateWebRequest(string url, HttpRequestInfo httpRequestInfo)
        {
            bool isTokenRequest = false;
            if (httpRequestInfo != null)
                isTokenRequest = httpRequestInfo.ForMetaUrl;

            return CreateWebRequest(url, true, httpRequestInfo, isTokenRequest);
        }
        
        string replaceWithSecret = null;
        string Hash_TimestampVal = null,Hash_NonceVal=null;

        /// <summary>
        /// Timestamp and nonce are cleared per request and created lazily on first use, so headers,
        /// signature input and body of one request share the same values. They live in fields
        /// because ModifyRequestBody reads them again instead of creating new ones.
        /// </summary>
        private WebRequest CreateWebRequest(string url,  bool shouldLogin, HttpRequestInfo httpRequestInfo, bool forTokenRequest=false)
        {

            Hash_NonceVal = null;
            Hash_TimestampVal = null;
            if (string.IsNullOrEmpty(url)) url = this.Url;
            WebRequest webRequest;

            if (this.CredentialType == CredentialType.Token || CredentialType==CredentialType.TokenJwt ||
                this.CredentialType == CredentialType.TokenDynamic)
            {

                bool tokenAlreadyObtained = false;
                // A {token} in the URL triggers a fetch for TokenDynamic and TokenJwt; for Token
                // the current Token value is substituted.
                if (url != null && url.Contains(Hash_Token))
                {
                    if (CredentialType == CredentialType.TokenDynamic || CredentialType == CredentialType.TokenJwt)
                    {
                        ObtainToken();
                        tokenAlreadyObtained = true;
                    }

                    url = url.Replace(Hash_Token, this.Token);
                }
                
                if (httpRequestInfo != null)
                {

                    // A fetch happens here only when headers use {token} and the URL did not
                    // already trigger one.
                    if (httpRequestInfo.GetOriginalRequestHeaders().Contains(Hash_Token))
                    {
                        //Call Login Url Only if Hash_Token is used otherwise when dynamic token is no used there is no need
                        if (!tokenAlreadyObtained)
                            if (CredentialType == CredentialType.TokenDynamic || CredentialType == CredentialType.TokenJwt)
                                ObtainToken();
                            
                       // Headers are rewritten through their raw CRLF form so every {token}
                       // occurrence gets the token.
                       httpRequestInfo.SetRequestHeadersRaw(httpRequestInfo.GetRequestHeadersRaw(HeaderSeparator).Replace(Hash_Token, this.Token), HeaderSeparator, false, false);
                    }
                }
            }
            
            SetSslVersion(SslVersion, ref httpRequestInfo);

            // Requests flagged ForMetaUrl keep the URL they were given; all others go through
            // AddEndpointIfNeeded, which receives this method back as its request callback.
            if (!forTokenRequest) 
                url = AddEndpointIfNeeded(url, new HttpConnectionBase.MetaRequestDelegate(CreateWebRequest));

            webRequest = WebUtil.CreateSecureWebRequest(url, httpRequestInfo);
            // Milliseconds; the 100000 default equals the HttpWebRequest default of 100 seconds.
            webRequest.Timeout = this.Timeout;

            if (this.CredentialType == CredentialType.Basic)
            {
                // set basic credential through header; 
                string authInfo;
                authInfo = UserName + ":" + Password;
                // Encoding.Default depends on the runtime and machine, so non-ASCII user names or
                // passwords may encode differently across hosts.
                authInfo = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(authInfo));
                webRequest.Headers.Add("Authorization", $"Basic {authInfo}");
            }
            else if (this.CredentialType == CredentialType.Digest)
            { //Digest Support, need NetworkCredential with username and password
                CredentialCache n = new CredentialCache();
                Uri uri = new Uri(url);
                // Digest credentials are registered for the authority and for the full URL so
                // CredentialCache finds them by either prefix; PreAuthenticate lets later requests
                // send the header without waiting for a challenge.
                n.Add(new Uri(uri.GetLeftPart(UriPartial.Authority)), "Digest", new NetworkCredential(this.UserName, this.Password));
                n.Add(uri, "Digest", new NetworkCredential(this.UserName, this.Password));
                webRequest.PreAuthenticate = true;
                webRequest.Credentials = n;
            }
            else if (this.CredentialType == CredentialType.SoapWss)
            {
                if (this.CredentialType == CredentialType.SoapWss && httpRequestInfo != null)
                {
                    // An empty quoted SOAPAction is added only when the caller gave none, since
                    // SOAP 1.1 over HTTP expects the header to be present.
                    if (!httpRequestInfo.HeaderExists("SOAPAction"))
                        webRequest.Headers.Add("SOAPAction", "\"\"");
                    if (String.IsNullOrEmpty(httpRequestInfo.RequestContentType))
                        if (httpRequestInfo.RequestContentTypeCode == HttpRequestContentType.ApplicationJson)
                            webRequest.ContentType = "text/json";
                }
            }
            else if (this.CredentialType == CredentialType.Token)
            {
                Token = ApplyTokenFunction(this.Password);
                SetAuthenticationHeader(Token, webRequest, httpRequestInfo);
            }
            else if (this.CredentialType == CredentialType.TokenJwt || this.CredentialType == CredentialType.TokenDynamic)
            {
                ObtainToken();
                SetAuthenticationHeader(Token, webRequest, httpRequestInfo);
            }
            else if (this.CredentialType == CredentialType.Windows)
            {
                webRequest.Credentials = CommonUtil.GetCredentialsForWindows();
            }
            else if ((this.CredentialType == CredentialType.NTLM) || (this.CredentialType == CredentialType.Kerberos))
            {
                webRequest.Credentials =   CommonUtil.GetCredentials(this.UserName, this.Password); 
            }
            else if (this.CredentialType == CredentialType.Hawk)
            {
                // Hawk defaults are filled at request time and only into properties that are still
                // empty; they stay set on the instance afterwards.
                SetDefaultValuesForTokenCredentialType();
            }

            string method = "";
            bool isMultiParts = false;
            if (httpRequestInfo != null)
            {
                method = httpRequestInfo.RequestMethod;
                isMultiParts = httpRequestInfo.IsMultiPart;
            }

            // When the signature covers the body, extra headers are deferred to ModifyRequestBody
            // where the body is known; GET and HEAD never defer.
            if (!IsHashSignatureBased(method))
                AddExtraHeaders(webRequest, this.ExtraHeaders, method,isMultiParts);
            
            //Client Cert Support
            SetClientCertificate(webRequest);
            
            //Proxy Support
            SetWebRequestProxy(webRequest, httpRequestInfo);

            return webRequest;
        }

        /// <summary>
        /// Serialises token refresh, so concurrent calls on this instance, and on clones sharing
        /// the same lock object, do not fetch at the same time. A cached token is reused until it
        /// ages out. TokenJwt tokens are built locally; every other type calls TokenUrl.
        /// </summary>
        private void ObtainToken()
        {
            lock (_lock)
            {
                // Check if the token has expired and thus should be fetched again
                if (!string.IsNullOrEmpty(Token))
                {
                    // Expiry rules: 0 keeps the first token for the life of the instance, a
                    // negative value skips this check so a new token is fetched on every call, and
                    // an empty Token always forces a fetch.
                    if (TokenExpirationTimeInSeconds >= 0)
                    {
                        var delay = TokenExpirationTimeInSeconds;
                        if (delay == 0) return;
                        // Refreshes early: 3600 becomes 3420 seconds, while 300 or less is used
                        // unchanged.
                        if (delay > 300)
                            delay -= 180; //1 hour become 1 hour minus 3 minutes(180 seconds)

                        // Compared with local time, as TokenIssueDate is stamped with DateTime.Now
                        // below; both must stay on the same clock.
                        if ((DateTime.Now - TokenIssueDate).TotalSeconds < delay)
                            return;
                    }
                }

                if (CredentialType == CredentialType.TokenJwt)
                {
                    Token = GetJwtForToken();
                    TokenIssueDate = DateTime.Now;
                    return;
                }

                HttpRequestInfo tokenRequestInfo = CreateTokenHttpRequestInfo();

                // Set-Cookie is routed to the external callback so cookie extraction and cookie
                // retention can see it.
                if (TokenResponseValueExtractMode == ResponseValueExtractMode.Cookie || RetainCookies)  //Prepare for Cookie extract
                {
                    tokenRequestInfo.ResponseHeaderMappings = new List<KeyValueMapping> { new KeyValueMapping() { Key = "Set-Cookie",
                        Target = KeyValueMapping.TARGET_EXTERNAL_FUNC
                    } };
                }

                // Login calls use ExtraHeadersForLogin when set, otherwise ExtraHeaders, and are
                // signed with HashSignatureFormatForLogin; an empty login format falls back to
                // HashSignatureFormat inside GetSignature.
                AddExtraHeaders(tokenRequestInfo, tokenRequestInfo.RequestUrl, string.IsNullOrEmpty(ExtraHeadersForLogin)? ExtraHeaders : ExtraHeadersForLogin, null, false,HashSignatureFormatForLogin);

                // The cookie container is passed by name; getVariableValue resolves only this
                // name, to _cookieContainer, and returns null for any other.
                string cookieContainerVariable = "__TokenCookieContainer";
                Func<string, object> getVariableValue = (name) => name == cookieContainerVariable ? (object)_cookieContainer : null;
                Action<string, object> onResponseValue = (key, value) => { };

                if (RetainCookies)
                    tokenRequestInfo.CookieContainer = cookieContainerVariable;

                string token = WebUtil.GetResponseText(FileValueAccessMode.DirectPath, tokenRequestInfo.RequestUrl, "", "", null, getVariableValue, tokenRequestInfo, onResponseValue);

                // Order matters: the raw response text is stored first, header or cookie
                // extraction may then replace it, and TokenFunction is applied last to whichever
                // value remains.
                Token = token;
                TokenIssueDate = DateTime.Now;

                ExtractTokenFromResponse(tokenRequestInfo);
                Extract_ResponseKeys(tokenRequestInfo);

                Token = ApplyTokenFunction(Token);
            }

        }


        private void ExtractTokenFromResponse(HttpRequestInfo httpRequestInfo)
        {
            if (TokenResponseValueExtractMode == ResponseValueExtractMode.Header ||
                TokenResponseValueExtractMode == ResponseValueExtractMode.Cookie)
            {
                string extractedValue = "";

                Action<string, object> FuncAction = (key, value) =>
                {
                    if (value != null)
                        extractedValue = value.ToString();
                };

                Action<string, object> FuncActionCookie = (key, value) =>
                {
                    if (value == null)
                        return;

                    var val = value as Cookie;
                    if (val != null)
                        extractedValue = val.Value;
                    else
                        extractedValue = value.ToString();
                };

                if (TokenResponseValueExtractMode == ResponseValueExtractMode.Cookie)
                {
                    httpRequestInfo.ResponseHeaderMappings = new List<KeyValueMapping> { new KeyValueMapping() { Key = "Set-Cookie",
                        Target = KeyValueMapping.TARGET_EXTERNAL_FUNC
                    } };
                    string responseCookieVal = WebUtil.SerializeKeyValue(TokenResponseCookie, "TokenFromCookie", true);
                    WebUtil.ProcessResponseCookies( httpRequestInfo,responseCookieVal, Logger, FuncActionCookie);
                }
                
                if (TokenResponseValueExtractMode == ResponseValueExtractMode.Header)
                {
                    string responseHeaderVal = WebUtil.SerializeKeyValue(TokenResponseHeader, "TokenFromHeader", true);
                    WebUtil.ProcessResponseHeaders( httpRequestInfo, responseHeaderVal, Logger, FuncAction);
                }

                // In Header or Cookie mode the token is overwritten even when nothing matched,
                // which leaves it empty.
                Token = extractedValue;
            }
        }

        private void Extract_ResponseKeys(HttpRequestInfo httpRequestInfo)
        {
            if (RetainCookies)
            {
                Cookies = httpRequestInfo.ResponseHeaders["Set-Cookie"];
            }
        }

        private string ReplaceSpecialPlaceholders(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
                return cmd;

            // Strings without '{' cannot hold placeholders.
            if (!cmd.Contains("{"))
                return cmd;

            return cmd.Replace(CommonUtil.NamedPlaceholder_User, UserName).Replace(CommonUtil.NamedPlaceholder_Pass, Password);
        }

        /// <summary>
        /// Headers go onto RequestObject when it already exists, otherwise onto the request info;
        /// content type falls back to the type code and body to RequestData.
        /// </summary>
        protected void AddExtraHeaders(HttpRequestInfo request, string url, string headers, string body = null, bool updateIfExists = false, string sigFormat = null)
        {
            if (request == null || string.IsNullOrEmpty(headers))
                return;

            string method = request.RequestMethod;
            if (string.IsNullOrEmpty(url))
                url = Url;

            string contentType = request.RequestContentType;
            if (contentType == null)
                contentType = WebUtil.ToContentType(request.RequestContentTypeCode);

            if (body == null)
                body = request.RequestData;

            headers = ReplaceExtraHeaders(url, headers, method, body, contentType, sigFormat, request.IsMultiPart);

            if (request.RequestObject == null)
            {
                SetRequestHeadersRaw(request, headers, updateIfExists);
                return;
            }

            SetRequestHeadersRaw(request.RequestObject, headers, updateIfExists);
        }

        /// <summary>
        /// Used before the body is known, so no body is passed.
        /// </summary>
        protected void AddExtraHeaders(WebRequest request, string headers, string method, bool isBodyFromFile)
        {
            if (request == null || string.IsNullOrEmpty(headers))
                return;

            if (string.IsNullOrEmpty(method))
                method = request.Method;

            string url = request.RequestUri.ToString();
            if (string.IsNullOrEmpty(url))
                url = Url;

            headers = ReplaceExtraHeaders(url, headers, method, null, null, null, isBodyFromFile);
            SetRequestHeadersRaw(request, headers, false);
        }

        /// <summary>
        /// Fills header placeholders and, unless deferred, the signature; the signature is also
        /// kept in replaceWithSecret for body placeholders.
        /// </summary>
        protected string ReplaceExtraHeaders(string url, string headers, string method, string body, string contenttype, string sigFormat = null, bool isBodyFromFile = false)
        {
            if (string.IsNullOrEmpty(method))
                method = "GET";

            bool skipSignature;
            // Case-sensitive here, unlike IsHashSignatureBased; GET and HEAD never sign a body.
            if (method == "GET" || method == "HEAD")
            {
                body = null;
                skipSignature = false;
            }
            else if (body == null && IsHashSignatureBased(""))
            {
                //Body not known yet, signature is calculated later when body is available
                skipSignature = true;
            }
            else
            {
                skipSignature = false;
            }

            headers = ReplaceNonSignatureExtraHeaders(url, method, headers, body, contenttype, false, isBodyFromFile);

            // Only one signature form is filled per call; {_Signature} wins when both appear.
            if (!skipSignature && headers.Contains(PLACEHOLDER_SIGNATURE))
            {
                replaceWithSecret = GetSignature(url, method, body, contenttype, false, sigFormat, isBodyFromFile);
                headers = ReplaceSignaturePlaceholder(headers, PLACEHOLDER_SIGNATURE, replaceWithSecret, false, true);
            }
            else if (!skipSignature && headers.Contains(PLACEHOLDER_SIGNATURE_HEX))
            {
                replaceWithSecret = GetSignature(url, method, body, contenttype, true, sigFormat, isBodyFromFile);
                headers = ReplaceSignaturePlaceholder(headers, PLACEHOLDER_SIGNATURE_HEX, replaceWithSecret, false, true);
            }

            return headers;
        }

        /// <summary>
        /// True when the signature format covers the body, through {_Body} or a body-hash
        /// placeholder. GET and HEAD, in any case, are never body-based; an empty method skips that
        /// check.
        /// </summary>
        private bool IsHashSignatureBased(string method = "")
        {
            if (!string.IsNullOrEmpty(method))
            {
                method = method.ToUpperInvariant();
                if (method == "GET" || method == "HEAD")
                    return false;
            }

            if (HashSignatureFormat != null)
            {
                if (!HashSignatureFormat.Contains(PLACEHOLDER_BODY))
                    return RegxHelper.IsMatch(HashSignatureFormat, BODY_HASH_REGEX);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Also builds the signature input, so the order of replacements is part of the signing
        /// contract: inserted values are not rescanned for placeholders handled before them, but
        /// can still match ones handled after.
        /// </summary>
        public string ReplaceNonSignatureExtraHeaders(string url, string method, string str, string body, string contenttype, bool allowPassReplace = false, bool isBodyFromFile = false)
        {
            if (Hash_TimestampVal == null)
                Hash_TimestampVal = GetHashTimestampValue();

            if (Hash_NonceVal == null)
                Hash_NonceVal = GetHashNonceValue();

            if (str.Contains(CommonUtil.NamedPlaceholder_User))
                str = ReplaceSignaturePlaceholder(str, CommonUtil.NamedPlaceholder_User, UserName, true, true);

            // The password is substituted only when building the signature input, never in header
            // text.
            if (allowPassReplace && str.Contains(CommonUtil.NamedPlaceholder_Pass))
                str = ReplaceSignaturePlaceholder(str, CommonUtil.NamedPlaceholder_Pass, Password, true, true);

            if (str.Contains(Hash_Token))
                str = str.Replace(Hash_Token, Token);

            if (str.Contains(PLACEHOLDER_TIMESTAMP))
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_TIMESTAMP, Hash_TimestampVal, true, true);

            if (str.Contains(PLACEHOLDER_HTTP_METHOD))
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_HTTP_METHOD, method, true, true);

            if (str.Contains(PLACEHOLDER_NONCE))
                str = str.Replace(PLACEHOLDER_NONCE, Hash_NonceVal);

            if (str.Contains(PLACEHOLDER_QUERYSTRING))
            {
                Uri uri = new Uri(url);
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_QUERYSTRING, WebUtil.GetUrlQueryString(uri, true), true, true);
            }

            if (str.Contains(PLACEHOLDER_CANON_QUERY_PARAMS_SORTED))
            {
                string canonicalParams = WebUtil.GetQueryStringParamsCanonical(url, true);
                str = str.Replace(PLACEHOLDER_CANON_QUERY_PARAMS_SORTED, canonicalParams);
            }

            if (str.Contains(PLACEHOLDER_HOST_FULL))
            {
                Uri uri = new Uri(url);
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_HOST_FULL, uri.Host, true, true);
            }

            if (str.Contains(PLACEHOLDER_HOST))
            {
                Uri uri = new Uri(url);
                string host = uri.Host;
                string hostWithoutPort = host.IndexOf(':') > 0 ? host.Substring(0, host.IndexOf(':')) : host;
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_HOST, hostWithoutPort, true, true);
            }

            if (str.Contains(PLACEHOLDER_PATH))
            {
                Uri uri = new Uri(url);
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_PATH, uri.PathAndQuery, true, true);
            }

            if (str.Contains(PLACEHOLDER_PORT))
            {
                Uri uri = new Uri(url);
                // Uri.Port returns the scheme default when the URL has none, e.g. 443 for https
                // and 80 for http.
                string port = uri.Port.ToString();
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_PORT, port, true, true);
            }

            if (str.Contains(PLACEHOLDER_CONTENTTYPE))
            {
                if (method == "GET" || method == "HEAD")
                {
                    // For GET and HEAD the content type is dropped together with a preceding
                    // {_NewLine}; for other methods an empty content type leaves the placeholder
                    // in place.
                    str = str.Replace(NL + PLACEHOLDER_CONTENTTYPE, "");
                    str = str.Replace(PLACEHOLDER_CONTENTTYPE, "");
                }
                else if (!string.IsNullOrEmpty(contenttype))
                {
                    str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_CONTENTTYPE, contenttype, true, true);
                }
            }

            if (str.Contains(PLACEHOLDER_CONTENTTYPE_RAW))
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_CONTENTTYPE_RAW, contenttype, true, true);

            Func<string, string> bodyFormatter = null;
            // Hawk with body hashing hashes HashFormatForBody filled with content type and body,
            // not the raw body.
            if (CredentialType == CredentialType.Hawk && EnableRequestHashing)
                bodyFormatter = (bodyText) => FormatBodyForHash(bodyText, contenttype);

            str = ReplaceBodyHashPlaceholder(method, str, body, isBodyFromFile, bodyFormatter);
            // Body text, braces and newlines are inserted after URL parts and body hash, so those
            // steps never see them.
            str = ReplaceUrlPart(str, url);

            if (str.Contains(PLACEHOLDER_BODY))
            {
                if (isBodyFromFile && !CryptUtil.IsNullOrEmpty(body))
                {
                    string bodyText = ReadBodyFromFile(body);
                    str = str.Replace(PLACEHOLDER_BODY, bodyText);
                }
                else
                {
                    // A null body removes the placeholder, since string.Replace treats a null
                    // replacement as empty.
                    str = str.Replace(PLACEHOLDER_BODY, body);
                }
            }

            // Literal braces are emitted late so they cannot combine with surrounding text into
            // placeholders handled earlier.
            if (str.Contains(PLACEHOLDER_CURLY_CLOSE))
                str = str.Replace(PLACEHOLDER_CURLY_CLOSE, "}");

            if (str.Contains(PLACEHOLDER_CURLY_OPEN))
                str = str.Replace(PLACEHOLDER_CURLY_OPEN, "{");

            // {_NewLine} becomes a bare LF, not CRLF.
            if (str.Contains(NL))
                str = str.Replace(NL, "\n");

            if (str.Contains(PLACEHOLDER_ABSOLUTE_PATH))
            {
                Uri uri = new Uri(url);
                str = ReplaceSignaturePlaceholder(str, PLACEHOLDER_ABSOLUTE_PATH, uri.AbsolutePath, true, true);
            }

            return str;
        }

        /// <summary>
        /// A leading '@' marks a file path; when the rest is not a local path the input is returned
        /// unchanged, '@' included.
        /// </summary>
        protected static string ReadBodyFromFile(string body)
        {
            string filePath = body.TrimStart("@".ToCharArray());
            string content = body;
            if (FileHelper.IsLocalPath(filePath))
                content = FileHelper.ReadAllText(filePath, false);

            return content;
        }

        /// <summary>
        /// Supports ~lower and ~urlenc variants, e.g. {_HTTPMethod~lower} with "POST" gives "post".
        /// Only one variant is applied per call, lower first, before the plain form; a null value
        /// becomes empty.
        /// </summary>
        protected static string ReplaceSignaturePlaceholder(string orginal, string placeholder, string replaceWith, bool searchForLowerCase = true, bool searchForUrlEnc = true)
        {
            if (replaceWith == null)
                replaceWith = string.Empty;

            if (searchForLowerCase && orginal.Contains(placeholder + PLACEHOLDER_SUFFIX_LOWER))
            {
                orginal = orginal.Replace(placeholder + PLACEHOLDER_SUFFIX_LOWER, replaceWith.ToLowerInvariant());
            }
            else if (searchForUrlEnc && orginal.Contains(placeholder + PLACEHOLDER_SUFFIX_URLENC))
            {
                orginal = orginal.Replace(placeholder + PLACEHOLDER_SUFFIX_URLENC, WebUtil.UrlEncode(replaceWith, false));
            }

            orginal = orginal.Replace(placeholder, replaceWith);
            return orginal;
        }

        /// <summary>
        /// {_UrlRegex:expr} inserts what the expression extracts from the URL;
        /// {_UrlPart:dir,count[,skip]} picks '/'-separated segments of the URL without its query.
        /// </summary>
        public static string ReplaceUrlPart(string stringToUpdate, string url)
        {
            if (!stringToUpdate.Contains(URL_PLACEHOLDER_PREFIX))
                return stringToUpdate;

            if (stringToUpdate.Contains(URL_REGEX_PLACEHOLDER_PREFIX))
            {
                MatchCollection matches = RegxHelper.GetRegxMatchAll(stringToUpdate, URL_REGEX_PLACEHOLDER_PATTERN, true);
                if (matches == null || matches.Count <= 0)
                    return stringToUpdate;

                foreach (Match match in matches)
                {
                    string placeholder = match.Value;
                    string expression = match.Groups["expr"].Value;
                    string value = RegxHelper.GetRegxMatchExtended(url, expression, false, HeaderSeparator, false);
                    stringToUpdate = ReplaceSignaturePlaceholder(stringToUpdate, placeholder, value, true, true);
                }
            }

            if (RegxHelper.IsMatch(stringToUpdate, URL_PART_PLACEHOLDER_PATTERN))
            {
                MatchCollection matches = RegxHelper.GetRegxMatchAll(stringToUpdate, URL_PART_PLACEHOLDER_PATTERN, true);
                if (matches == null || matches.Count <= 0)
                    return stringToUpdate;

                Uri uri = new Uri(url);
                char[] separator = new char[] { '/' };
                // A trailing '/' is dropped before splitting so it adds no empty last segment.
                string[] segments = WebUtil.AbsoluteUriExcludingQuery(uri).TrimEnd(separator).Split(separator);

                foreach (Match match in matches)
                {
                    string placeholder = match.Value;
                    string direction = match.Groups["dir"].Value;
                    int count = Convert.ToInt32(match.Groups["count"].Value);
                    string skip = match.Groups["skip"].Value;

                    // count is 1-based from the chosen end; more segments than exist throws here,
                    // and 0 indexes -1 and throws below.
                    if (count > segments.Length)
                        throw new Exception("Invalid url part placeholder " + placeholder + ". Number of url segments is " + segments.Length.ToString());

                    // With segments [a,b,c,d,e,f]: left,4 gives d; left,4,-1 gives d/e, appending
                    // up to but not including the last one; left,4,0 gives d/e/f.
                    if (direction == "left")
                    {
                        string part = string.Empty;
                        part = segments[count - 1];
                        int skipCount = 0;
                        if (!string.IsNullOrEmpty(skip))
                        {
                            skipCount = Convert.ToInt32(skip) * -1;
                            for (int i = count; i < segments.Length - skipCount; i++)
                            {
                                if (string.IsNullOrEmpty(part))
                                    part = segments[i];
                                else
                                    part = part + "/" + segments[i];
                            }
                        }
                        stringToUpdate = ReplaceSignaturePlaceholder(stringToUpdate, placeholder, part, true, true);
                    }
                    else
                    {
                        // With segments [a,b,c,d,e,f]: right,1 gives f; right,1,-4 prepends back
                        // down to index 3, giving d/e/f.
                        string part = segments[segments.Length - count];
                        int startIndex = 0;
                        if (!string.IsNullOrEmpty(skip))
                        {
                            startIndex = Convert.ToInt32(skip) * -1;
                            for (int i = segments.Length - count - 1; i >= startIndex - 1; i--)
                            {
                                part = segments[i] + "/" + part;
                            }
                        }
                        stringToUpdate = ReplaceSignaturePlaceholder(stringToUpdate, placeholder, part, true, true);
                    }
                }
            }

            return stringToUpdate;
        }

        private string FormatBodyForHash(string body, string contentType)
        {
            return HashFormatForBody.Replace(PLACEHOLDER_CONTENTTYPE, contentType).Replace(PLACEHOLDER_BODY, body);
        }

        /// <summary>
        /// Handles only the first body-hash placeholder in str.
        /// </summary>
        private string ReplaceBodyHashPlaceholder(string method, string str, string body, bool isBodyFromFile, Func<string, string> bodyFormatter = null)
        {
            if (RegxHelper.IsMatch(str, BODY_HASH_REGEX))
            {
                Match match = RegxHelper.GetRegxMatchAll(str, BODY_HASH_REGEX, true)[0];
                string placeholder = match.Value;
                string mode = match.Groups["mode"].Value;
                bool alwaysHash = mode == BODY_HASH_MODE_ALWAYS;
                bool optionalHash = mode == BODY_HASH_MODE_OPTIONAL;

                // GET and HEAD drop the placeholder and a preceding {_NewLine} unless the mode is
                // ~always or ~optional.
                if (method != null && (method == "GET" || method == "HEAD") && !alwaysHash && !optionalHash)
                {
                    str = str.Replace(NL + placeholder, "");
                    str = str.Replace(placeholder, "");
                    return str;
                }

                if (string.IsNullOrEmpty(body))
                    body = "";

                string hash;
                // An unmatched group reports Index 0, and a matched ~hex always sits after
                // "{_BodyHash", so Index > 0 means the flag is present.
                bool hex = match.Groups["hex"].Index > 0;
                if (isBodyFromFile && !CryptUtil.IsNullOrEmpty(body))
                {
                    string bodyText = ReadBodyFromFile(body);
                    if (string.IsNullOrEmpty(body) & optionalHash)
                    {
                        hash = string.Empty;
                    }
                    else
                    {
                        if (bodyFormatter != null)
                            bodyText = bodyFormatter(bodyText);
                        hash = CryptUtil.GetHash(bodyText, match.Groups["algo"].Value, hex, false);
                    }
                }
                else if (string.IsNullOrEmpty(body) & optionalHash)
                {
                    hash = string.Empty;
                }
                else
                {
                    if (bodyFormatter != null)
                        body = bodyFormatter(body);
                    hash = CryptUtil.GetHash(body, match.Groups["algo"].Value, hex, false);
                }

                // For ~optional, a non-empty hash keeps [[...]] sections and removes only the
                // markers; an empty body removes each section whole, e.g.
                // "a[[,h={_BodyHash~optional_SHA256}]]" becomes "a". Sections cannot contain ']'.
                if (optionalHash && !string.IsNullOrEmpty(hash))
                    str = RegxHelper.Replace(str, OPTIONAL_SECTION_MARKERS_REGEX, "", true);
                else if (optionalHash && string.IsNullOrEmpty(hash))
                    str = RegxHelper.Replace(str, OPTIONAL_SECTION_REGEX, "", true);

                str = str.Replace(placeholder, hash);
            }

            return str;
        }

        protected string GetSignature(string url, string method, string body, string contenttype, bool hex = false, string sigFormat = null, bool isBodyFromFile = false)
        {
            if (string.IsNullOrEmpty(sigFormat))
                sigFormat = HashSignatureFormat;

            // The signature input is the format with every non-signature placeholder filled, the
            // password placeholder included.
            string input = ReplaceNonSignatureExtraHeaders(url, method, sigFormat, body, contenttype, true, isBodyFromFile);
            // The HMAC key is Password unless HashSignWithApiKey, which uses UserName.
            string secret = Password;
            if (HashSignWithApiKey)
                secret = UserName;

            return CryptUtil.GetHmac(secret, input, HashAlgorithm, hex, false, HashTreatSecretAsNonBase64, HashDoNotSign);
        }

        private string GetHashTimestampValue()
        {
            string format = DefaultTimestampFormat;
            if (!string.IsNullOrEmpty(HashTimestampFormat))
                format = HashTimestampFormat;

            // The Hawk default ISO format string is treated as a marker for Unix seconds rather
            // than used as a pattern.
            if (format == HashTimestampFormat_Unix || format == HashTimestampFormat_ISODate)
                return WebUtil.DateTimeToUnixEpochTimestamp(DateTime.UtcNow, false).ToString();

            if (format == HashTimestampFormat_UnixMs || format == HashTimestampFormat_UnixMilliseconds)
                return WebUtil.DateTimeToUnixEpochTimestamp(DateTime.UtcNow, true).ToString();

            // Any other value is a .NET custom format applied to UTC with the invariant culture;
            // in the default, T and Z are literal characters.
            return DateTime.UtcNow.ToString(format, CultureInfo.InvariantCulture);
        }

        private string GetHashNonceValue()
        {
            // "N" gives 32 hex digits without hyphens.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// An AuthScheme containing a space is used as given, otherwise a space is appended. With
        /// no scheme and a token without spaces, "Bearer " is used; "none" sends the bare token. A
        /// {token} in the scheme makes it a full template, e.g. "Token key={token}" gives "Token
        /// key=abc".
        /// </summary>
        private void SetAuthenticationHeader(string token, WebRequest webRequest, HttpRequestInfo httpRequestInfo)
        {
            string scheme = string.Empty;
            if (!string.IsNullOrEmpty(AuthScheme) && AuthScheme.Contains(" "))
                scheme = AuthScheme;
            else
                scheme = AuthScheme + " ";

            if (string.IsNullOrEmpty(scheme.Trim()) && !token.Contains(" "))
                scheme = "Bearer ";

            if (AuthScheme.ToLowerInvariant() == "none")
                scheme = "";

            string headerValue = scheme + token;
            if (scheme != null && scheme.Contains(Hash_Token))
                headerValue = scheme.Replace(Hash_Token, token);

            string headerName = "Authorization";
            // TokenAuthHeader renames the header only for token credential types.
            if (CredentialType == CredentialType.TokenDynamic || CredentialType == CredentialType.Token || CredentialType == CredentialType.TokenJwt)
            {
                if (!string.IsNullOrEmpty(TokenAuthHeader))
                    headerName = TokenAuthHeader;
            }

            webRequest.Headers.Add(headerName, headerValue);

            // With TokenAuthHeader "Cookie" the value is also stored in the request info headers.
            if (httpRequestInfo != null && TokenAuthHeader != null && TokenAuthHeader.Equals("Cookie", StringComparison.OrdinalIgnoreCase))
                httpRequestInfo.AddOrUpdateHeader(TokenAuthHeader, headerValue, Hash_Token);

            // Only TokenDynamic with RetainCookies attaches the shared container, so cookies set
            // during the token call reach the API call.
            if (httpRequestInfo != null && CredentialType == CredentialType.TokenDynamic && RetainCookies)
                WebUtil.SetCookieContainer(webRequest, ref _cookieContainer);
        }

        /// <summary>
        /// JwtAlgo's name is both the "alg" header value and the algorithm name passed to GetHmac;
        /// Password is the key.
        /// </summary>
        private string GetJwtForToken()
        {
            Dictionary<string, string> header = new Dictionary<string, string>()
            {
                { "typ", "JWT" },
                { "alg", JwtAlgo.ToString() }
            };

            int expiresInSeconds = TokenExpirationTimeInSeconds;
            // A negative setting means refresh on every call, which gives no lifetime of its own,
            // so the token gets 300 seconds.
            if (expiresInSeconds < 0)
                expiresInSeconds = 300;

            int[] dates = WebUtil.GetExpiryAndIssueDate(expiresInSeconds);
            Dictionary<string, object> payload = new Dictionary<string, object>()
            {
                { "iss", UserName },
                { "exp", dates[0] },
                { "iat", dates[1] }
            };

            if (!string.IsNullOrEmpty(JwtCustomClaims))
            {
                // Outer braces are trimmed and added back, so claims may be given with or without
                // them, e.g. "\"scope\":\"read\"". Values must be strings; a claim named iss, exp
                // or iat makes Dictionary.Add throw.
                foreach (KeyValuePair<string, string> claim in JsonUtil.DeserializeFromString<Dictionary<string, string>>("{" + JwtCustomClaims.Trim("{}".ToCharArray()) + "}"))
                {
                    payload.Add(claim.Key, claim.Value);
                }
            }

            string headerEncoded = CryptUtil.Base64Encode(JsonUtil.SerializeToString(header, false));
            string payloadEncoded = CryptUtil.Base64Encode(JsonUtil.SerializeToString(payload, false));
            string unsignedToken = headerEncoded + "." + payloadEncoded;
            string signature = CryptUtil.GetHmac(Password, unsignedToken, JwtAlgo.ToString(), false, true, false, false);

            return headerEncoded + "." + payloadEncoded + "." + signature;
        }

        public object Clone()
        {
            // MemberwiseClone copies references: the lock object and cookie container are shared
            // with the original, while strings and value fields are copied.
            HttpConnection connection = (HttpConnection)this.MemberwiseClone();
            // Rebinds the conversion delegates, which would otherwise still target the original
            // instance.
            connection.InitAdvConnProperties();
            return connection;
        }

        public void SetTokenOptions()
        {
        }
    }
}
