// Stand-in for the Nemiro.OAuth library (OAuth 1.0a and 2.0 clients), which no registry serves
// here. Tokens are fetched over HTTP through OAuthUtility.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Nemiro.OAuth
{
    /// <summary>
    /// What every OAuth client has: the application, its URLs and the current token.
    /// </summary>
    public abstract class OAuthBase
    {
        protected OAuthBase(string authorizeUrl, string accessTokenUrl, string applicationId, string applicationSecret)
        {
            AuthorizeUrl = authorizeUrl;
            AccessTokenUrl = accessTokenUrl;
            ApplicationId = applicationId;
            ApplicationSecret = applicationSecret;
        }

        public abstract string ProviderName { get; }
        public abstract string Version { get; }

        public string AuthorizeUrl { get; set; }
        public string AccessTokenUrl { get; set; }
        public string ApplicationId { get; set; }
        public string ApplicationSecret { get; set; }
        public string ReturnUrl { get; set; }
        public string Scope { get; set; }
        public string DefaultScope { get; set; }
        public string ScopeSeparator { get; set; }
        public string TokenType { get; set; }
        public string AuthorizationCode { get; set; }
        public string ExtraTokenAttr { get; set; }
        public string ExtraAuthAttr { get; set; }
        public bool SupportRevokeToken { get; set; }
        public bool SupportRefreshToken { get; set; }
        public bool EnableCodeVerifier { get; set; }
        public bool AuthorizeInFullBrowser { get; set; }
        public string CustomWarningForFullMode { get; set; }
        public virtual string UserAgent { get; set; }
        public virtual bool TokenNotSupported { get; set; }

        /// <summary>
        /// Creates the web request for a URL; when null, WebRequest.Create is used.
        /// </summary>
        public Func<string, WebRequest> CreateWebRequestFunction { get; set; }

        /// <summary>
        /// When set, every request URL is passed through it before it is sent.
        /// </summary>
        public Func<ModifyUrlArgs, string> ModifyUrlFunction { get; set; }

        public virtual AccessToken AccessToken { get; protected set; }

        /// <summary>
        /// Fetches a token from the provider and stores it in AccessToken.
        /// </summary>
        protected virtual void GetAccessToken()
        {
            throw new NotSupportedException(ProviderName + " cannot fetch an access token by itself.");
        }

        public AccessToken RegenerateAccessToken()
        {
            GetAccessToken();
            return AccessToken;
        }

        public virtual AccessToken RefreshToken(AccessToken accessToken = null)
        {
            throw new NotSupportedException(ProviderName + " does not support refreshing tokens.");
        }

        public virtual RequestResult RevokeToken(AccessToken accessToken = null)
        {
            throw new NotSupportedException(ProviderName + " does not support revoking tokens.");
        }

        public virtual string GetUserInfoUrl()
        {
            return string.Empty;
        }

        /// <summary>
        /// Reads the profile from GetUserInfoUrl; with no URL the profile is empty.
        /// </summary>
        public virtual UserInfo GetUserInfo(AccessToken accessToken = null)
        {
            string url = GetUserInfoUrl();
            if (string.IsNullOrEmpty(url)) return new UserInfo("", new ApiDataMapping());
            return new UserInfo(Get(url, null, null, null, GetSpecifiedTokenOrCurrent(accessToken)), new ApiDataMapping());
        }

        public virtual string GetApiEndpoint(AccessToken accessToken = null)
        {
            return null;
        }

        public virtual Dictionary<string, string> GetApiScopes()
        {
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// The given token, else the current one; throws when there is none, or when a refresh token
        /// is required and missing.
        /// </summary>
        protected AccessToken GetSpecifiedTokenOrCurrent(AccessToken accessToken, bool refreshTokenRequired = false)
        {
            AccessToken token = accessToken != (string)null ? accessToken : AccessToken;
            if (token == (string)null) throw new ArgumentNullException("accessToken", "Access token is required.");
            var token2 = token as OAuth2AccessToken;
            if (refreshTokenRequired && (token2 == (string)null || string.IsNullOrEmpty(token2.RefreshToken)))
                throw new ArgumentNullException("accessToken", "Refresh token is required.");
            return token;
        }

        public RequestResult Get(string endpoint, HttpParameterCollection parameters = null, HttpAuthorization authorization = null, NameValueCollection headers = null, AccessToken accessToken = null)
        {
            return OAuthUtility.ExecuteRequest(this, "GET", endpoint, parameters, authorization, headers, null, accessToken);
        }

        public RequestResult Post(string endpoint, HttpParameterCollection parameters = null, HttpAuthorization authorization = null, NameValueCollection headers = null, string contentType = null, AccessToken accessToken = null)
        {
            return OAuthUtility.ExecuteRequest(this, "POST", endpoint, parameters ?? new HttpParameterCollection(), authorization, headers, contentType, accessToken);
        }
    }

    /// <summary>
    /// OAuth 2.0 client: exchanges a code, user credentials or client credentials for a token, and
    /// refreshes it.
    /// </summary>
    public abstract class OAuth2Client : OAuthBase
    {
        public const string FIELD_DELIMITER = "&";
        public const string NAME_VALUE_DELIMITER = "=";

        protected OAuth2Client(string authorizeUrl, string accessTokenUrl, string clientId, string clientSecret, string grantType = "authorization_code")
            : base(authorizeUrl, accessTokenUrl, clientId, clientSecret)
        {
            GrantType = grantType;
            SupportGrantType = true;
            ScopeSeparator = ",";
        }

        public override string Version { get { return "2.0"; } }

        public string GrantType { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ContentType { get; set; }
        public string AccessTokenAttrName { get; set; }
        public string CodeVerifier { get; set; }
        public bool SupportGrantType { get; set; }
        public bool DoNotSupportScopes { get; set; }
        public bool DoNotIncludeTokenInUrl { get; set; }
        public bool DoNotIncludeCredentialsInHeader { get; set; }
        public bool DoNotIncludeCredentialsInBody { get; set; }

        private AccessToken _accessToken;

        /// <summary>
        /// A client-credentials or password client fetches its token itself on first use.
        /// </summary>
        public override AccessToken AccessToken
        {
            get
            {
                if (ReferenceEquals(_accessToken, null) && (GrantType == "client_credentials" || GrantType == "password"))
                    GetAccessToken();
                return _accessToken;
            }
            protected set { _accessToken = value; }
        }

        protected override void GetAccessToken()
        {
            var parameters = new HttpParameterCollection();
            if (GrantType == "authorization_code")
            {
                if (string.IsNullOrEmpty(AuthorizationCode)) throw new ArgumentNullException("AuthorizationCode", "Authorization Code Required");
                parameters.AddFormParameter("code", AuthorizationCode);
                if (!string.IsNullOrEmpty(ReturnUrl)) parameters.AddFormParameter("redirect_uri", ReturnUrl);
                if (!string.IsNullOrEmpty(CodeVerifier)) parameters.AddFormParameter("code_verifier", CodeVerifier);
            }
            else if (GrantType == "password")
            {
                parameters.AddFormParameter("username", UserName);
                parameters.AddFormParameter("password", Password);
            }
            if (!DoNotSupportScopes && GrantType != "authorization_code")
            {
                string scope = string.IsNullOrEmpty(Scope) ? DefaultScope : Scope;
                if (!string.IsNullOrEmpty(scope)) parameters.AddFormParameter("scope", scope);
            }
            AccessToken = RequestToken(parameters, GrantType);
        }

        public override AccessToken RefreshToken(AccessToken accessToken = null)
        {
            var token = (OAuth2AccessToken)GetSpecifiedTokenOrCurrent(accessToken, true);
            var parameters = new HttpParameterCollection();
            parameters.AddFormParameter("refresh_token", token.RefreshToken);
            AccessToken = RequestToken(parameters, "refresh_token");
            return AccessToken;
        }

        /// <summary>
        /// Posts to the token URL with the grant type, the client credentials (in a Basic header and
        /// in the body unless turned off) and the extra attributes, e.g. "resource=x&amp;a=b".
        /// </summary>
        private OAuth2AccessToken RequestToken(HttpParameterCollection parameters, string grantType)
        {
            if (SupportGrantType) parameters.Insert(0, new KeyValuePair<string, string>("grant_type", grantType));
            if (!DoNotIncludeCredentialsInBody)
            {
                parameters.AddFormParameter("client_id", ApplicationId);
                if (!string.IsNullOrEmpty(ApplicationSecret)) parameters.AddFormParameter("client_secret", ApplicationSecret);
            }
            if (!string.IsNullOrEmpty(ExtraTokenAttr))
                parameters.AddRange(((HttpParameterCollection)ParseExtraAttributes(ExtraTokenAttr)).Where(p => !parameters.Any(x => x.Key == p.Key)));

            HttpAuthorization auth = DoNotIncludeCredentialsInHeader ? null
                : new HttpAuthorization(AuthorizationType.Basic, OAuthUtility.ToBase64String("{0}:{1}", ApplicationId, ApplicationSecret));
            var result = Post(AccessTokenUrl, parameters, auth, null, ContentType);
            if (result.ContainsKey("error"))
                throw new AccessTokenException(result["error"] + " " + result["error_description"], result.ContentType);

            var token = new OAuth2AccessToken(result);
            if (!string.IsNullOrEmpty(AccessTokenAttrName) && result.ContainsKey(AccessTokenAttrName))
                token["access_token"] = result[AccessTokenAttrName];
            if (!token.HasValue)
                throw new AccessTokenException("The response has no access token: " + result.Source, result.ContentType);
            return token;
        }

        private static NameValueCollection ParseExtraAttributes(string value)
        {
            var list = new NameValueCollection();
            OAuthUtility.AddUrlParamsToList(new Uri("http://localhost/?" + value), list);
            return list;
        }
    }

    /// <summary>
    /// OAuth 1.0a client: requests carry an Authorization header signed from Authorization.
    /// </summary>
    public abstract class OAuthClient : OAuthBase
    {
        protected OAuthClient(string requestTokenUrl, string authorizeUrl, string accessTokenUrl, string consumerKey, string consumerSecret, string signatureMethod = "HMAC-SHA1", string callback = "")
            : base(authorizeUrl, accessTokenUrl, consumerKey, consumerSecret)
        {
            RequestTokenUrl = requestTokenUrl;
            ReturnUrl = callback;
            Authorization = new OAuthAuthorization
            {
                ConsumerKey = consumerKey,
                ConsumerSecret = consumerSecret,
                SignatureMethod = string.IsNullOrEmpty(signatureMethod) ? "HMAC-SHA1" : signatureMethod
            };
            if (!string.IsNullOrEmpty(callback)) Authorization["oauth_callback"] = callback;
        }

        public override string Version { get { return "1.0a"; } }

        public string RequestTokenUrl { get; set; }

        public OAuthAuthorization Authorization { get; private set; }
    }

    /// <summary>
    /// The oauth_* parameters of an OAuth 1.0a request and the header built from them. The
    /// indexer adds any other parameter, which then goes into the header and the signature.
    /// </summary>
    public class OAuthAuthorization
    {
        private readonly List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();

        public OAuthAuthorization()
        {
            this["oauth_version"] = "1.0";
            UpdateStamp();
        }

        public string this[string key]
        {
            get { return _params.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault(); }
            set
            {
                int i = _params.FindIndex(p => p.Key == key);
                if (i >= 0) _params[i] = new KeyValuePair<string, string>(key, value);
                else _params.Add(new KeyValuePair<string, string>(key, value));
            }
        }

        public string ConsumerKey { get { return this["oauth_consumer_key"]; } set { this["oauth_consumer_key"] = value; } }
        public string ConsumerSecret { get; set; }
        public string Token { get { return this["oauth_token"]; } set { this["oauth_token"] = value; } }
        public string TokenSecret { get; set; }
        public string Nonce { get { return this["oauth_nonce"]; } set { this["oauth_nonce"] = value; } }
        public string Timestamp { get { return this["oauth_timestamp"]; } set { this["oauth_timestamp"] = value; } }
        public string SignatureMethod { get { return this["oauth_signature_method"]; } set { this["oauth_signature_method"] = value; } }
        public string Verifier { get { return this["oauth_verifier"]; } set { this["oauth_verifier"] = value; } }
        public string Signature { get { return this["oauth_signature"]; } private set { this["oauth_signature"] = value; } }

        /// <summary>
        /// Leaves parameters with empty values out of the header and the signature.
        /// </summary>
        public bool DoNotUseEmptyPairs { get; set; }

        /// <summary>
        /// Leaves an oauth_token_secret parameter out of the header and the signature.
        /// </summary>
        public bool ExcludeTokenSecret { get; set; }

        /// <summary>
        /// Private key for the RSA signature methods.
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        public void UpdateStamp()
        {
            Timestamp = !string.IsNullOrEmpty(OAuthUtility.TimeStampForTesting) ? OAuthUtility.TimeStampForTesting
                : ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
            Nonce = !string.IsNullOrEmpty(OAuthUtility.RandomKeyForTesting) ? OAuthUtility.RandomKeyForTesting : Guid.NewGuid().ToString("N");
            Signature = null;
        }

        /// <summary>
        /// Signs the request (method, URL without query, and the sorted oauth, query and form
        /// parameters) and returns the header value "OAuth k="v", ...".
        /// </summary>
        public string BuildAndGetAuthorization(string method, string url, string contentType, HttpParameterCollection parameters)
        {
            Signature = null;
            var pairs = _params.Where(p => p.Key != "oauth_signature" && p.Value != null
                && !(ExcludeTokenSecret && p.Key == "oauth_token_secret")
                && !(DoNotUseEmptyPairs && p.Value.Length == 0)).ToList();

            var uri = new Uri(url);
            var all = new List<KeyValuePair<string, string>>(pairs);
            var query = new NameValueCollection();
            OAuthUtility.AddUrlParamsToList(uri, query);
            foreach (string key in query.AllKeys) all.Add(new KeyValuePair<string, string>(key, query[key]));
            if (parameters != null && (string.IsNullOrEmpty(contentType) || contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)))
                all.AddRange(parameters.Select(p => new KeyValuePair<string, string>(p.Key, p.Value ?? "")));

            string normalized = string.Join("&", all.Select(p => Escape(p.Key) + "=" + Escape(p.Value))
                .OrderBy(s => s, StringComparer.Ordinal));
            string baseUrl = uri.Scheme + "://" + uri.Authority.ToLowerInvariant() + uri.AbsolutePath;
            string signatureBase = method.ToUpperInvariant() + "&" + Escape(baseUrl) + "&" + Escape(normalized);
            Signature = Sign(signatureBase);

            pairs.Add(new KeyValuePair<string, string>("oauth_signature", Signature));
            return "OAuth " + string.Join(", ", pairs.Select(p => Escape(p.Key) + "=\"" + Escape(p.Value) + "\""));
        }

        private string Sign(string signatureBase)
        {
            string key = Escape(ConsumerSecret ?? "") + "&" + Escape(TokenSecret ?? "");
            byte[] data = Encoding.UTF8.GetBytes(signatureBase);
            switch ((SignatureMethod ?? "").ToUpperInvariant())
            {
                case "PLAINTEXT":
                    return key;
                case "HMAC-SHA256":
                    using (var h = new HMACSHA256(Encoding.UTF8.GetBytes(key))) return Convert.ToBase64String(h.ComputeHash(data));
                case "HMAC-SHA512":
                    using (var h = new HMACSHA512(Encoding.UTF8.GetBytes(key))) return Convert.ToBase64String(h.ComputeHash(data));
                case "RSA-SHA1":
                    return Convert.ToBase64String(GetRsa().SignData(data, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
                case "RSA-SHA256":
                    return Convert.ToBase64String(GetRsa().SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
                default:
                    using (var h = new HMACSHA1(Encoding.UTF8.GetBytes(key))) return Convert.ToBase64String(h.ComputeHash(data));
            }
        }

        private RSA GetRsa()
        {
            RSA rsa = Certificate == null ? null : Certificate.GetRSAPrivateKey();
            if (rsa == null) throw new InvalidOperationException("The " + SignatureMethod + " signature needs a certificate with a private key.");
            return rsa;
        }

        private static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }
    }
}
