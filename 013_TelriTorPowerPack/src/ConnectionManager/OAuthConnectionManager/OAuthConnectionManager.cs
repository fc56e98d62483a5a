/*
 * Exposes OAuth settings to the SSIS (DTS) runtime as a connection manager and hands connected
 * OAuth objects to package components. Every public property reads and writes one OAuthConnection
 * kept in the inherited property bag. tempConn creates that object on first access, so the bag is
 * the one piece of shared state. Validate checks combinations of version, grant type, provider and
 * caching before run time. AcquireConnection then either clones the bag and connects the clone or,
 * when RetainSameConnection is set, defers to an overload that receives _oauth by reference, and
 * ReleaseConnection splits the same way. LoadFromXML and SaveToXML persist the bag as its
 * connection string plus the values handled by LoadSecureProps and SaveSecureProps.
 */
using System;
using System.ComponentModel;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Web;
using TelriTor.OAuth;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.ConnectionManager.OAuthConnectionManager
{
    /// <summary>
    /// Registers the class with the DTS runtime under the connection type string shown and points
    /// the designer at a separate UI type named by assembly-qualified name.
    /// </summary>
    [ DtsConnection(ConnectionType = "ZS-OAUTH", DisplayName = "OAuth",ConnectionContact="OAuth; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",IconResource="TelriTor.PowerPack.Resources.Connection.Generic.ico",Description="Connection manager for REST API with OAuth support (OAuth v1 or v2 support)",UITypeName = "TelriTor.PowerPack.ConnectionManager.OAuthConnectionManager.OAuthConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
    public class OAuthConnectionManager : OAuthConnectionManagerBase, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Holds the object handed out by the last AcquireConnection; ReleaseConnection disconnects
        /// it and clears it on the non-retained path, or passes it by reference on the retained
        /// path.
        /// </summary>
        private OAuthConnection _oauth;

        /// <summary>
        /// Reading tempConn here creates the bag if none exists yet, so SetPropBag always receives
        /// a non-null OAuthConnection.
        /// </summary>
        public OAuthConnectionManager()
        {
            SetPropBag(tempConn);
        }

        /// <summary>
        /// Kept on the shared bag like the other settings. AcquireConnection and ReleaseConnection
        /// both read it to choose their path, so changing it between an acquire and its matching
        /// release makes the release take the other path.
        /// </summary>
        public bool RetainSameConnection
        {
            get { return tempConn.RetainSameConnection; }
            set { tempConn.RetainSameConnection = value; }
        }
        
        /// <summary>
        /// Creates the OAuthConnection in ConnectionPropBag only when the bag is null and otherwise
        /// returns the existing object, casting it on every read. SetSSlProps with the Default
        /// protocol type is called again on each access, which includes every property get and set
        /// in this class.
        /// </summary>
        private OAuthConnection tempConn
        {
            get
            {
                if (ConnectionPropBag == null) ConnectionPropBag = new OAuthConnection();
                var conn = (OAuthConnection) ConnectionPropBag;
                HttpConnectionManagerBase.SetSSlProps(conn, HttpsSecurityProtocolType.Default);
                return conn;
            }
        }

        /// <summary>
        /// Validate requires a non-empty value when OAuthVersion is V2 and the grant type is
        /// Password. Unlike the password check, this requirement has no exception for the
        /// GenericJwt provider.
        /// </summary>
        [Category("OAuth")]
        [Description("End-user’s username (only used when OAuth GrantType is Password).")]
        public string UserName { get { return tempConn.UserName; } set { tempConn.UserName = value; } }

        [Description("Custom header name which includes access token for each request. This option is useful for some API like eBay where you can use OAuth tokens for calling other API (e.g. SOAP / XML)")]
        [Category("OAuth")]
        public string CustomAuthHeader { get { return tempConn.CustomAuthHeader; } set { tempConn.CustomAuthHeader = value; } }
        [Description("Prefix string you like to include before access token (e.g. Bearer). We will not add space after this prefix so use space after word if needed to separate prefix from token. ")]
        [Category("OAuth")]
        public string CustomTokenPrefix { get { return tempConn.CustomTokenPrefix; } set { tempConn.CustomTokenPrefix = value; } }

        [Category("OAuth")]
        [Description("Remove standard \"Authorization\" header if Custom Auth Header set. This option is ignored if you do not have CustomAuthHeader option set. Also this setting is only needed if some API do not like standard auth header along with custom auth header. If you have no case like that then do not set this option.")]
        public bool RemoveAuthHeader { get { return tempConn.RemoveAuthHeader; } set { tempConn.RemoveAuthHeader = value; } }

        /// <summary>
        /// GenericJwt waives Validate's password and client secret checks, and DropBox makes
        /// AcquireConnection run a license check before connecting.
        /// </summary>
        [Category("OAuth")]
        [Description("")]
        public OAuthServiceProvider Provider { get { return tempConn.ServiceProvider; } set { tempConn.ServiceProvider = value; } }

        /// <summary>
        /// Only V2 triggers the grant-type checks in Validate; every other version goes straight to
        /// the token cache check.
        /// </summary>
        [Category("OAuth")]
        [Description("")]
        public OAuthVersion OAuthVersion { get { return tempConn.OAuthVersion; } set { tempConn.OAuthVersion = value; } }

        [Category("OAuth")]
        [Description("Use this setting to enable JWT Signature using Private Key (*.p12, *.pfx or *.pem file) OR use client secret to sign JWT.")]
        public JwtSignMode JwtSignMode { get { return tempConn.JwtSignMode; } set { tempConn.JwtSignMode = value; } }

        [Category("OAuth")]
        [Description("How many seconds before token should be renewed. Enter 0 for default value=300 seconds (i.e. renew before 300 seconds). This setting is useful if API doesnt like token call too early (i.e. default 5 mins before expiration). If API token expiration is less than or equal to 600 seconds then renew before is set to 20 seconds before expiration.")]
        public int RenewBeforeSec { get { return tempConn.RenewBeforeSec; } set { tempConn.RenewBeforeSec = value; } }

        /// <summary>
        /// Validate fails when CacheToken is true and this path is null or empty, so the same path
        /// serves token caching.
        /// </summary>
        [Category("OAuth")]
        [Description("File path to store token refresh information. Specify this path only if you know that your API keeps changing refresh token when you fetch new access token. For most API you dont have to worry about this option.")]
        public string RefreshTokenFilePath { get { return tempConn.RefreshTokenFilePath; } set { tempConn.RefreshTokenFilePath = value; } }

        [Category("OAuth")]
        [Description("Set this option to true if your API requires OAuth credentials and signature to be passed via URL QueryString rather than HTTP Header (Authorization Header). This option is only valid for OAuthVersion=1.0")]
        public bool EnableOAuthOverUrl { get { return tempConn.EnableOAuthOverUrl; } set { tempConn.EnableOAuthOverUrl = value; } }

        [Category("OAuth")]
        [Description("Do not include key=value pair in OAuth1 signature if value is empty. This setting is ignored for OAuth2. For certain API providers you have to check this setting to avoid signature mismatch.")]
        public bool DoNotIncludeEmptyParamsInSignature { get { return tempConn.DoNotIncludeEmptyParamsInSignature; } set { tempConn.DoNotIncludeEmptyParamsInSignature = value; } }

        /// <summary>
        /// Free text: nothing in this class checks it against the listed method names.
        /// </summary>
        [Category("OAuth")]
        [Description("Signature Method for OAuth 1.0. Possible values are PLAINTEXT, HMAC-SHA1, HMAC-SHA256, HMAC-SHA512, RSA-SHA1, RSA-SHA256, RSA-SHA512")]
        public string SignatureMethod { get { return tempConn.SignatureMethod; } set { tempConn.SignatureMethod = value; } }

        [Category("OAuth")]
        [Description("When you set this option to true Authorization header is not sent when grant type=Password or client credentials (OAuth 2.0). Change this option only when server rejects credentials passed via header.")]
        public bool DoNotIncludeCredentialsInHeader { get { return tempConn.DoNotIncludeCredentialsInHeader; } set { tempConn.DoNotIncludeCredentialsInHeader = value; } }

        [Category("OAuth")]
        [Description("When you set this option to true then password and userid is sent via Authorization header (Base64 encoded) rather than Body (e.g. userid=myuser&password=mypass123). Change this option only when you get error if credentials found in body.")]
        public bool DoNotIncludeCredentialsInBody { get { return tempConn.DoNotIncludeCredentialsInBody; } set { tempConn.DoNotIncludeCredentialsInBody = value; } }

        [Category("OAuth")]
        [Description("Set content type here (e.g. application/json) for /token call which needs JSON based input for POST call.")]
        public string ContentType { get { return tempConn.ContentType; } set { tempConn.ContentType = value; } }

        [Category("OAuth")]
        [Description("Set this to use non standard attribute name from the response for AccessToken (i.e. id_token). Leave this value blank to use default name as per OAuth 2.0 standard (i.e. access_token).")]
        public string AccessTokenAttrName { get { return tempConn.AccessTokenAttrName; } set { tempConn.AccessTokenAttrName = value; } }

        [Category("OAuth")]
        [Description("Auth scheme is a prefix in the Authorization header value. e.g. Authorization: Bearer xxxxxxxxxx. Default prefix is Bearer if you dont specify this property. To use blank prefix set this to {none} (including curly brackets). If your prefix has space then another space is not appended otherwise space automatically appended after prefix.")]
        public string AuthScheme { get { return tempConn.AuthScheme; } set { tempConn.AuthScheme = value; } }

        [Category("OAuth")]
        [Description("")]
        public string ScopeSeparator { get { return tempConn.ScopeSeparator; } set { tempConn.ScopeSeparator = value; } }

        [Category("OAuth")]
        [Description(@"Some OAuth providers (e.g. Microsoft Dynamics AX API) may require you to pass 
additional information along with standard attributes (e.g. resource=SOME-URL) when you 
fetch a new Access Token using the Token URL.

Enter additional attributes in key/value pairs separated by ampersand [&]  
(e.g. Prop1=aaaa&Prop2=bbbb).

If using Provider=GenericJwt, then enter claim set here 
(e.g. sub=some-user-id&user_grant=1&force_key_from_file=1&extra1=zzz&extra2=zzz).

You can use system attributes along with custom ones 
(system attributes are not included in the claim but control how the JWT claim is built).

Supported system attributes:
  • jwt_user_grant = (1 | 0) – enables user impersonation  
  • jwt_force_key_from_file = (1 | 0) – enforce only private key signing, ignore client secret  
  • jwt_pkcs_version = (1 | 8)  
  • jwt_expires_in_sec = (0 to 3600; default = 600 sec; check your API doc for limits)  
  • jwt_algo = (HS1 | HS256 | HS384 | HS512 | MD5)  
  • jwt_include_client_id_secret = (1 | 0)  
  • jwt_custom_attr = (custom-attr-name-for-signed-jwt)

Examples:
  - To invoke impersonation → user_grant=1  
  - To sign only from key file (never use client secret) → force_key_from_file=1  

If user_grant=0 (or missing), it invokes the token call for application credentials:
  grant_type = client_credentials  
  client_assertion = {signed-jwt}  
  client_assertion_type = urn:ietf:params:oauth:client-assertion-type:jwt-bearer  
  client_id = {your OAuth Application Id}  
  scope = {OAuth scopes}  
  extra-attribute1 = some-value  
  extra-attribute2 = some-value  

If user_grant=1, it invokes the token call for user credentials (impersonation):
  grant_type = urn:ietf:params:oauth:grant-type:jwt-bearer  
  assertion = {signed-jwt}  
  extra-attribute1 = some-value  
  extra-attribute2 = some-value  

See also: JwtSignMode property to control other aspects of signing.")]
        public string ExtraAttributesForTokenRequest { get { return tempConn.ExtraAttributesForTokenRequest; } set { tempConn.ExtraAttributesForTokenRequest = value; } }


        [Category("OAuth")]
        [Description("If your provider requires you to pass additional header(s) for each token request or data request then supply this value. You can pass multiple headers in key/value pairs separated by double pipe (e.g. x-header1:AA||x-header2:BB). You can also use functions and system placeholder functions e.g. x-my-auth:<<[$clientid$]:[$clientsecret$], FUN_BASE64ENC>>. Allowed placeholders are [$clientid$], [$clientsecret$], [$userid$], [$password$]. Placeholders replaced first and then functions are invoked. See this help link for details about functions - https://telritor.example/links/?id=10014")]
        public string ExtraHeaders { get { return tempConn.ExtraHeaders; } set { tempConn.ExtraHeaders = value; } }


        /// <summary>
        /// Validate ties this flag to RefreshTokenFilePath rather than to a separate cache path
        /// property.
        /// </summary>
        [Category("OAuth")]
        [Description("Set this option and enter a valid file path to cache the token. This option is helpful for some API providers, which enforce a limit on the number of active tokens. By checking this option, it reuses tokens across multiple connections / threads and processes so all of them uses only one active token and avoids extra token calls reducing number of token fetch calls. To enable token sharing you must use the same token cache file path in all connections connecting to the same API / using the same credentials.")]
        public bool CacheToken { get { return tempConn.CacheToken; } set { tempConn.CacheToken = value; } }


        [Category("OAuth")]
        [Description("Some OAuth providers (e.g. Zoho) may require you to pass additional information along with standard attributes (e.g. access_type=offline) when you start 3-legged oauth process using /auth URL. Enter additional attributes in key/value pairs separated by ampersand [&]  (e.g. Prop1=aaaa&Prop2=bbbb )")]
        public string ExtraAttributesForAuthRequest { get { return tempConn.ExtraAttributesForAuthRequest; } set { tempConn.ExtraAttributesForAuthRequest = value; } }

        [Category("OAuth")]
        [Description("OAuth Return URL. After initial login short lived authorization code is sent to this URL before AccessToken is acquired. If you don't have a secure URL then use https://telritor.example/oauth/")]
        public string ReturnUrl { get { return tempConn.ReturnUrl; } set { tempConn.ReturnUrl = value; } }

        /// <summary>
        /// Validate checks only Password and ClientCredentials; AuthorizationCode and any other
        /// value pass without extra checks here.
        /// </summary>
        [Category("OAuth")]
        [Description("OAuth grant_type to use. Default is AuthorizationCode. For 3-legged authorization its AuthorizationCode (Popup login form and obtains token). If you want to user UserId/Password to get token then use Password grant (No login form displayed). If you want to use ClientID/ClientSecret to get token then use ClientCredentials grant type (No login form displayed). Refer your API documentation before assuming that your API supports these three grant types. Its possible that your API may support only one grant type out of these three types (i.e AuthorizationCode, Password and ClientCredentials).")]
        public OAuthGrantType OAuthGrantType { get { return tempConn.GrantType; } set { tempConn.GrantType = value; } }

        [Category("OAuth")]
        [Description("")]
        public OAuthTokenRefreshMode TokenRefreshMode { get { return tempConn.TokenRefreshMode; } set { tempConn.TokenRefreshMode = value; } }

        [Category("OAuth")]
        [Description("URL to get Access Token to make API calls.")]
        public string RequestTokenUrl { get { return tempConn.RequestTokenUrl; } set { tempConn.RequestTokenUrl = value; } }
        [Description("Ssl/Tls Protocol version for https URL. Change this setting if your server requires certain version of Ssl/Tls protocol.")]
        [Category("OAuth")]
        public SslVersion SslVersion { get { return tempConn.SslVersion; } set { tempConn.SslVersion = value; } }

        /// <summary>
        /// Stored on the bag rather than in a field of this class, so LoadFromXML's assignment and
        /// SaveToXML's read both go through the OAuthConnection's own ConnectionString.
        /// </summary>
        public override string ConnectionString { get { return tempConn.ConnectionString; } set { tempConn.ConnectionString = value; } }

        /// <summary>
        /// Base failures are returned unchanged before any OAuth check, and each check returns at
        /// its first failure, so this method raises at most one error per call. Example: V2,
        /// ClientCredentials, Provider GenericJwt, ClientId "abc", an empty ClientSecret and
        /// CacheToken false yields Success, because the secret check is skipped for GenericJwt.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            DTSExecResult baseResult = base.Validate(infoEvents);
            if (baseResult != DTSExecResult.Success) return baseResult;
            // Computed once and used by both grant checks below to skip the password or client
            // secret requirement.
            bool isJwt = Provider == OAuthServiceProvider.GenericJwt;

            if (OAuthVersion == OAuthVersion.V2)
            {
                if (OAuthGrantType == OAuthGrantType.Password)
                {
                    if (string.IsNullOrEmpty(UserName))
                    {
                        infoEvents.FireError(0, HelpKeyword, "UserName is required when OAuthVersion=V2 And GrantType=Password", String.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                    if (!isJwt)//For JWT we do not need password 
                    {
                        if (string.IsNullOrEmpty(tempConn.Password))
                        {
                            infoEvents.FireError(0, HelpKeyword, "Password is required when OAuthVersion=V2 And GrantType=Password", String.Empty, 0);
                            return DTSExecResult.Failure;
                        }
                    }
                }
            }
            // This is a second V2 block rather than an else branch. The grant type cannot equal
            // both Password and ClientCredentials, so at most one of the two blocks can report an
            // error.
            if (OAuthVersion == OAuthVersion.V2)
            {
                if (OAuthGrantType == OAuthGrantType.ClientCredentials)
                {
                    // ClientId is required even for GenericJwt; only the secret is waived.
                    if (string.IsNullOrEmpty(tempConn.ClientId))
                    {
                        infoEvents.FireError(0, HelpKeyword, "ClientId is required when OAuthVersion=V2 And GrantType=ClientCredentials", String.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                    if (!isJwt)//For JWT we do not need client secret
                    {
                        if (string.IsNullOrEmpty(tempConn.ClientSecret))
                        {
                            infoEvents.FireError(0, HelpKeyword, "ClientSecret is required when OAuthVersion=V2 And GrantType=ClientCredentials", String.Empty, 0);
                            return DTSExecResult.Failure;
                        }
                    }
                }
            }


            // Applies to every version and grant type, and is reached only after the grant checks
            // have passed.
            if (CacheToken)
            {
                if (string.IsNullOrEmpty(RefreshTokenFilePath))
                {
                    infoEvents.FireError(0, HelpKeyword, "RefreshTokenFilePath is required when CacheToken is true", String.Empty, 0);
                    return DTSExecResult.Failure;
                }

            }

            return DTSExecResult.Success;

        }

        /// <summary>
        /// The DropBox license check sits outside the try block, so if it throws, the finally below
        /// is not reached and _oauth keeps its previous value.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            if (Provider == OAuthServiceProvider.DropBox) CheckLicenseDts(false, GetLicenseType(LicenseType.DropBox, LicenseType.None, LicenseType.None, LicenseFeatures.DropBox), LicenseType.None, false);
            try
            {
                // Applies SSL settings to the bag before either path reads it as a source.
                HttpConnectionManagerBase.SetSSlProps(tempConn, HttpsSecurityProtocolType.Default);

                // Retained path: the overload receives the bag as a template and _oauth by
                // reference, so whatever it stores in _oauth is what the finally block and a later
                // ReleaseConnection work on.
                if (RetainSameConnection) return this.AcquireConnection(txn, tempConn, ref _oauth);

                // Non-retained path: each call overwrites _oauth with the result of Clone, so
                // Connect below runs on that result rather than on the bag the properties edit.
                _oauth = (OAuthConnection)tempConn.Clone(); //Clones whole object

                // If Connect throws, _oauth still holds the clone and the exception propagates
                // once the finally block has run.
                _oauth.Connect();


                return _oauth;
            }
            finally
            {
                // Runs on both paths and after failures inside the try, reapplying SSL settings to
                // whatever object _oauth holds at that moment.
                HttpConnectionManagerBase.SetSSlProps(_oauth, HttpsSecurityProtocolType.Default);
            }
        }

        /// <summary>
        /// To undo the matching acquire, this must take the same branch. The retained branch hands
        /// _oauth to the overload by reference and returns without looking at txn.
        /// </summary>
        public override void ReleaseConnection(object txn)
        {
            if (RetainSameConnection) { this.ReleaseConnection(txn, ref _oauth); return; }

            // The null check covers a release with no prior non-retained acquire, or one after an
            // earlier release has already cleared the field.
            if (_oauth != null) _oauth.Disconnect();

            _oauth = null;

            //if there is txn then close that as well since its new connection
            if (txn != null)
            {
                // Only an OAuthConnection passed as txn is disconnected; any other object type is
                // ignored.
                var oauth = txn as OAuthConnection;
                if (oauth != null) oauth.Disconnect();
            }

        }
        
        /// <summary>
        /// The root element is asserted first, then the connection string fills the bag, then the
        /// secure values are read. Because the secure values are assigned last, nothing later in
        /// this method replaces them.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            ConnectionString = GetConnectionStringAttribute(rootElement);
            LoadSecureProps(rootElement);

        }

        /// <summary>
        /// After the base values, Password and ClientCertificatePassword are read through
        /// GetElement under those names, with an empty string passed as the third argument.
        /// </summary>
        protected override void LoadSecureProps(XmlElement rootElement)
        {
            base.LoadSecureProps(rootElement);

            Password = GetElement(rootElement, "Password", "");
            ClientCertificatePassword = GetElement(rootElement, "ClientCertificatePassword", "");
        }

        /// <summary>
        /// Writes in the same order LoadFromXML reads: the root element, then the connection string
        /// attribute, then the secure properties.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootElement = CreateRootElement(doc);

            XmlAttribute connectionStringAttribute = CreateConnectionStringAttribute(doc, rootElement, ConnectionString);

            SaveSecureProps(doc, rootElement);
            
        }

        /// <summary>
        /// Adds nothing to the base behavior; all secure output on save comes from the base
        /// implementation.
        /// </summary>
        protected override void SaveSecureProps(XmlDocument doc, XmlNode rootElement)
        {
            base.SaveSecureProps(doc, rootElement);
            
        }

        /// <summary>
        /// Constant true regardless of grant type, provider or version.
        /// </summary>
        public override bool SupportPassword
        {
            get
            {
                return true;
            }
        }
    }
}
