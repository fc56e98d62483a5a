/*
 * Exposes an SSIS connection manager for REST calls signed with OAuth 1 or OAuth 2, and keeps all
 * of its settings in one OAuthConnection property bag held by the base class. Every public
 * property reads or writes that bag through the ConnectionPropBag accessor, which creates the bag
 * on first use and reapplies default SSL settings on each access. Validate checks grant-specific
 * required values before a package runs. AcquireConnection then either hands out one shared
 * connection or connects a fresh clone of the bag, and ReleaseConnection undoes whichever path was
 * taken, both keyed on RetainSameConnection. Persistence stores the connection string as an XML
 * attribute and routes secret values through LoadSecureProps and SaveSecureProps.
 */
using System;
using System.Linq;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Data.SqlTypes;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Common;
using TelriTor.OAuth;
using TelriTor.Common.Web;
using System.ComponentModel;

namespace TelriTor.PowerPack.ConnectionManager.OAuthConnectionManager
{
    /// <summary>
    /// Registers the class with the SSIS runtime as a connection type, with a designer UI type
    /// given by assembly-qualified name and an embedded icon resource.
    /// </summary>
    [DtsConnection(ConnectionContact = "OAuth; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        ConnectionType = "ZS-OAUTH", DisplayName = "OAuth",
        UITypeName = "TelriTor.PowerPack.ConnectionManager.OAuthConnectionManager.OAuthConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    Description = "Connection manager for REST API with OAuth support (OAuth v1 or v2 support)"
        , IconResource = "TelriTor.PowerPack.Resources.Connection.Generic.ico"
    )
    ]
    public class OAuthConnectionManager : OAuthConnectionManagerBase, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Holds the live connection handed out by AcquireConnection. When RetainSameConnection is
        /// true it is the shared one, updated by reference inside the base helpers; otherwise it is
        /// the most recent clone. It is the only per-instance state in this class, since every
        /// setting lives in the bag.
        /// </summary>
        private OAuthConnection _connection = null;

        public OAuthConnectionManager()
        {
            // Reading ConnectionPropBag here forces the bag to be created before any property
            // setter runs, and that same instance is passed to the base class through SetPropBag.
            SetPropBag(ConnectionPropBag);
        }

        /// <summary>
        /// Kept in the bag, not in a field. AcquireConnection and ReleaseConnection both branch on
        /// it, so a paired acquire and release must see the same value to take matching paths.
        /// </summary>
        public bool RetainSameConnection
        {
            get
            {
                return ConnectionPropBag.RetainSameConnection;
            }

            set
            {
                ConnectionPropBag.RetainSameConnection = value;
            }
        }

        /// <summary>
        /// Hides the base ConnectionPropBag with a typed view. The first read creates an
        /// OAuthConnection when the base slot is null, and the cast assumes that anything already
        /// stored there is an OAuthConnection. SetSSlProps runs on every read, so each property get
        /// or set reapplies the default HTTPS security settings to the bag before touching it.
        /// </summary>
        OAuthConnection ConnectionPropBag
        {
            get
            {
                if (base.ConnectionPropBag == null)
                {
                    base.ConnectionPropBag = new TelriTor.OAuth.OAuthConnection();
                    
                }
                var ret= (OAuthConnection)base.ConnectionPropBag;
                HttpConnectionManagerBase.SetSSlProps(ret, HttpsSecurityProtocolType.Default);
                return ret;
            }
        }

        /// <summary>
        /// UserName and the properties after it are pass-throughs to the bag. None of them keeps a
        /// copy here, so reading one always reflects the bag's current state.
        /// </summary>
        [Category("OAuth"), Description("End-user’s username (only used when OAuth GrantType is Password).")]
        public string UserName
        {
            get { return this.ConnectionPropBag.UserName; }
            set { this.ConnectionPropBag.UserName = value; }
        }

        [Category("OAuth"), Description("Custom header name which includes access token for each request. This option is useful for some API like eBay where you can use OAuth tokens for calling other API (e.g. SOAP / XML)")]
        public string CustomAuthHeader
        {
            get { return this.ConnectionPropBag.CustomAuthHeader; }
            set { this.ConnectionPropBag.CustomAuthHeader = value; }
        }

        [Category("OAuth"), Description("Prefix string you like to include before access token (e.g. Bearer). We will not add space after this prefix so use space after word if needed to separate prefix from token. ")]
        public string CustomTokenPrefix
        {
            get { return this.ConnectionPropBag.CustomTokenPrefix; }
            set { this.ConnectionPropBag.CustomTokenPrefix = value; }
        }

        [Category("OAuth"), Description("Remove standard \"Authorization\" header if Custom Auth Header set. This option is ignored if you do not have CustomAuthHeader option set. Also this setting is only needed if some API do not like standard auth header along with custom auth header. If you have no case like that then do not set this option.")]
        public bool RemoveAuthHeader
        {
            get { return this.ConnectionPropBag.RemoveAuthHeader; }
            set { this.ConnectionPropBag.RemoveAuthHeader = value; }
        }

        /// <summary>
        /// Read by Validate, which derives isXero from it, and by AcquireConnection, which adds a
        /// license check for GenericJwt.
        /// </summary>
        [Category("OAuth"), Description("")]
        public OAuthServiceProvider Provider
        {
            get { return this.ConnectionPropBag.ServiceProvider; }
            set { this.ConnectionPropBag.ServiceProvider = value; }
        }

        /// <summary>
        /// Gates the grant-specific checks in Validate, which apply only when this is OAuth2.
        /// </summary>
        [Category("OAuth"), Description("")]
        public OAuthVersion OAuthVersion
        {
            get { return this.ConnectionPropBag.OAuthVersion; }
            set { this.ConnectionPropBag.OAuthVersion = value; }
        }

        [Category("OAuth"), Description("Use this setting to enable JWT Signature using Private Key (*.p12, *.pfx or *.pem file) OR use client secret to sign JWT.")]
        public JwtSignMode JwtSignMode
        {
            get { return ConnectionPropBag.JwtSignMode; }
            set { ConnectionPropBag.JwtSignMode = value; }
        }

        [Category("OAuth"), Description("How many seconds before token should be renewed. Enter 0 for default value=300 seconds (i.e. renew before 300 seconds). This setting is useful if API doesnt like token call too early (i.e. default 5 mins before expiration). If API token expiration is less than or equal to 600 seconds then renew before is set to 20 seconds before expiration.")]
        public int RenewBeforeSec
        {
            get { return ConnectionPropBag.RenewBeforeSec; }
            set { ConnectionPropBag.RenewBeforeSec = value; }
        }

        /// <summary>
        /// Also used as the token cache file when CacheToken is true, and Validate then requires it
        /// to be non-empty.
        /// </summary>
        [Category("OAuth"), Description("File path to store token refresh information. Specify this path only if you know that your API keeps changing refresh token when you fetch new access token. For most API you dont have to worry about this option.")]
        public string RefreshTokenFilePath
        {
            get { return ConnectionPropBag.RefreshTokenFilePath; }
            set { ConnectionPropBag.RefreshTokenFilePath = value; }
        }

        [Category("OAuth"), Description("Set this option to true if your API requires OAuth credentials and signature to be passed via URL QueryString rather than HTTP Header (Authorization Header). This option is only valid for OAuthVersion=1.0")]
        public bool EnableOAuthOverUrl
        {
            get { return this.ConnectionPropBag.EnableOAuthOverUrl; }
            set
            {
                this.ConnectionPropBag.EnableOAuthOverUrl = value;
            }
        }

        [Category("OAuth"), Description("Do not include key=value pair in OAuth1 signature if value is empty. This setting is ignored for OAuth2. For certain API providers you have to check this setting to avoid signature mismatch.")]
        public bool DoNotIncludeEmptyParamsInSignature
        {
            get { return this.ConnectionPropBag.DoNotIncludeEmptyParamsInSignature; }
            set
            {
                this.ConnectionPropBag.DoNotIncludeEmptyParamsInSignature = value;
            }
        }

        [Category("OAuth"), Description("Signature Method for OAuth 1.0. Possible values are PLAINTEXT, HMAC-SHA1, HMAC-SHA256, HMAC-SHA512, RSA-SHA1, RSA-SHA256, RSA-SHA512")]
        public string SignatureMethod
        {
            get { return this.ConnectionPropBag.SignatureMethod; }
            set
            {
                this.ConnectionPropBag.SignatureMethod = value;
            }
        }

        [Category("OAuth"), Description("When you set this option to true Authorization header is not sent when grant type=Password or client credentials (OAuth 2.0). Change this option only when server rejects credentials passed via header.")]
        public bool DoNotIncludeCredentialsInHeader
        {
            get { return this.ConnectionPropBag.DoNotIncludeCredentialsInHeader; }
            set
            {
                this.ConnectionPropBag.DoNotIncludeCredentialsInHeader = value;
            }
        }

        [Category("OAuth"), Description("When you set this option to true then password and userid is sent via Authorization header (Base64 encoded) rather than Body (e.g. userid=myuser&password=mypass123). Change this option only when you get error if credentials found in body.")]
        public bool DoNotIncludeCredentialsInBody
        {
            get { return this.ConnectionPropBag.DoNotIncludeCredentialsInBody; }
            set
            {
                this.ConnectionPropBag.DoNotIncludeCredentialsInBody = value;
            }
        }

        [Category("OAuth"), Description("Set content type here (e.g. application/json) for /token call which needs JSON based input for POST call.")]
        public string ContentType
        {
            get { return this.ConnectionPropBag.ContentType; }
            set { this.ConnectionPropBag.ContentType = value; }
        }

        [Category("OAuth"), Description("Set this to use non standard attribute name from the response for AccessToken (i.e. id_token). Leave this value blank to use default name as per OAuth 2.0 standard (i.e. access_token).")]
        public string AccessTokenAttrName
        {
            get { return this.ConnectionPropBag.AccessTokenAttrName; }
            set { this.ConnectionPropBag.AccessTokenAttrName = value; }
        }

        [Category("OAuth"), Description("Auth scheme is a prefix in the Authorization header value. e.g. Authorization: Bearer xxxxxxxxxx. Default prefix is Bearer if you dont specify this property. To use blank prefix set this to {none} (including curly brackets). If your prefix has space then another space is not appended otherwise space automatically appended after prefix.")]
        public string AuthScheme
        {
            get { return this.ConnectionPropBag.AuthScheme; }
            set { this.ConnectionPropBag.AuthScheme = value; }
        }

        [Category("OAuth"), Description("")]
        public string ScopeSeparator
        {
            get { return this.ConnectionPropBag.ScopeSeparator; }
            set { this.ConnectionPropBag.ScopeSeparator = value; }
        }

        [Category("OAuth"), Description(
@"Some OAuth providers (e.g. Microsoft Dynamics AX API) may require you to pass 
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
        public string ExtraAttributesForTokenRequest
        {
            get { return this.ConnectionPropBag.ExtraAttributesForTokenRequest; }
            set { this.ConnectionPropBag.ExtraAttributesForTokenRequest = value; }
        }

        [Category("OAuth"), Description("If your provider requires you to pass additional header(s) for each token request or data request then supply this value. You can pass multiple headers in key/value pairs separated by double pipe (e.g. x-header1:AA||x-header2:BB). You can also use functions and system placeholder functions e.g. x-my-auth:<<[$clientid$]:[$clientsecret$], FUN_BASE64ENC>>. Allowed placeholders are [$clientid$], [$clientsecret$], [$userid$], [$password$]. Placeholders replaced first and then functions are invoked. See this help link for details about functions - https://vendor.example/links/?id=10014")]
        public string ExtraHeaders
        {
            get { return this.ConnectionPropBag.ExtraHeaders; }
            set { this.ConnectionPropBag.ExtraHeaders = value; }
        }

        /// <summary>
        /// Validate links this flag to RefreshTokenFilePath: when it is true, an empty or null path
        /// fails validation.
        /// </summary>
        [Category("OAuth"), Description("Set this option and enter a valid file path to cache the token. This option is helpful for some API providers, which enforce a limit on the number of active tokens. By checking this option, it reuses tokens across multiple connections / threads and processes so all of them uses only one active token and avoids extra token calls reducing number of token fetch calls. To enable token sharing you must use the same token cache file path in all connections connecting to the same API / using the same credentials.")]
        public bool CacheToken
        {
            get { return this.ConnectionPropBag.CacheToken; }
            set { this.ConnectionPropBag.CacheToken = value; }
        }

        [Category("OAuth"), Description("Some OAuth providers (e.g. Zoho) may require you to pass additional information along with standard attributes (e.g. access_type=offline) when you start 3-legged oauth process using /auth URL. Enter additional attributes in key/value pairs separated by ampersand [&]  (e.g. Prop1=aaaa&Prop2=bbbb )")]
        public string ExtraAttributesForAuthRequest
        {
            get { return this.ConnectionPropBag.ExtraAttributesForAuthRequest; }
            set { this.ConnectionPropBag.ExtraAttributesForAuthRequest = value; }
        }

        [Category("OAuth"), Description("OAuth Return URL. After initial login short lived authorization code is sent to this URL before AccessToken is acquired. If you don't have a secure URL then use https://vendor.example/oauth/")]
        public string ReturnUrl
        {
            get { return this.ConnectionPropBag.ReturnUrl; }
            set { this.ConnectionPropBag.ReturnUrl = value; }
        }

        /// <summary>
        /// Only Password and ClientCredentials get required-value checks in Validate; any other
        /// grant type passes those checks without further tests.
        /// </summary>
        [Category("OAuth"), Description("OAuth grant_type to use. Default is AuthorizationCode. For 3-legged authorization its AuthorizationCode (Popup login form and obtains token). If you want to user UserId/Password to get token then use Password grant (No login form displayed). If you want to use ClientID/ClientSecret to get token then use ClientCredentials grant type (No login form displayed). Refer your API documentation before assuming that your API supports these three grant types. Its possible that your API may support only one grant type out of these three types (i.e AuthorizationCode, Password and ClientCredentials).")]
        public OAuthGrantType OAuthGrantType
        {
            get { return this.ConnectionPropBag.GrantType; }
            set { this.ConnectionPropBag.GrantType = value; }
        }

        [Category("OAuth"), Description("")]
        public OAuthTokenRefreshMode TokenRefreshMode
        {
            get { return this.ConnectionPropBag.TokenRefreshMode; }
            set { this.ConnectionPropBag.TokenRefreshMode = value; }
        }

        [Category("OAuth"), Description("URL to get Access Token to make API calls.")]
        public string RequestTokenUrl
        {
            get { return this.ConnectionPropBag.RequestTokenUrl; }
            set { this.ConnectionPropBag.RequestTokenUrl = value; }
        }

        [Category("OAuth"), Description("Ssl/Tls Protocol version for https URL. Change this setting if your server requires certain version of Ssl/Tls protocol.")]
        public SslVersion SslVersion
        {
            get { return this.ConnectionPropBag.SslVersion; }
            set { this.ConnectionPropBag.SslVersion = value; }
        }
        /// <summary>
        /// Delegates to the bag like the other properties. LoadFromXML restores settings through
        /// this setter in a single assignment.
        /// </summary>
        public override string ConnectionString
        {
            get { return this.ConnectionPropBag.ConnectionString; }
            set { this.ConnectionPropBag.ConnectionString = value; }
        }

        /// <summary>
        /// Reports at most one error per call, because each check returns Failure as soon as it
        /// fires, so a setup with several missing values shows them one at a time. Base validation
        /// runs first, and any result other than Success is returned unchanged.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            DTSExecResult baseValidateResult = base.Validate(infoEvents);
            if (baseValidateResult != DTSExecResult.Success) return baseValidateResult;

            // isXero relaxes only the secret half of each grant check, Password or ClientSecret.
            // The UserName and ClientId checks still apply for that provider.
            bool isXero = this.Provider == OAuthServiceProvider.XeroPrivateApp;

            // An OAuth1 setup skips both grant blocks and goes straight to the token-cache check.
            if (this.OAuthVersion == OAuthVersion.OAuth2)
            {
                if (this.OAuthGrantType == OAuthGrantType.Password)
                {
                    if (string.IsNullOrEmpty(this.ConnectionPropBag.UserName))
                    {
                        infoEvents.FireError(0, "OAuth Connection Manager", "Username is required when you set OAuthGrantType=Password. Username is also known as 'Consumer Key' in some API documentation (eBay).", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }

                    if (!isXero)
                    {
                        if (string.IsNullOrEmpty(this.ConnectionPropBag.Password))
                        {
                            infoEvents.FireError(0, "OAuth Connection Manager", "Password is required when you set OAuthGrantType=Password. Username is also known as 'Consumer Secret' in some API documentation (eBay).", string.Empty, 0);
                            return DTSExecResult.Failure;
                        }
                    }
                }
            }

            if (this.OAuthVersion == OAuthVersion.OAuth2)
            {
                // Example: OAuthVersion=OAuth2, grant ClientCredentials, ClientId "abc", an empty
                // ClientSecret and a provider other than XeroPrivateApp. The ClientId test passes,
                // isXero is false, so the ClientSecret test fires its error and Failure is
                // returned.
                if (this.OAuthGrantType == OAuthGrantType.ClientCredentials)
                {
                    if (string.IsNullOrEmpty(this.ConnectionPropBag.ClientId))
                    {
                        infoEvents.FireError(0, "OAuth Connection Manager", "Client ID (a.k.a App ID / Consumer Key for some API) is required. Enter ClientId in ClientId box or include ClientId=XXXX in ConnectionString", string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                    if (!isXero)
                    {
                        if (string.IsNullOrEmpty(this.ConnectionPropBag.ClientSecret))
                        {
                            infoEvents.FireError(0, "OAuth Connection Manager", "Client Secret (a.k.a Consumer Secret for some API) is required. Enter ClientSecret in ClientSecret box or include ClientSecret=XXXX in ConnectionString)", string.Empty, 0);
                            return DTSExecResult.Failure;
                        }
                    }
                    
                }
            }

            // This check is independent of OAuth version and grant type, so it also runs for
            // OAuth1 setups.
            if (this.CacheToken)
            {
                if (string.IsNullOrEmpty(this.RefreshTokenFilePath))
                {
                    infoEvents.FireError(0, "OAuth Connection Manager", "You must specify file path for RefreshTokenFilePath when you enble token cache. You must also use same token file path across differnet connections/processes. Without that you do not get benifit of token cache.", string.Empty, 0);
                    return DTSExecResult.Failure;
                }
            }

            return DTSExecResult.Success;
        }

        /// <summary>
        /// Returns an OAuthConnection, either the shared instance or a newly connected clone of the
        /// settings bag.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            // The license check sits before the try block, so it runs outside the finally and only
            // for the GenericJwt provider.
            if (this.Provider == OAuthServiceProvider.GenericJwt)
                base.CheckLicenseDts(false, "GenericJwt OAuth Provider", default(LicenseType), false);

            try
            {
                // Reapplied explicitly before either path so that the bag being retained or cloned
                // carries the default HTTPS settings.
                HttpConnectionManagerBase.SetSSlProps(ConnectionPropBag, HttpsSecurityProtocolType.Default);

                // Shared path: the generic base helper receives _connection by reference and may
                // assign it, which is why the finally block below sees the value it produced.
                if (this.RetainSameConnection)
                    return AcquireConnection<OAuthConnection, OAuthConnection>(txn, this.ConnectionPropBag, ref _connection);

                // Non-shared path: the bag is cloned and the clone, not the bag itself, is
                // connected and stored. Each call overwrites _connection, so only the latest clone
                // is reachable from this field and from ReleaseConnection.
                _connection = (OAuthConnection)this.ConnectionPropBag.Clone();
                object result= _connection.Connect();
                return _connection;
            }
            finally
            {
                // Runs on success and on failure. It reapplies the default HTTPS settings to
                // whatever _connection holds at that point, which can still be the value from an
                // earlier call if Clone or the base helper threw first.
                HttpConnectionManagerBase.SetSSlProps(_connection, HttpsSecurityProtocolType.Default);
            }
        }

        /// <summary>
        /// Must mirror the branch taken by AcquireConnection. RetainSameConnection decides whether
        /// the shared connection goes back to the base helper or the local one is disconnected
        /// here.
        /// </summary>
        public override void ReleaseConnection(object txn)
        {
            if (this.RetainSameConnection)
                ReleaseConnection<OAuthConnection>(txn, ref _connection);
            else
            {
                // Disconnect, then null the field, so a second release call finds null and does
                // nothing more to this object.
                if (_connection != null)
                    _connection.Disconnect();
                _connection = null;

                // txn is disconnected only when it is an OAuthConnection. Null and objects of
                // other types are ignored.
                if (txn != null)
                {
                    OAuthConnection cTxn = txn as OAuthConnection;

                    if (cTxn != null)
                    {
                        cTxn.Disconnect();
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: the root element is checked first, the connection string attribute is
        /// then applied to the bag, and only after that are secret values read. The secret values
        /// are therefore set after anything the connection string assignment put in place.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement);
            this.ConnectionString = GetConnectionStringAttribute(rootElement);
            LoadSecureProps(rootElement);
        }

        /// <summary>
        /// Base secure properties load first, then Password and ClientCertificatePassword are read
        /// from child elements, with an empty string passed as the fallback for each.
        /// </summary>
        protected override void LoadSecureProps(XmlElement rootElement)
        {
            base.LoadSecureProps(rootElement);
            Password = GetElement(rootElement, "Password", "");
            ClientCertificatePassword = GetElement(rootElement, "ClientCertificatePassword", "");
        }


        /// <summary>
        /// Writes the root element, puts the connection string on it as an attribute, then hands
        /// the same root node to SaveSecureProps for the secret values.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode rootNode = CreateRootElement(doc);
            XmlAttribute cnStr = CreateConnectionStringAttribute(doc, rootNode, this.ConnectionString);
            SaveSecureProps(doc, rootNode);
        }

        /// <summary>
        /// Saving of secret values is left entirely to the base implementation; this override adds
        /// nothing beyond it.
        /// </summary>
        protected override void SaveSecureProps(XmlDocument doc, XmlNode rootElement)
        {
            base.SaveSecureProps(doc, rootElement);
        }

        /// <summary>
        /// Tells the base class that this manager accepts a password value.
        /// </summary>
        public override bool SupportPassword { get { return true; } }
    }
}
