/*
 * Holds the settings for one OAuth connection: endpoint URLs, extra request attributes, client and
 * user credentials, scope, token handling and protocol enums, and proxy and client certificate
 * settings. Its only behaviour is field storage, one derived flag and a constructor that creates
 * the proxy and certificate objects, so other code fills and reads it as a settings bag. URL,
 * attribute, content type, scheme and separator strings start empty, while the remaining strings
 * start null.
 */
using System.Diagnostics.CodeAnalysis;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.OAuth;

namespace TelriTor.Common.Connectivity
{
    public class OAuthConnectionInfo
    {
        /// <summary>
        /// These strings start as empty rather than null, unlike SignatureMethod, AppVer, the Prop
        /// name and value pairs, RefreshTokenFilePath and the custom header fields.
        /// </summary>
        public string RequestTokenUrl = string.Empty;
        public string AuthUrl = string.Empty;
        public string TokenUrl = string.Empty;
        public string ReturnUrl = string.Empty;
        public string ExtraAttributesForTokenRequest = string.Empty;
        public string ExtraAttributesForAuthRequest = string.Empty;
        public string ContentType = string.Empty;
        public string AuthScheme = string.Empty;
        public string SignatureMethod;
        public string AppVer;
        public string Prop1Name;
        public string Prop1Value;
        public string Prop2Name;
        public string Prop2Value;
        public string ScopeSeparator = string.Empty;
        /// <summary>
        /// The default is 100000; this class neither uses the value nor states its unit.
        /// </summary>
        public int Timeout = 100000;

        private bool _authorizeInFullBrowser;
        public bool AuthorizeInFullBrowser
        {
            get
            {
                return _authorizeInFullBrowser;
            }
            set
            {
                _authorizeInFullBrowser = value;
            }
        }

        private string _customWarningForFullMode;
        public string CustomWarningForFullMode
        {
            get
            {
                return _customWarningForFullMode;
            }
            set
            {
                _customWarningForFullMode = value;
            }
        }
        

        public bool EnableCodeVerifier;
        private bool _useLoopbackUrlForDefault;

        public bool UseLoopbackUrlForDefault
        {
            get { return _useLoopbackUrlForDefault; }
            set { _useLoopbackUrlForDefault = value; }
        }


        public string RefreshTokenFilePath;
        public string CustomAuthHeader;
        public string CustomTokenPrefix;
        /// <summary>
        /// Enum fields such as this one and those below hold their zero value until they are set.
        /// </summary>
        public OAuthTokenUIMode TokenUIMode;
        private long _expiresAfterSec;
        private string _scope;
        public OAuthTokenRefreshMode TokenRefreshMode;
        public SslVersion SslVersion;
        public OAuthVersion OAuthVersion;
        public OAuthGrantType GrantType;
        public OAuthServiceProvider ServiceProvider;
        public string ApiCategory;

        /// <summary>
        /// This is 0 until set, and the class does nothing with it beyond storing it.
        /// </summary>
        public long ExpiresAfterSec
        {
            get { return _expiresAfterSec; }
            set { _expiresAfterSec = value; }
        }


        private string _defaultClientId;
        private string _defaultClientSecret;
        private string _userId;
        private string _password;
        private string _clientId;
        private string _clientSecret;
        /// <summary>
        /// UseCustomApp starts false, so UseDefaultApp starts true.
        /// </summary>
        public bool UseCustomApp;

        public string Scope
        {
            get { return _scope; }
            set { _scope = value; }
        }

        public string DefaultClientId
        {
            get { return _defaultClientId; }
            set { _defaultClientId = value; }
        }

        public string DefaultClientSecret
        {
            get { return _defaultClientSecret; }
            set { _defaultClientSecret = value; }
        }

        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }

        public string ClientSecret
        {
            get { return _clientSecret; }
            set { _clientSecret = value; }
        }

        /// <summary>
        /// This property has no setter and always returns the opposite of UseCustomApp, so
        /// switching modes means changing UseCustomApp.
        /// </summary>
        public bool UseDefaultApp
        {
            get { return !UseCustomApp; }
        }
        private bool _useOAuthOverUrl;

        public bool UseOAuthOverUrl
        {
            get { return _useOAuthOverUrl; }
            set { _useOAuthOverUrl = value; }
        }

        public ProxyInfo ProxyInfo;
        /// <summary>
        /// The constructor creates ProxyInfo and ClientCertificateInfo, so a new instance has
        /// neither null, though both are public fields that later code can replace.
        /// </summary>
        public OAuthConnectionInfo()
        {
            this.ProxyInfo = new ProxyInfo();
            this.ClientCertificateInfo = new ClientCertificateInfo();
        }
        /// <summary>
        /// This field is declared after the constructor but is still set by it, since field order
        /// does not affect constructor code.
        /// </summary>
        public ClientCertificateInfo ClientCertificateInfo;

    }
}
