using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Nemiro.OAuth;
using TelriTor.Common.Web;
using TelriTor.OAuth;

namespace TelriTor.Common.Connectivity {
	/// <summary>
	/// Most OAuth settings live in a single OAuthConnectionInfo object and the properties below
	/// pass straight through to it. Only the JWT sign mode, token caching flag, scope,
	/// remove-auth-header flag and the three token strings are kept in this class's own fields.
	/// </summary>
	public class OAuthConnectionBase : HttpConnectionBase, ISupportRetainConnection, ICustomSslSupport {
		#region Fields 
		private OAuthConnectionInfo _oauthconninfo;
		private JwtSignMode _jwtSignMode;
		private bool _cacheToken;
		private string _scope;
		private bool _removeAuthHeader;
		//When using OAuth 1.0 the signature is stored in Access Token Secret. Dont confuse it with Clien Secret
		private string _accessTokenSecret;
		private string _accessToken;
		private string _refreshToken;
		#endregion

		#region Constructor 
		/// <summary>
		/// The two delegates are handed to the base class and are how it writes properties to a
		/// connection string and reads them back. The bool passed to the first one asks for
		/// sensitive values to be hidden.
		/// </summary>
		public OAuthConnectionBase(Func<bool, string> funcPropsToToConnString, Action<string> funcConnStringToProps, string authUrl, string tokenUrl, string defaultScope)
			: base(funcPropsToToConnString, funcConnStringToProps) {
			_oauthconninfo = new OAuthConnectionInfo();
			// Proxy and client certificate settings come from the base class, so the base
			// constructor has to run before these assignments. The OAuth info then holds the same
			// objects the HTTP layer uses.
			_oauthconninfo.ProxyInfo = Proxy;
			_oauthconninfo.ClientCertificateInfo = ClientCertificateInfo;
			// These three are set after the info object exists because their setters write into
			// it. Doing it earlier would throw a NullReferenceException.
			AuthUrl = authUrl;
			TokenUrl = tokenUrl;
			Scope = defaultScope;
			
		}
		#endregion

		#region Properties 

		#region UI Properties
		/// <summary>
		/// Connection parameters whose values are not trimmed
		/// </summary>
		private static List<string> _OptionsToSkipValueTrim = new List<string> { PROP_CUSTOM_TOKEN_PREFIX };
		#endregion
		#region Public Properties 
		#region OAuth defined properties 
		/// <summary>
		/// Signature Method for OAuth 1.0. Possible values are PLAINTEXT, HMAC-SHA1, HMAC-SHA256, HMAC-SHA512, RSA-SHA1, RSA-SHA256, RSA-SHA512
		/// </summary>
		public string SignatureMethod {
			get { return _oauthconninfo.SignatureMethod; }
			set { _oauthconninfo.SignatureMethod = value; }
		}
		public string AppVer {
			get { return _oauthconninfo.AppVer; }
			set { _oauthconninfo.AppVer = value; }
		}
		/// <summary>
		/// Prop1 and Prop2 are a free name/value pair for provider-specific data. They are not
		/// written by CreateConnectionStringFromProperties here.
		/// </summary>
		public string Prop1Name {
			get { return _oauthconninfo.Prop1Name; }
			set { _oauthconninfo.Prop1Name = value; }
		}
		public string Prop1Value {
			get { return _oauthconninfo.Prop1Value; }
			set { _oauthconninfo.Prop1Value = value; }
		}
		public string Prop2Name {
			get { return _oauthconninfo.Prop2Name; }
			set { _oauthconninfo.Prop2Name = value; }
		}
		public string Prop2Value {
			get { return _oauthconninfo.Prop2Value; }
			set { _oauthconninfo.Prop2Value = value; }
		}
		/// <summary>
		/// URL to start OAuth Process : As per Oauth 1.0 spec, "request_token" (i.e. called RequestTokenURL)
		/// </summary>
		public string RequestTokenUrl {
			get { return _oauthconninfo.RequestTokenUrl; }
			set { _oauthconninfo.RequestTokenUrl = value; }
		}


		/// <summary>
		/// URL to start OAuth Authorization Process : As per Oauth 2.0 spec, "authorize" (i.e. called AuthURL). Also Called Site URL or Server URL.
		/// </summary>
		public string AuthUrl {
			get { return _oauthconninfo.AuthUrl; }
			set { _oauthconninfo.AuthUrl = value; }
		}

		/// <summary>
		/// URL to request Access Token/Code : As per Oauth 1.0 spec, "access_token" or Oauth 2.0 spec, "token".
		/// </summary>
		public string TokenUrl {
			get { return _oauthconninfo.TokenUrl; }
			set { _oauthconninfo.TokenUrl = value; }
		}
		/// <summary>
		/// Return URL specified in the OAuth AppSettings
		/// </summary>
		public string ReturnUrl {
			get { return _oauthconninfo.ReturnUrl; }
			set { _oauthconninfo.ReturnUrl = value; }
		}
		/// <summary>
		/// Content Type for final content
		/// </summary>
		public string ContentType {
			get { return _oauthconninfo.ContentType; }
			set { _oauthconninfo.ContentType = value; }
		}
		/// <summary>
		/// Enable Disable PKCE Code Verifier/Challenge Checkbox
		/// </summary>
		public bool EnableCodeVerifier {
			get { return _oauthconninfo.EnableCodeVerifier; }
			set { _oauthconninfo.EnableCodeVerifier = value; }
		}
		/// <summary>
		/// When true and ReturnUrl is null uses a loopback URL for the authorize page.
		/// </summary>
		public bool UseLoopbackUrlForDefault {
			get { return _oauthconninfo.UseLoopbackUrlForDefault; }
			set { _oauthconninfo.UseLoopbackUrlForDefault = value; }
		}


		public string CustomWarningForFullMode {
			get { return _oauthconninfo.CustomWarningForFullMode; }
			set { _oauthconninfo.CustomWarningForFullMode = value; }
		}
		public bool AuthorizeInFullBrowser {
			get { return _oauthconninfo.AuthorizeInFullBrowser; }
			set { _oauthconninfo.AuthorizeInFullBrowser = value; }
		}
		/// <summary>
		/// The value is kept locally instead of in the OAuth info, so anything that reads only the
		/// info object will not see it.
		/// </summary>
		public JwtSignMode JwtSignMode {
			get { return _jwtSignMode; }
			set { _jwtSignMode = value; }
		}

		/// <summary>
		/// Some OAuth providers (e.g. Microsoft Dynamics AX API) may require you to pass additional information along with standard attributes (e.g. resource=SOME-URL) when you fetch a new Access Token using the Token URL.
		///Enter additional attributes in key\=value pairs separated by ampersand [&amp;] (e.g. Prop1=aaaa&amp;Prop2=bbbb). In case of GenericJwt provide then form this is claim set (e.g. sub=some-user-id&amp;user_grant=1&amp;force_key_from_file=1&amp;extra1=zzz&amp;extra2=zzz). You can use system attribute along with custom ones. System attributes are not included in libe bet but acts as control properties.
		///Here are list of supported system attributes.
		/// jwt_user_grant = (1|0) //This attribute controls if impersonation is invoked
		/// jwt_force_key_from_file = (1|0) //This attribute controls if only signing using private key
		/// jwt_pkcs_version = (1|8) 
		/// jwt_expires_in_sec = (0 to 3600 - default 600 sec - check your API doc what exactly supports)
		/// jwt_algo - (HS1|HS256|HS384|HS512|MD5)
		/// jwt_include_client_id_secret - (1|0)
		/// jwt_custom_attr - (custom attr name for signed jwt field)
		///If you set jwt_user_grant = 1  then it invokes impersonation token call i.e. grant_type = urn:ietf:params:oauth:grant-type:jwt-bearer assertion = {signed-jwt} extra-attribute1 = some-value extra-attribute2 = some-value
		///If you set jwt_user_grant = 0 (or missing) then it invokes aplication credentails token call i.e. grant_type = client_credentials client_assertion = {signed-jwt} client_assertion_type = urn:ietf:params:oauth:client-assertion-type:jwt-bearer scope = {oauth scopes} client_id = [your oauth application id] extra-attribute1 = some-value extra-attribute2 = some-value
		///See JwtSignMode property to control more aspects of JWT signing
		///
		/// </summary>
		public string ExtraAttributesForTokenRequest {
			get { return _oauthconninfo.ExtraAttributesForTokenRequest; }
			set { _oauthconninfo.ExtraAttributesForTokenRequest = value; }
		}

		/// <summary>
		/// Some OAuth providers (e.g. Zoho) may require you to pass additional information along with standard attributes (e.g. access_type=offline) when you start 3-legged oauth process using /auth URL.
		///Enter additional attributes in key\=value pairs separated by ampersand [&amp;] (e.g. Prop1=aaaa&amp;Prop2=bbbb )
		/// </summary>
		public string ExtraAttributesForAuthRequest {
			get { return _oauthconninfo.ExtraAttributesForAuthRequest; }
			set { _oauthconninfo.ExtraAttributesForAuthRequest = value; }
		}
		/// <summary>
		/// Path where token refresh information is stored.
		/// </summary>
		public string RefreshTokenFilePath {
			get { return _oauthconninfo.RefreshTokenFilePath; }
			set { _oauthconninfo.RefreshTokenFilePath = value; }
		}
		/// <summary>
		/// True = share token across connections and processes. False = do not share. (i.e. each connection has own token)
		/// </summary>
		public bool CacheToken {
			// CacheToken is kept in a local field and is neither written to nor read from the
			// connection string in this class.
			get { return _cacheToken; }
			set { _cacheToken = value; }
		}
		
		/// <summary>
		/// How many seconds before token is expected to expire.
		/// </summary>
		public Int64 ExpiresAfterSec {
			get { return _oauthconninfo.ExpiresAfterSec; }
			set { _oauthconninfo.ExpiresAfterSec = value; }
		}
		/// <summary>
		/// If multiple scopes specified then separator is used to split single string into multiple.
		/// </summary>
		public string ScopeSeparator {
			get { return _oauthconninfo.ScopeSeparator; }
			set { _oauthconninfo.ScopeSeparator = value; }
		}
		/// <summary>
		/// Scope(s) used in OAuth process. This is only used when you authorize for first time (login screen)
		/// </summary>
		public string Scope {
			// Scope is stored only in this class, not in the OAuth info object. It is still saved
			// and restored through the connection string.
			get { return _scope; }
			set { _scope = value; }
		}
		/// <summary>
		/// Timeout in mili seconds.
		/// </summary>
		/// 
		public int Timeout {
			get { return _oauthconninfo.Timeout; }
			set { _oauthconninfo.Timeout = value; }
		}

		public string TimestampForTesting {
			// This reads and writes a static on OAuthUtility, so setting it on one connection
			// affects every connection in the process.
			get { return OAuthUtility.TimeStampForTesting; }
			set { OAuthUtility.TimeStampForTesting = value; }
		}
		/// <summary>
		/// Nounce generates a unique string to avoid multiple calls in OAuth. This can be useful for testing scenarios where you want to use same input values to generate same output OAuth string
		/// </summary>
		public string NounceForTesting {
			// Also a process-wide static on OAuthUtility, like TimestampForTesting.
			get { return OAuthUtility.RandomKeyForTesting; }
			set { OAuthUtility.RandomKeyForTesting = value; }
		}
		/// <summary>
		/// Embeded or Full browser OAuth UI
		/// </summary>
		public OAuthTokenUIMode TokenUIMode {
			get { return _oauthconninfo.TokenUIMode; }
			set { _oauthconninfo.TokenUIMode = value; }
		}
		/// <summary>
		/// Visible Button or Auto token refresh when connecting
		/// </summary>
		public OAuthTokenRefreshMode TokenRefreshMode {
			get { return _oauthconninfo.TokenRefreshMode; }
			set { _oauthconninfo.TokenRefreshMode = value; }
		}

		public SslVersion SslVersion {
			get { return _oauthconninfo.SslVersion; }
			set { _oauthconninfo.SslVersion = value; }
		}

		public OAuthVersion OAuthVersion {
			get { return _oauthconninfo.OAuthVersion; }
			set { _oauthconninfo.OAuthVersion = value; }
		}
		public OAuthGrantType GrantType {
			get { return _oauthconninfo.GrantType; }
			set { _oauthconninfo.GrantType = value; }
		}
		public OAuthServiceProvider ServiceProvider {
			get { return _oauthconninfo.ServiceProvider; }
			set { _oauthconninfo.ServiceProvider = value; }
		}
		public string ApiCategory {
			get { return _oauthconninfo.ApiCategory; }
			set { _oauthconninfo.ApiCategory = value; }
		}
		#endregion

		/// <summary>
		/// ClientId set by Marketplace Vendor
		/// </summary>
		public string DefaultClientId {
			get { return _oauthconninfo.DefaultClientId; }
			set { _oauthconninfo.DefaultClientId = value; }
		}

		/// <summary>
		/// ClientSecret set by Marketplace Vendor
		/// </summary>
		public string DefaultClientSecret {
			get { return _oauthconninfo.DefaultClientSecret; }
			set { _oauthconninfo.DefaultClientSecret = value; }
		}

		/// <summary>
		/// UserName for OAuth Password Flow (grant_type=password)
		/// </summary>
		public string UserName {
			// The public name is UserName, but it maps to the info object's UserId.
			get { return _oauthconninfo.UserId; }
			set { _oauthconninfo.UserId = value; }
		}
		/// <summary>
		/// Password for OAuth Password Flow (grant_type=password). Not secure if sending in Body (No SSL)
		/// </summary>
		public string Password {
			get { return _oauthconninfo.Password; }
			set { _oauthconninfo.Password = value; }
		}
		/// <summary>
		/// ClientId set by End user
		/// </summary>
		public string ClientId {
			get { return _oauthconninfo.ClientId; }
			set { _oauthconninfo.ClientId = value; }
		}
		/// <summary>
		/// ClientSecret set by End user
		/// </summary>
		public string ClientSecret {
			get { return _oauthconninfo.ClientSecret;}
			set { _oauthconninfo.ClientSecret = value; }
		}
		/// <summary>
		/// Which app (Vendor provided or End user provided) to use
		/// </summary>
		public bool UseCustomApp {
			get { return _oauthconninfo.UseCustomApp; }
			set { _oauthconninfo.UseCustomApp = value; }
		}
		/// <summary>
		/// Read-only. Its value comes from the info object, which works it out from its own state.
		/// </summary>
		protected bool UseDefaultApp {
			get { return _oauthconninfo.UseDefaultApp; }
		}
		/// <summary>
		/// False = Create SHA1 Signature string using OAuth process and add it in Authorization Header. True = Added OAuth information to the URL (querystring) on each call (e.g Sage50)
		/// </summary>
		public bool EnableOAuthOverUrl {
			// The property is named EnableOAuthOverUrl here, but it maps to UseOAuthOverUrl on the
			// info object.
			get { return _oauthconninfo.UseOAuthOverUrl; }
			set {_oauthconninfo.UseOAuthOverUrl = value;}
		}
		/// <summary>
		/// Custom Authorization Header format
		/// </summary>
		public string CustomAuthHeader {
			get { return _oauthconninfo.CustomAuthHeader; }
			set { _oauthconninfo.CustomAuthHeader = value; }
		}
		public string CustomTokenPrefix {
			get { return _oauthconninfo.CustomTokenPrefix; }
			set { _oauthconninfo.CustomTokenPrefix = value; }
		}
		public bool RemoveAuthHeader {
			get { return _removeAuthHeader; }
			set { _removeAuthHeader = value; }
		}


		#region Token Related Parameters Public Properties
		/// <summary>
		/// Picks the user's app credentials when UseCustomApp is true, and the vendor defaults
		/// otherwise. The result may be null if the chosen pair was never set.
		/// </summary>
		public string GetClientId() {
			return UseCustomApp ? ClientId : DefaultClientId;

		}
		public string GetClientSecret() {
			return UseCustomApp ? ClientSecret : DefaultClientSecret;

		}
		/// <summary>
		/// When using OAuth 1.0 the signature is stored in Access Token Secret. Dont confuse it with Clien Secret
		/// </summary>
		/// 
		public string AccessTokenSecret {
			get { return _accessTokenSecret; }
			set { _accessTokenSecret = value; }
		}
		/// <summary>
		/// Access Token string to be passed for each call after authentication
		/// </summary>
		public string AccessToken {
			get { return _accessToken; }
			set { _accessToken = value; }
		}

		/// <summary>
		/// Refresh token returned from Service Token Call. Normally expects API to support this as few API needs this
		/// </summary>
		public string RefreshToken {
			get { return _refreshToken; }
			set { _refreshToken = value; }
		}
		#endregion


		#endregion
		#endregion
		#region Public Functions 

		public override void Disconnect() {
			base.Disconnect();
		}
		#endregion


		#region Private Functions 
		#region Helper Functions 
		/// <summary>
		/// Trims any trailing separators from the first part and then adds exactly one. This keeps
		/// doubled separators out of the output. For example, with ';' as the separator, "a=1;;"
		/// and "b=2" become "a=1;b=2". A null pair1 throws.
		/// </summary>
		protected string JoinPair(string pair1, string pair2) {
			return pair1.TrimEnd(CommonDefs.PROP_TOKENS_SEP_CHAR) + CommonDefs.PROP_TOKENS_SEP_CHAR + pair2;
		}
		/// <summary>
		/// This function can be used to create Common connection string properties. To include rest of the properties in child. You need to override this function in child class and call this base function and then add your own properties.
		/// </summary>
		/// <param name="hidesensetive"></param>
		/// <returns>ConnectionString</returns>
		protected virtual string CreateConnectionStringFromProperties(bool hidesensetive) {
			string conn = string.Empty;

			AddPair(ref conn, PROP_AUTH_URL, AuthUrl);
			AddPair(ref conn, PROP_TOKEN_URL, TokenUrl);
			AddPair(ref conn, PROP_REQ_TOKEN_URL, RequestTokenUrl);
			AddPair(ref conn, PROP_CLIENT_ID, ClientId);
			AddPair(ref conn, PROP_SCOPES, Scope);
			// Timeout and the bool flags go through AddPair overloads that are not string-based.
			// Loading reads them back with GetSafeInt and GetSafeBool.
			AddPair(ref conn, PROP_TIMEOUT, Timeout);
			AddPair(ref conn, PROP_USE_CUSTOM_APP, UseCustomApp);
			AddPair(ref conn, PROP_CUSTOM_AUTH_HEADER, CustomAuthHeader);
			AddPair(ref conn, PROP_CUSTOM_TOKEN_PREFIX, CustomTokenPrefix);
			AddPair(ref conn, PROP_REMOVE_AUTH_HEADER, RemoveAuthHeader);

			// The client secret is written only here, so a hidden string never contains it, while
			// ClientId is always written.
			if (!hidesensetive) {
				AddPair(ref conn, PROP_CLIENT_SECRET, ClientSecret);
				AddPair(ref conn, PROP_ACCESS_TOKEN, AccessToken);
				AddPair(ref conn, PROP_ACCESS_TOKEN_SECRET, AccessTokenSecret);
				AddPair(ref conn, PROP_REFRESH_TOKEN, RefreshToken);
			}

			AddPair(ref conn, PROP_ENABLE_OAUTH_OVER_URL, EnableOAuthOverUrl);
			AddPair(ref conn, PROP_RefreshTokenFilePath, RefreshTokenFilePath);

			// The HTTP-level pairs are added after the OAuth pairs, and the base class then
			// appends its own on top.
			conn = AddHttpConnStrInfo(hidesensetive, conn);

			conn = base.CreateConnectionStringFromProperties(hidesensetive, conn);
			// Strips the trailing separator left by the last AddPair, so the result never ends
			// with the separator character.
			return conn.TrimEnd(CommonDefs.PROP_TOKENS_SEP_CHAR);
			
		}
		/// <summary>
		/// List of Connection Parameter Names which should be skipped from value Trim
		/// </summary>
		/// <returns></returns>
		protected static List<string> GetOptionsToSkipValueTrim() {
			// This returns the shared list itself, not a copy, so a caller that changes it changes
			// trimming for every instance.
			return _OptionsToSkipValueTrim;
		}

		/// <summary>
		/// Converts Connection String to Properties (i.e. Set properties from connection string)
		/// </summary>
		/// <param name="connStr"></param>
		protected override void LoadPropertiesFromConnectionString(string connStr, Dictionary<string, string> lookup) {
			// A null lookup is built here with the skip-trim list. A subclass that has already
			// parsed the string can pass its own lookup to avoid parsing twice.
			if (lookup == null)
				lookup = GetConnectionStringLookup(connStr, GetOptionsToSkipValueTrim());

			// The base properties load first, then the OAuth ones from the same lookup, then the
			// HTTP ones last.
			base.LoadPropertiesFromConnectionString(connStr, lookup);


			// UseCustomApp is read first. GetClientId and GetClientSecret depend on it to decide
			// which credentials apply.
			UseCustomApp = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_USE_CUSTOM_APP, UseCustomApp), UseCustomApp);
			// Each value falls back to the current property value when its key is missing. A
			// missing or null result becomes an empty string or a default, so these properties are
			// never null after loading.
			RequestTokenUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_REQ_TOKEN_URL, RequestTokenUrl), "");
			AuthUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_AUTH_URL, AuthUrl), "");
			TokenUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_TOKEN_URL, TokenUrl), "");
			ClientId = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_CLIENT_ID, ClientId), "");
			ClientSecret = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_CLIENT_SECRET, ClientSecret), "");
			AccessToken = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_ACCESS_TOKEN, AccessToken), "");
			AccessTokenSecret = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_ACCESS_TOKEN_SECRET, AccessTokenSecret), "");
			RefreshToken = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_REFRESH_TOKEN, RefreshToken), "");
			// A timeout value that cannot be parsed becomes 0.
			Timeout = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_TIMEOUT, Timeout), 0);
			Scope = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_SCOPES, Scope), "");
			EnableOAuthOverUrl = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_ENABLE_OAUTH_OVER_URL, EnableOAuthOverUrl), false);
			CustomAuthHeader = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_CUSTOM_AUTH_HEADER, CustomAuthHeader), "");
			// This key is read without trimming, so a trailing space in the prefix survives. For
			// example, "Bearer " stays "Bearer " and does not become "Bearer".
			CustomTokenPrefix = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_CUSTOM_TOKEN_PREFIX, CustomTokenPrefix, false, GetOptionsToSkipValueTrim()), "");
			RemoveAuthHeader = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, PROP_REMOVE_AUTH_HEADER, RemoveAuthHeader, false), false);
			RefreshTokenFilePath = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_RefreshTokenFilePath, RefreshTokenFilePath), "");
			// The HTTP settings load last, after all the OAuth values are in place.
			LoadHttpConnInfo(connStr, lookup);

		}
		#endregion

		#endregion

		#region UI Property Names & Its Descriptions (used by oauth netclient to load connection string in proeprt list on ui) 
		//Common
		public const string PROP_PROVIDER = "Provider";
		public const string PROP_PROVIDER_DESC = "";
		public const string PROP_RENEW_BEFORE = "RenewBeforeSec";
		/// <summary>
		/// The text describes the renewal rule the token logic is expected to follow. With 0,
		/// renewal happens 300 seconds before expiry. When the token lifetime is 600 seconds or
		/// less, it happens 20 seconds before expiry instead.
		/// </summary>
		public const string PROP_RENEW_BEFORE_DESC = "How many seconds before token should be renewed. Enter 0 for default value=300 seconds (i.e. renew before 300 seconds). This setting is useful if API doesnt like token call too early (i.e. default 5 mins before expiration). If API token expiration is less than or equal to 600 seconds then renew before is set to 20 seconds before expiration.";
		public const string PROP_OAUTH_VER = "OAuthVersion";
		public const string PROP_OAUTH_VER_DESC = "";

		public const string PROP_CacheToken = "CacheToken";
		public const string PROP_CacheToken_DESC = "Set this option and enter a valid file path to cache the token. This option is helpful for some API providers, which enforce a limit on the number of active tokens. By checking this option, it reuses tokens across multiple connections / threads and processes so all of them uses only one active token and avoids extra token calls reducing number of token fetch calls. To enable token sharing you must use the same token cache file path in all connections connecting to the same API / using the same credentials.";
		public const string PROP_RefreshTokenFilePath = "RefreshTokenFilePath";
		public const string PROP_RefreshTokenFilePath_DESC = "File path to store token refresh information. Specify this path only if you know that your API keeps changing refresh token when you fetch new access token. For most API you dont have to worry about this option.";

		public const string PROP_ENABLE_OAUTH_OVER_URL = "EnableOAuthOverUrl";
		public const string PROP_ENABLE_OAUTH_OVER_URL_DESC = "Set this option to true if your API requires OAuth credentials and signature to be passed via URL QueryString rather than HTTP Header (Authorization Header). This option is only valid for OAuthVersion=1.0";
		public const string PROP_SignatureMethod = "SignatureMethod";
		public const string PROP_SignatureMethod_DESC = "Signature Method for OAuth 1.0. Possible values are PLAINTEXT, HMAC-SHA1, HMAC-SHA256, HMAC-SHA512, RSA-SHA1, RSA-SHA256, RSA-SHA512";
		public const string PROP_DoNotIncludeEmptyParamsInSignature = "DoNotIncludeEmptyParamsInSignature";
		public const string PROP_DoNotIncludeEmptyParamsInSignature_DESC = "Do not include key=value pair in OAuth1 signature if value is empty. This setting is ignored for OAuth2. For certain API providers you have to check this setting to avoid signature mismatch.";

		public const string PROP_DoNotIncludeCredentialsInHeader = "DoNotIncludeCredentialsInHeader";
		public const string PROP_DoNotIncludeCredentialsInHeader_DESC = "When you set this option to true Authorization header is not sent when grant type=Password or client credentials (OAuth 2.0). Change this option only when server rejects credentials passed via header.";
		
		public const string PROP_DoNotIncludeCredentialsInBody = "DoNotIncludeCredentialsInBody";
		public const string PROP_DoNotIncludeCredentialsInBody_DESC = "When you set this option to true then password and userid is sent via Authorization header (Base64 encoded) rather than Body (e.g. userid=myuser&password=mypass123). Change this option only when you get error if credentials found in body.";
		
		public const string PROP_ContentType = "ContentType";
		public const string PROP_ContentType_DESC = "Set content type here (e.g. application/json) for /token call which needs JSON based input for POST call.";
		
		public const string PROP_ExpiresInAttribute = "ExpiresInAttribute";
		public const string PROP_ExpiresInAttribute_DESC = "Custom attribute which indicates token expiration time in seconds. If you do not specify this by default it will check expires_in attribute in response.";
		
		public const string PROP_AccessTokenAttrName = "AccessTokenAttrName";
		public const string PROP_AccessTokenAttrName_DESC = "Set this to use non standard attribute name from the response for AccessToken (i.e. id_token). Leave this value blank to use default name as per OAuth 2.0 standard (i.e. access_token).";

		public const string PROP_OAUTH_GRANT_TYPE = "GrantType";
		public const string PROP_OAUTH_GRANT_TYPE_DESC = "OAuth grant_type to use. Default is AuthorizationCode. For 3-legged authorization its AuthorizationCode (Popup login form and obtains token). If you want to user UserId/Password to get token then use Password grant (No login form displayed). If you want to use ClientID/ClientSecret to get token then use ClientCredentials grant type (No login form displayed). Refer your API documentation before assuming that your API supports these three grant types. Its possible that your API may support only one grant type out of these three types (i.e AuthorizationCode, Password and ClientCredentials).";
		
		public const string PROP_OAUTH_SCOPE_SEPARATOR = "ScopeSeparator";
		public const string PROP_OAUTH_SCOPE_SEPARATOR_DESC = "";
		/// <summary>
		/// The default scope separator is a single space, so "read write" splits into two scopes.
		/// </summary>
		public const string PROP_OAUTH_SCOPE_SEPARATOR_DEFAULT = " ";
		public const string PROP_OAUTH_RETURN_URL = "ReturnUrl";
		public const string PROP_OAUTH_RETURN_URL_DESC = "OAuth Return URL. After initial login short lived authorization code is sent to this URL before AccessToken is acquired. If you don't have a secure URL then use https://oauth-return.example/oauth/";

		#region OpenIdConnect 
		public const string PROP_OAUTH_ENABLE_CODE_VERIFIER = "EnableCodeVerifier";
		public const string PROP_OAUTH_ENABLE_CODE_VERIFIER_DESC = "Enables PKCE feature (RFC 7636) which passes code_challenge / code_verifier for authorization and token call (e.g. get refresh_token call)";

		public const string PROP_OAUTH_AUTHORIZE_IN_FULL_BROWSER = "AuthorizeInFullBrowser";
		public const string PROP_OAUTH_AUTHORIZE_IN_FULL_BROWSER_DESC = "Hides embedded browser popup on generate token click and uses system default full browser to finish the OAuth login / token extraction flow.";
		public const string PROP_OAUTH_USE_LOOPBACK_URL_FOR_DEFAULT = "UseLoopbackUrlForDefault";
		public const string PROP_OAUTH_USE_LOOPBACK_URL_FOR_DEFAULT_DESC = "Uses localhost as Redirect URL when its not set. Loopback URL is dynamically generated port e.g. http://localhost:12345 (it uses random available port)";
		public const string PROP_OAUTH_CUSTOM_WARNING_FOR_FULLMODE = "CustomWarningForFullMode";
		public const string PROP_OAUTH_CUSTOM_WARNING_FOR_FULLMODE_DESC = "Custom message to show when user click Generate Token and AuthorizeInFullBrowser=true. You may use {crlf} or {tab} placeholder.";
		public const string PROP_OAUTH_JWTSIGNMODE = "JwtSignMode";
		public const string PROP_OAUTH_JWTSIGNMODE_DESC = "Use this setting to enable JWT Signature using Private Key (*.p12, *.pfx or *.pem file) OR use client secret to sign JWT.";
		#endregion
		public const string PROP_OAUTH_EXTRA_ATTR_FOR_TOKEN = "ExtraAttributesForTokenRequest";
		public const string PROP_OAUTH_EXTRA_ATTR_FOR_TOKEN_DESC = @"Some OAuth providers (e.g. Microsoft Dynamics AX API) may require you to pass 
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

See also: JwtSignMode property to control other aspects of signing.";

		public const string PROP_OAUTH_EXTRA_ATTR_FOR_AUTH = "ExtraAttributesForAuthRequest";
		public const string PROP_OAUTH_EXTRA_ATTR_FOR_AUTH_DESC = "Some OAuth providers (e.g. Zoho) may require you to pass additional information along with standard attributes (e.g. access_type=offline) when you start 3-legged oauth process using /auth URL. Enter additional attributes in key/value pairs separated by ampersand [&]  (e.g. Prop1=aaaa&Prop2=bbbb )";
		//Categories
		public const string CAT_OAUTH = "OAuth";


		public const string PROP_REMOVE_AUTH_HEADER = "RemoveAuthHeader";
		public const string PROP_REMOVE_AUTH_HEADER_DESC = "Remove standard \"Authorization\" header if Custom Auth Header set. This option is ignored if you do not have CustomAuthHeader option set. Also this setting is only needed if some API do not like standard auth header along with custom auth header. If you have no case like that then do not set this option.";
		
		public const string PROP_CUSTOM_AUTH_HEADER = "CustomAuthHeader";
		public const string PROP_CUSTOM_AUTH_HEADER_DESC = "Custom header name which includes access token for each request. This option is useful for some API like eBay where you can use OAuth tokens for calling other API (e.g. SOAP / XML)";

		/// <summary>
		/// This key is on the skip-trim list, so that a space the user adds after the prefix is
		/// kept.
		/// </summary>
		public const string PROP_CUSTOM_TOKEN_PREFIX = "CustomTokenPrefix";
		public const string PROP_CUSTOM_TOKEN_PREFIX_DESC = "Prefix string you like to include before access token (e.g. Bearer). We will not add space after this prefix so use space after word if needed to separate prefix from token. ";
		
		public const string PROP_USE_CUSTOM_APP = "UseCustomApp";
		public const string PROP_USE_CUSTOM_APP_DESC = "UseCustomApp";
		
		public const string PROP_TOKEN_REFRESH_MODE = "TokenRefreshMode";
		public const string PROP_TOKEN_REFRESH_MODE_DESC = "";
		
		public const string PROP_SSL_VERSION = "SslVersion";
		public const string PROP_SSL_VERSION_DESC = "Ssl/Tls Protocol version for https URL. Change this setting if your server requires certain version of Ssl/Tls protocol.";

		public const string PROP_REQ_TOKEN_URL = "RequestTokenUrl";
		public const string PROP_REQ_TOKEN_URL_DESC = "URL to get Access Token to make API calls.";
		public const string PROP_AUTH_URL = "AuthUrl";
		public const string PROP_AUTH_URL_DESC = "OAuth Endpoint Url which should be used to start Authorization process (consent/login screen)";
		public const string PROP_TOKEN_URL = "TokenUrl";
		public const string PROP_TOKEN_URL_DESC = "OAuth Endpoint Url which should be used to request Access Token";
		
		public const string PROP_USERNAME = "UserName";
		public const string PROP_USERNAME_DESC = "End-user’s username (only used when OAuth GrantType is Password).";

		public const string PROP_PASSWORD = "Password";
		public const string PROP_PASSWORD_DESC = "End-user’s password (only used when OAuth GrantType is Password).";
		
		public const string PROP_CLIENT_ID = "ClientId";
		public const string PROP_CLIENT_ID_DESC = "Client Id or sometimes known as OAuth Application Id for your registered OAuth Application. If you are using DefaultApp provided by TelriTor then ignore this property.";
		
		public const string PROP_CLIENT_SECRET = "ClientSecret";
		public const string PROP_CLIENT_SECRET_DESC = "Client Secret or sometimes known as OAuth Application Secret for your registered OAuth Application. If you are using DefaultApp provided by TelriTor then ignore this property.";

		/// <summary>
		/// The Scope key has no _DESC constant next to it; PROP_SCOPES_DESC is declared further
		/// down.
		/// </summary>
		public const string PROP_SCOPES = "Scope";

		public const string PROP_REFRESH_TOKEN = "RefreshToken";
		public const string PROP_ACCESS_TOKEN_SECRET = "AccessTokenSecret";
		public const string PROP_ACCESS_TOKEN = "AccessToken";
		public const string PROP_TIMEOUT = "Timeout";

		public const string PROP_EXTRA_PROP1_NAME = "Prop1Name";
		public const string PROP_EXTRA_PROP1_NAME_DESC = "Name for extra property used to store provider specific information";
		public const string PROP_EXTRA_PROP1_VALUE = "Prop1Value";
		public const string PROP_EXTRA_PROP1_VALUE_DESC = "Value for extra property used to store provider specific information";

		public const string PROP_EXTRA_PROP2_NAME = "Prop2Name";
		public const string PROP_EXTRA_PROP2_NAME_DESC = "Name for extra property used to store provider specific information";
		public const string PROP_EXTRA_PROP2_VALUE = "Prop2Value";
		public const string PROP_EXTRA_PROP2_VALUE_DESC = "Value for extra property used to store provider specific information";

		public const string PROP_ACCESS_TOKEN_DESC = "AccessToken for authenticated REST API calls. This token is included along with each secure call you make to OAuth enabled REST API (Usually via Authorization Header. e.g. Authorization: Bearer xxxxxxxxxxxx). Some OAuth services such as Google expires AccessToken in short time (e.g. 1 hour) and some services such as Facebook has long lasting token (e.g. 60 days). Read your OAuth provider API documentation to learn more. If API supports renewing token then this connection manager will do automatically for you.";

		public const string PROP_ACCESS_TOKEN_SECRET_DESC = "Token secret used to sign OAuth 1.0 Request (OAuth 1.0 enabled services such as Twitter use this)";

		public const string PROP_REFRESH_TOKEN_DESC = "Some OAuth 2.0 services such as Google API supports RefreshToken so when AccessToken expires you can request new AccessToken without going through manual authorization screen (login screen) again.";

		public const string PROP_SCOPES_DESC = "Scope(s) for OAuth. This is only used when you authorize for first time (login screen).";
		#endregion
	}
}
