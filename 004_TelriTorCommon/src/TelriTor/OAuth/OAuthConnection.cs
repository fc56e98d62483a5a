/*
 * Wraps an OAuth client so that outgoing web requests carry a current access token, and refreshes
 * or re-registers that token when it nears expiry. Connection-string keys become properties
 * through the delegates registered by init, and properties become connection-string keys the same
 * way. Connect must run first to build the client. BuildWebRequest then calls ParseToken, which
 * creates the token on first use and renews it when ShouldRefreshToken reports the renew window
 * has been reached. The token is placed in a header, a URL parameter or a placeholder. With
 * CacheToken or a refresh-token file path, tokens are shared through an encrypted JSON file.
 * Renewals run under a static lock, or under AutoLock when caching.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using Nemiro.OAuth; //Available on NuGet
using Parsing.Gold;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.OAuth;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using static TelriTor.Common.Consts;

namespace TelriTor.OAuth
{
    public class OAuthConnection : OAuthConnectionBase, ISupportMetaUrl, IHttpConnection, IRetrySupport, IProxySupport, IClientCertificateSupport,IHttpCreateRequest, ISupportConnectionString, ISupportConnectionStringFile, ISupportConnect, ICloneable, ISupportTestArguments
    {
        public const string NO_AUTO_EXTRACT = "--no-extract";
        /// <summary>
        /// Current token object. It is null until ParseTokenUnsafe seeds it and is replaced on each
        /// renewal. GetAccessTokenValue and the header and placeholder code read it without
        /// refreshing it themselves.
        /// </summary>
        private AccessToken _accessToken;
        /// <summary>
        /// When this holds a value and the client reports version "1.0a", GetAccessTokenValue
        /// returns it in place of _accessToken.
        /// </summary>
        private OAuthRequestToken _requestToken;
        /// <summary>
        /// Set only by Connect, directly or through GetClientIfNull. Many members dereference it
        /// without a null check, so Connect has to run before requests are built.
        /// </summary>
        private OAuthBase _client;
        /// <summary>
        /// Written into cached tokens by AddExtraPropsToToken, in DateFormat. AccessTokenExpired
        /// and GetCreatedOnDate parse it back with the same format to tell how old a file token is.
        /// </summary>
        private const string CREATED_ON_ATTR = "created_on";
        private const string EXPIRES_IN_ATTR = "expires_in";
        /// <summary>
        /// Replaced by the current token value in URLs and request bodies by OnBeforeSend.
        /// </summary>
        private const string ACCESS_TOKEN_PLACEHOLDER = "<%access_token%>";
        /// <summary>
        /// Last encrypted JSON that SaveTokenToFileIfNeeded wrote to the refresh-token file.
        /// </summary>
        private string _refreshTokenFileContent;

        /// <summary>
        /// The base receives null and empty arguments. init must still run so that
        /// connection-string loading and saving reach this class's methods.
        /// </summary>
        public OAuthConnection()
            : base(null, null, null, null, "")
        {
            init();
        }


        /// <summary>
        /// Backing field for ExpiresInAttribute, the token field name used to read the token
        /// lifetime.
        /// </summary>
        private string _expireToken_Attribute;
        /// <summary>
        /// Moment the token lifetime is counted from. WriteTokenProperties sets it after each seed
        /// or renewal.
        /// </summary>
        private DateTime _start_time;
        private int _renewBeforeSec;
        /// <summary>
        /// Renew window in seconds, used by GetExpireRenewValue when RenewBeforeSec is 0 and the
        /// token lives longer than 600 seconds.
        /// </summary>
        public const int RENEW_BEFORE_SEC_DEFAULT = 300;
        /// <summary>
        /// Static, so one lock is shared by every instance. It serialises ParseTokenUnsafe when
        /// CacheToken is off, and it guards the writes in SetTokenField.
        /// </summary>
        private static object LockObj = new object();

        /// <summary>
        /// Token lifetime in seconds, taken from the last token by WriteTokenProperties. A value of
        /// 0 means the lifetime is unknown, or that ExpireToken forced expiry; ShouldRefreshToken
        /// then sees no time left.
        /// </summary>
        private long _fullTokenExpireInSec;
        /// <summary>
        /// Set when a token has an access_token but none of the expiry fields.
        /// ShouldRefreshAccessTokenFile then stops asking for a time-based refresh.
        /// </summary>
        private bool _fullTokenAlreadyExpired;
        private bool _disableCustomUrl;
        private bool _appendAccessTokenToUrl;
        private string _accessTokenParamName;
        private bool _doNotIncludeTokenInUrl;
        private string _timestampOffset;
        private string _accessTokenAttrName;
        private bool _doNotIncludeCredentialsInHeader;
        private bool _doNotIncludeCredentialsInBody;
        private bool _doNotIncludeEmptyParamsInSignature;

        /// <summary>
        /// Encryption key for token files, built as ClientId + "##" + ClientSecret. A file written
        /// under one client id and secret pair is decrypted with whichever pair is current when it
        /// is read.
        /// </summary>
        private string key
        {
            get
            {
                return ClientId + "##" + ClientSecret;
            }
        }

        /// <summary>
        /// Encrypts with the key, passing data first. Dec below passes the key first, matching the
        /// order CryptUtil takes for each call.
        /// </summary>
        public string Enc(string data)
        {
            return CryptUtil.Encrypt(data, key);
        }

        private string Dec(string data)
        {
            return CryptUtil.Decrypt(key, data);
        }

        /// <summary>
        /// MemberwiseClone copies the delegate fields that init set, and those delegates still
        /// target the original instance. Calling init again makes them point at the clone.
        /// Reference fields such as _client and _accessToken start out shared with the original.
        /// </summary>
        public object Clone()
        {
            OAuthConnection clone = (OAuthConnection)MemberwiseClone();
            clone.init();
            return clone;
        }

        public override string ToString()
        {
            return "";
        }
        /// <summary>
        /// Builds a new client on every call and also exposes it through Inner. When the token
        /// already carries a refresh_token that differs from the connection-string RefreshToken,
        /// the connection-string value overwrites it. On the first connect _accessToken is null, so
        /// nothing is copied.
        /// </summary>
        public object Connect()
        {
            _client = GetClient();
            Inner = _client;
            if (_client != null)
            {
                string refreshtoken = GetTokenFieldAsString("refresh_token");
                if (!string.IsNullOrEmpty(refreshtoken))
                {
                    if (!string.IsNullOrEmpty(RefreshToken) )
                    {
                        if (refreshtoken != RefreshToken) {
                            SetTokenField("refresh_token", RefreshToken);
                        }
                    }
                }
            }

            return _client;
        }

        
        /// <summary>
        /// When not yet connected, this builds a throwaway client just to ask the question. That
        /// client is not kept, but building it still runs GetClient's side effects. A client that
        /// cannot be built counts as not supporting tokens.
        /// </summary>
        public bool TokenNotSupported()
        {
            if (_client != null)
                return _client.TokenNotSupported;

            OAuthBase clientTmp = GetClient();
            return clientTmp == null || clientTmp.TokenNotSupported;
        }

        /// <summary>
        /// Hook that the OAuth library calls to log its own requests. It returns a copy of the
        /// response body only when HTTP logging and response logging are both enabled and a
        /// response exists; otherwise it returns null. Logging errors are written to the console
        /// and do not propagate.
        /// </summary>
        private Stream CopyWebToStream(WebRequest req, WebResponse res, string reqData)
        {
            MemoryStream ms = null;
            try
            {

                bool enableHttpLogging = LcMgr.GetEnableHttpLogFlag();
                if (enableHttpLogging)
                {
                    bool logResponse = LcMgr.GetLogHttpResponseFlag();

                    if (logResponse)
                    {
                        if (res != null)
                            ms = (MemoryStream)WebUtil.CopyAndClose(res.GetResponseStream());
                    }

                    WebUtil.LogRequestResponse(new HttpRequestInfo() { RequestData = reqData, LastRequestData = reqData }, enableHttpLogging, logResponse, req, res, ms);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return ms;
        }
        /// <summary>
        /// Creates the library client from the connection properties. Passing CreateRawWebRequest
        /// means the client's own token calls are built here, unsigned. Because the logging hook is
        /// set on OAuthUtility's static member, the most recent connection's hook is the one in
        /// effect.
        /// </summary>
        private OAuthBase GetClient()
        {
            OAuthUtility.LogRequestResponse = CopyWebToStream;
            var cli = OAuthHelper.CreateClient(UseDefaultApp, ServiceProvider, this.OAuthVersion, RequestTokenUrl, AuthUrl, TokenUrl, ClientId, ClientSecret,
            this.CreateRawWebRequest
            , ScopeSeparator
            , ReturnUrl
            , GrantType
            , Scope
            , UserName
            , Password
            , ExtraAttributesForTokenRequest
            , ExtraAttributesForAuthRequest
            , DoNotIncludeCredentialsInHeader
            , DoNotIncludeCredentialsInBody
            , this.ClientCertificateInfo
            , DoNotIncludeEmptyParamsInSignature
            , ContentType
            , AccessTokenAttrName
            , SignatureMethod
            , EnableCodeVerifier, UseLoopbackUrlForDefault, CustomWarningForFullMode
            , AuthorizeInFullBrowser, JwtSignMode);

            // The certificate is treated as a service-account credential only when all of these
            // hold: the client supports service accounts, a custom app is in use, and the
            // certificate is enabled. Any other case with certificate info present clears the
            // flag.
            if (HasServiceAccountSupport(cli) && ClientCertificateInfo != null && UseCustomApp && ClientCertificateInfo.EnableCertificate)
                ClientCertificateInfo.IsServiceAccount = true;
            else if (ClientCertificateInfo != null)
                ClientCertificateInfo.IsServiceAccount = false;

            // For this provider the client id itself is used as the access token.
            if (ServiceProvider == OAuthServiceProvider.XeroPrivateApp)
                AccessToken = ClientId;

            return cli;
        }

        public static bool HasServiceAccountSupport(OAuthBase client)
        {
            return client is IOAuthServiceAccount;
        }

        public override void Disconnect()
        {
            base.Disconnect();
        }

        /// <summary>
        /// Runs on a clone so that the tested connection keeps its own client and token fields. The
        /// clone starts out sharing the original's token object, so in-place changes made through
        /// SetTokenField are visible to both. A failed Connect gives a false result.
        /// </summary>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            OAuthConnection tmpClient = (OAuthConnection)this.Clone();
            if (tmpClient.Connect() == null)
                return new TestConnectionResult(false);


            bool isTokenRenewed = tmpClient.ParseToken();

            // For the Custom provider only the required settings are checked; a failed check
            // throws with the message from Validate. No test URL or user-info call is made.
            if (tmpClient.ServiceProvider == OAuthServiceProvider.Custom)
            {
                string err = string.Empty;

                if (!tmpClient.Validate(out err))
                    throw new Exception(err);

                return new TestConnectionResult(true, "") { InnerClone = tmpClient };
            }

            
            TestOAuthConnectionArgs defArgs = args as TestOAuthConnectionArgs;
            string userinfo = "";
            
            // A TestUrl passed in TestOAuthConnectionArgs is fetched with the token. Otherwise the
            // provider's user-info call is used, and a null result becomes an empty string.
            if (defArgs != null && !string.IsNullOrEmpty(defArgs.TestUrl))
            {
                userinfo = tmpClient.GetUrl(defArgs.TestUrl).ToString();
            }            
            else
            {
                UniValue userinfoObj = tmpClient.GetUserInfo().Items;
                if (userinfoObj != (string)null)
                    userinfo = userinfoObj.ToString();
                else
                    userinfo = "";   
            }

            return new TestConnectionResult(true, userinfo) { InnerClone = tmpClient };
        }

        /// <summary>
        /// Both helpers need Connect to have set _client, and they use the token as it stands
        /// without refreshing it.
        /// </summary>
        private UserInfo GetUserInfo()
        {
            return _client.GetUserInfo(this._accessToken);
        }

        private RequestResult GetUrl(string url)
        {

            return _client.Get(url, null, null, null, this._accessToken);
        }
        /// <summary>
        /// Each key is read from a case-lowered lookup of the connection string. Some properties
        /// fall back to their current value when the key is absent and to a fixed default when the
        /// value cannot be parsed; for example, a missing cachetoken keeps CacheToken, and an
        /// unparseable one gives false. Others, such as serviceprovider, granttype and
        /// renewbeforesec, fall back to fixed defaults. A renewbeforesec of 0 leaves the renew
        /// window to GetExpireRenewValue.
        /// </summary>
        private void SetAllFieldsFromConnectionStringWithDecrypt(string sConnectionString)
        {
            Dictionary<string, string> loweredConnProperties = GetConnectionStringLookup(sConnectionString, GetOptionsToSkipValueTrim());

            ServiceProvider = CommonUtil.GetSafeEnum<OAuthServiceProvider>(CommonUtil.GetConnParameter(loweredConnProperties, "serviceprovider", OAuthServiceProvider.Custom), OAuthServiceProvider.Custom);

            OAuthVersion = CommonUtil.GetSafeEnum<OAuthVersion>(CommonUtil.GetConnParameter(loweredConnProperties, "oauthversion", TelriTor.OAuth.OAuthVersion.Default), TelriTor.OAuth.OAuthVersion.Default);
            RenewBeforeSec = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(loweredConnProperties, "renewbeforesec", 0), 0);

            ScopeSeparator = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "scopeseparator", string.Empty), string.Empty);

            ReturnUrl = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "returnurl", string.Empty), string.Empty);

            ExtraAttributesForTokenRequest = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "extraAttributesForTokenRequest", string.Empty), string.Empty);
            ExtraAttributesForAuthRequest = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "extraAttributesForAuthRequest", string.Empty), string.Empty);
            ExtraHeaders = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "extraHeaders", string.Empty), ExtraHeaders);


            CacheToken = CommonUtil.GetSafeBool(
             CommonUtil.GetConnParameter(loweredConnProperties, "cachetoken"
              , CacheToken
             ), false);

            EnableCodeVerifier = CommonUtil.GetSafeBool(
                CommonUtil.GetConnParameter(loweredConnProperties, "enablecodeverifier"
                , EnableCodeVerifier
                ), false);

            AuthorizeInFullBrowser = CommonUtil.GetSafeBool(
                CommonUtil.GetConnParameter(loweredConnProperties, "authorizeinfullbrowser"
                , AuthorizeInFullBrowser
            ), false);

            CustomWarningForFullMode = CommonUtil.GetSafeString(
                CommonUtil.GetConnParameter(loweredConnProperties, "customwarningforfullmode"
                , CustomWarningForFullMode
            ), "");

            UseLoopbackUrlForDefault = CommonUtil.GetSafeBool(
                CommonUtil.GetConnParameter(loweredConnProperties, "useloopbackurlfordefault"
                , UseLoopbackUrlForDefault
            ), false);

            JwtSignMode = CommonUtil.GetSafeEnum<JwtSignMode>(CommonUtil.GetConnParameter(loweredConnProperties, "jwtsignmode", TelriTor.OAuth.JwtSignMode.Default), TelriTor.OAuth.JwtSignMode.Default);
            
            TokenRefreshMode = CommonUtil.GetSafeEnum<OAuthTokenRefreshMode>(CommonUtil.GetConnParameter(loweredConnProperties, "tokenrefreshmode", OAuthTokenRefreshMode.Default), OAuthTokenRefreshMode.Default);
            
            this.SslVersion = CommonUtil.GetSafeEnum<SslVersion>(CommonUtil.GetConnParameter(loweredConnProperties, "sslversion", Common.Web.SslVersion.Default), Common.Web.SslVersion.Default);
            
            Prop1Name = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "prop1name", Prop1Name), "");
            Prop1Value = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "prop1value", Prop1Value), "");
            Prop2Name = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "prop2name", Prop2Name), "");
            Prop2Value = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "prop2value", Prop2Value), "");


            GrantType = CommonUtil.GetSafeEnum<OAuthGrantType>(CommonUtil.GetConnParameter(loweredConnProperties, "granttype", OAuthGrantType.Default), OAuthGrantType.Default);
            UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "username", UserName), "");
            Password = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "password", Password), "");
            DoNotIncludeCredentialsInHeader = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(loweredConnProperties, "donotincludecredentialsinheader", DoNotIncludeCredentialsInHeader), false);
            DoNotIncludeCredentialsInBody = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(loweredConnProperties, "donotincludecredentialsinbody", DoNotIncludeCredentialsInBody), false);
            DoNotIncludeEmptyParamsInSignature = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(loweredConnProperties, "donotincludeemptyparamsinsignature", DoNotIncludeEmptyParamsInSignature), false);
            SignatureMethod = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "signaturemethod", SignatureMethod), "");
            ContentType = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "contenttype", ContentType), "");
            ExpiresInAttribute = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "expiresinattribute", ExpiresInAttribute), "");
            AccessTokenAttrName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(loweredConnProperties, "accesstokenattrname", AccessTokenAttrName), "");

            // The base class properties are loaded after this class's own keys (through a derived
            // connection's override, when it has one).
            LoadPropertiesFromConnectionString(sConnectionString, loweredConnProperties);

        }

        /// <summary>
        /// Writes this class's keys and then joins the base class's string after them. The password
        /// is emitted only when hidesensetive is false; the other credentials are left to the base.
        /// </summary>
        protected override string CreateConnectionStringFromProperties(bool hidesensetive)
        {
            string oauthConnStr = string.Empty;

            AddPair(ref oauthConnStr, "serviceprovider", ServiceProvider);
            AddPair(ref oauthConnStr, "oauthversion", OAuthVersion);
            AddPair(ref oauthConnStr, "scopeseparator", ScopeSeparator);
            AddPair(ref oauthConnStr, "returnurl", ReturnUrl);

            AddPair(ref oauthConnStr, "extraAttributesForTokenRequest", ExtraAttributesForTokenRequest);
            AddPair(ref oauthConnStr, "extraAttributesForAuthRequest", ExtraAttributesForAuthRequest);
            AddPair(ref oauthConnStr, "extraHeaders", ExtraHeaders);

            AddPair(ref oauthConnStr, "cachetoken", CacheToken);
            AddPair(ref oauthConnStr, "enablecodeverifier", EnableCodeVerifier);
            AddPair(ref oauthConnStr, "authorizeinfullbrowser", AuthorizeInFullBrowser);
            AddPair(ref oauthConnStr, "useLoopbackUrlForDefault", UseLoopbackUrlForDefault);

            AddPair(ref oauthConnStr, "customwarningforfullmode", CustomWarningForFullMode);

            AddPair(ref oauthConnStr, "jwtsignmode", JwtSignMode);

            AddPair(ref oauthConnStr, "tokenrefreshmode", TokenRefreshMode);

            AddPair(ref oauthConnStr, "sslversion", SslVersion);

            AddPair(ref oauthConnStr, "prop1name", Prop1Name);
            AddPair(ref oauthConnStr, "prop1value", Prop1Value);
            AddPair(ref oauthConnStr, "prop2name", Prop2Name);
            AddPair(ref oauthConnStr, "prop2value", Prop2Value);

            AddPair(ref oauthConnStr, "granttype", GrantType);
            AddPair(ref oauthConnStr, "username", UserName);
            AddPair(ref oauthConnStr, "donotincludecredentialsinheader", DoNotIncludeCredentialsInHeader);
            AddPair(ref oauthConnStr, "donotincludecredentialsinbody", DoNotIncludeCredentialsInBody);
            AddPair(ref oauthConnStr, "donotincludeemptyparamsinsignature", DoNotIncludeEmptyParamsInSignature);
            AddPair(ref oauthConnStr, "signaturemethod", SignatureMethod);
            AddPair(ref oauthConnStr, "contenttype", ContentType);
            AddPair(ref oauthConnStr, "expiresinattribute", ExpiresInAttribute);
            AddPair(ref oauthConnStr, "accesstokenattrname", AccessTokenAttrName);

            AddPair(ref oauthConnStr, "renewbeforesec", RenewBeforeSec);

            if (!hidesensetive) AddPair(ref oauthConnStr, "password", Password); 

            string baseConnProps = base.CreateConnectionStringFromProperties(hidesensetive);
            return JoinPair(oauthConnStr, baseConnProps);
        }





        /// <summary>
        /// Must run in every constructor and after cloning, because these delegates are how the
        /// base reaches this instance's conversion methods.
        /// </summary>
        private void init()
        {

            FuncConnStringToProps = SetAllFieldsFromConnectionStringWithDecrypt;
            FuncPropsToConnString = CreateConnectionStringFromProperties;
        }


        /// <summary>
        /// Marks clients that can obtain a fresh token without a refresh token, through
        /// RegisterNewToken. For example, OAuth2 with the ClientCredentials or Password grant
        /// counts, and so does the GenericJwt provider whatever its grant.
        /// </summary>
        private bool IsSelfserviceOAuthClient
        {
            get
            {
                if (OAuthVersion == OAuthVersion.OAuth2 && (GrantType == OAuthGrantType.ClientCredentials || GrantType == OAuthGrantType.Password))
                    return true;

                if (ServiceProvider == OAuthServiceProvider.GenericJwt)
                    return true;

                return false;
            }
        }
        
        /// <summary>
        /// Decides whether renewal logic applies, and the order of the checks matters. The
        /// NoRefresh mode is consulted only after the earlier true cases, so a connection-string
        /// refresh token or an existing token file still enables renewal under NoRefresh. OAuth1
        /// never qualifies through the refresh token or the file; Facebook qualifies even without
        /// them.
        /// </summary>
        private bool IsTokenSupported()
        {
            if (_client != null && _client.TokenNotSupported)
                return false;
            
            if (CacheToken)
            {
                if (!string.IsNullOrEmpty(RefreshTokenFilePath))
                {
                    return true;
                }
            }
            
            
            if (!string.IsNullOrEmpty(this.RefreshToken) && this.OAuthVersion != TelriTor.OAuth.OAuthVersion.OAuth1)
                return true;
            if (TryGetTokenFromOtherSourceThanConnStringRefreshToken())
            {
                if (this.OAuthVersion != TelriTor.OAuth.OAuthVersion.OAuth1)
                    return true;
            }
            
            if (this._client is IOAuthServiceAccount)
                return true;
            
            if (TokenRefreshMode == OAuthTokenRefreshMode.NoRefresh)
                return false;

            if (ServiceProvider == OAuthServiceProvider.Facebook)
                return true;
            
            return false;
        }
        
        /// <summary>
        /// Returns null for clients that are not OAuthClient; callers then skip OAuth1-style
        /// signing.
        /// </summary>
        private OAuthAuthorization GetAuthorizationOrDefault()
        {
            var client = this._client as OAuthClient;
            if (client == null)
                return null;
            return client.Authorization;
        }
        
        /// <summary>
        /// Checks only the Custom provider. For example, a Custom provider with TokenUrl, OAuth2
        /// and the ClientCredentials grant passes without any tokens. The same provider with the
        /// AuthorizationCode grant fails unless AccessToken or RefreshToken is set.
        /// </summary>
        public bool Validate(out string err)
        {
            err = string.Empty;

            if (ServiceProvider == OAuthServiceProvider.Custom)
            {
                if (string.IsNullOrEmpty(TokenUrl))
                {
                    err = "TokenUrl connection property is required";
                    return false;
                }

                if (this.OAuthVersion == OAuthVersion.Default || this.OAuthVersion == TelriTor.OAuth.OAuthVersion.OAuth2 )
                {
                    if (GrantType == OAuthGrantType.Default || GrantType == OAuthGrantType.AuthorizationCode)
                    {
                        if (string.IsNullOrEmpty(AccessToken))
                        {
                            if (string.IsNullOrEmpty(RefreshToken))
                            {
                                err = "With Custom OAuth Provider when using AuthenticationCode Grant Type user must provide AccessToken or RefreshToken value";
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }
        

        /// <summary>
        /// Returns true only when a renewal or new-token round ran. With CacheToken it waits under
        /// AutoLock with a 60,000 ms value; otherwise it takes the static LockObj, so one thread at
        /// a time across all instances.
        /// </summary>
        private bool ParseToken()
        {
            if (this.CacheToken)
            {
                using (var autolock = new AutoLock(60 * 1000, "OAuth - Waiting during ParseToken (" + this.ClientId + "|" + this.UserName))
                {
                    return ParseTokenUnsafe();    
                }
            }
            else
            {
                lock (LockObj)
                {
                    return ParseTokenUnsafe();
                }    
            }
            
        }

        private void GetClientIfNull()
        {
            if (this._client == null)
                this.Connect();
        }
        
        /// <summary>
        /// Runs the refresh check first, then returns the token's string form, or null when no
        /// token could be made.
        /// </summary>
        public string GetCurrentToken()
        {
            bool res = ParseToken();

            if (this._accessToken != (string)null)
            {
                return this._accessToken.ToString();
            }
            else return null;
        }
        
        public string GetTokenFieldAsString(string fld)
        {
            object val = GetTokenField(fld);
            if (val != null) return val.ToString();
            else return null;
        }

        /// <summary>
        /// Reads from the current token. The static overload returns null when the token is null,
        /// the key is missing, or the value is empty.
        /// </summary>
        public object GetTokenField(string fld)
        {
            return GetTokenField(this._accessToken, fld); 
        }

        private static object GetTokenField(AccessToken tokenObj, string fld) 
        {

            if (tokenObj != (string)null && tokenObj.ContainsKey(fld) && tokenObj[fld].HasValue)
            {
                return tokenObj[fld];
            }

            return null;
        }

        /// <summary>
        /// Does nothing when there is no token. For refresh and expiry fields on an OAuth2 token,
        /// the object is rebuilt from itself so that values the constructor derives from those
        /// fields are taken again. Locking LockObj here does not deadlock inside ParseTokenUnsafe's
        /// non-cache path, because C# locks are re-entrant on the same thread.
        /// </summary>
        private void SetTokenField(string fld, string val)
        {
            if (this._accessToken != (string)null)
            {
                lock (LockObj) 
                {
                    this._accessToken[fld] = val;

                    if (this._accessToken as OAuth2AccessToken != (string)null)
                    {
                        if (fld == "refresh_token" || fld == "expires_in" || fld == "expires" || fld == "expires_at")
                        {
                            this._accessToken = new OAuth2AccessToken(this._accessToken);
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Phase one seeds a missing token. For a "1.0a" client without a request token, the token
        /// comes from the stored token and secret. Otherwise it comes from the connection string,
        /// and when that yields nothing and caching is off, the method stops here. Phase two renews
        /// the token when ShouldRefreshToken says so, then records the new lifetime.
        /// </summary>
        private bool ParseTokenUnsafe()
        {
            if (this._accessToken == (string)null || !this._accessToken.HasValue)
            {
                GetClientIfNull();

                if (this._client.Version == "1.0a" && (this._requestToken == (string)null || !this._requestToken.HasValue))
                {
                    SetAccessTokenFromRequestToken();
                }
                else if (!TrySetAccessTokenFromRefreshTokenFieldInConnString())
                {
                    if (!this.CacheToken)
                        return false;
                }
            }

            if (ShouldRefreshToken())
            {
                try
                {

                    bool existsInFile;
                    string accessTokenFromOtherPlace;

                    // Prefers an unexpired token from the shared file. It also returns the refresh
                    // token of an expired cached file, so that refresh token can still be used.
                    this._accessToken = GetAccessTokenFromFileIfNotCached(out existsInFile, out accessTokenFromOtherPlace);

                    try
                    {
                        // A refresh token is supplied when the token has none, or on a first round
                        // (lifetime still 0) when the token did not come from the file and the
                        // connection string has one. The expired file's refresh token wins over
                        // the connection-string value. Errors here are swallowed.
                        if (!this._accessToken["refresh_token"].HasValue || (!existsInFile && _fullTokenExpireInSec==0 && !string.IsNullOrEmpty(RefreshToken)))
                        {
                            if (!string.IsNullOrEmpty(accessTokenFromOtherPlace))
                            {
                                SetTokenField("refresh_token", accessTokenFromOtherPlace); //Override from OLD file in case refresh token is missing or expired
                            }
                            else
                            {
                                SetTokenField("refresh_token", RefreshToken); //Override from CONN String                             
                            }
                        }
                    }
                    catch (Exception) { }

                    if (IsSelfserviceOAuthClient)
                    {
                        // Self-service clients request a new token only when a lifetime is already
                        // known, meaning an earlier token is ageing, or when caching finds no
                        // fresh file. Other clients renew through the refresh token, and that
                        // renewal is forced when caching finds no fresh file.
                        if (_fullTokenExpireInSec > 0 || (CacheToken && !existsInFile))
                            this._accessToken = RegisterNewToken(true);

                    }
                    else
                    {

                        bool forceNewToken=CacheToken && !existsInFile;   

                        this._accessToken = RenewTokenWithMergeSupport(forceNewToken);
                    }

                    // With caching on, RenewTokenWithMergeSupport and RegisterNewToken have
                    // already written the file, so saving is needed only on the non-cache path.
                    if (!CacheToken)
                        TrySaveTokenToRefreshFileIfNeeded();

                }
                catch (Exception ex)
                {
                    // A self-service client with a known lifetime falls back to RegisterNewToken.
                    // Without caching, that call fetches nothing and takes the client's current
                    // token. Other failures are rethrown, carrying the library's token or request
                    // error details in the message.
                    if (_fullTokenExpireInSec > 0 && this.IsSelfserviceOAuthClient)
                    {
                        this._accessToken = RegisterNewToken();
                    }
                    else
                    {
                        var accessTokenException = ex as Nemiro.OAuth.AccessTokenException;
                        if (accessTokenException != null)
                            throw new Exception(accessTokenException.Message + Environment.NewLine + accessTokenException.ContentType +
                                                Environment.NewLine + accessTokenException.StackTrace, accessTokenException);

                        var exception = ex as Nemiro.OAuth.RequestException;
                        if (exception != null)
                            throw new Exception(exception.RequestResult.ToString(), exception);

                        throw new Exception(CommonUtil.GetError(ex, true, false, false));
                    }
                }

                // Resets StartTime and the lifetime from the new token, so the next
                // ShouldRefreshToken call measures from now.
                WriteTokenProperties();
                return true;

            }

            return false;

        }

        /// <summary>
        /// With caching, an unexpired file token is taken as already renewed by another user of the
        /// file and returned without a network call. For example, of two processes sharing the
        /// file, the first renews and writes it, and the second reads that token. Otherwise the
        /// expired file's refresh token is copied in, the client refreshes, and the result is saved
        /// when caching.
        /// </summary>
        private AccessToken RenewTokenWithMergeSupport(bool forceReFetch=false)
        {
            AccessToken tkn;
            bool fileExist;
            string fallBackRefySingleToken = null;
            if (this.CacheToken)
            {
                if (!forceReFetch)
                {
                    tkn = GetAccessTokenFromFileIfNotCached(out fileExist, out fallBackRefySingleToken);

                    if (fileExist)
                        return tkn; //Text file already has latest token assume already renewed by who else using it, skip
                    else
                    {
                        if (!string.IsNullOrEmpty(fallBackRefySingleToken))
                        {
                            SetTokenField("refresh_token", fallBackRefySingleToken);    
                        }

                    }
                }
            }

            //If Text file does not exist or old expire then renew token
            var tkn2 = this._client.RefreshToken(this._accessToken);

            if (this.CacheToken)
            {
                var _a = SaveTokenToFileIfNeeded(tkn2);

            }

            return tkn2;

        }

        /// <summary>
        /// With caching, an unexpired file token is returned as is; otherwise fetching is forced.
        /// Without caching and with forceReFetch false, nothing is fetched. The return value is
        /// always the client's AccessToken after any fetch, not the value RegenerateAccessToken
        /// returned.
        /// </summary>
        private AccessToken RegisterNewToken(bool forceReFetch = false)
        {   
            if (this.CacheToken)
            {
                bool fileExist;
                AccessToken tkn = this.GetAccessTokenFromFileIfNotCached(out fileExist, out string refreshToken);
                if (fileExist)
                {
                    return tkn; //Text file already has latest token assume already renewed by who else using it, skip
                }

                forceReFetch = true;
            }

            //If Text file does not exist or old expire then register new token
            if (forceReFetch)
            {
                AccessToken tkn2 = _client.RegenerateAccessToken();
                if (this.CacheToken)
                {
                    SaveTokenToFileIfNeeded(tkn2);
                }
            }

            return _client.AccessToken;
        }

        /// <summary>
        /// True when a token file path is configured. The refresh token may then change over time
        /// and is kept in that file, not compared with the connection string.
        /// </summary>
        public bool HasChangingRefreshTokenSupport => !string.IsNullOrEmpty(RefreshTokenFilePath);

        public string GetCurrentTokenAsRefreshToken()
        {
            OAuth2AccessToken tkn;
            return GetCurrentTokenAsRefreshToken(out tkn);
        }
        
        /// <summary>
        /// Returns an empty string when the current token has no refresh token. The optional
        /// encryption uses the same key as the token file.
        /// </summary>
        public string GetCurrentTokenAsRefreshTokenAsJson(bool encrypted=false)
        {
            OAuth2AccessToken tkn;
            string refreshToken = GetCurrentTokenAsRefreshToken(out tkn);
            if (!string.IsNullOrEmpty(refreshToken))
                return GetAllFieldsAsJson(tkn, encrypted);
            return string.Empty;
        }
        /// <summary>
        /// Serialises every field of the token as indented JSON, so the file keeps extra fields
        /// such as created_on.
        /// </summary>
        private string GetAllFieldsAsJson(OAuth2AccessToken tkn, bool encrypt=false)
        {
            if (tkn == (string)null) return string.Empty;

            string rawJson = tkn.CollectionItems.ToString();

            string prettyJson = JsonUtil.FormatJson(rawJson);

            if (encrypt)
                prettyJson = Enc(prettyJson);

            return prettyJson;
        }

        private string GetCurrentTokenAsRefreshToken(out OAuth2AccessToken tkn)
        {
            tkn = this._accessToken as OAuth2AccessToken;
            if (tkn != (string)null)
                return tkn.RefreshToken;

            return string.Empty;
        }

        /// <summary>
        /// Only in cache mode, and only once per token, the creation time is stamped in local time.
        /// ShouldRefreshAccessTokenFile compares that stamp against DateTime.Now.
        /// </summary>
        private void AddExtraPropsToToken(OAuth2AccessToken tkn)
        {
            if (CacheToken)
            {
                if (tkn[CREATED_ON_ATTR] == (string)null)
                {
                    tkn[CREATED_ON_ATTR] = DateTime.Now.ToStringInvariant(DateFormat);
                }
            }
        }

        /// <summary>
        /// The stamp is used only in cache mode; otherwise callers get defaultDate, which
        /// WriteTokenProperties passes as now.
        /// </summary>
        private DateTime GetCreatedOnDate(AccessToken tkn, DateTime defaultDate)
        {
            if (CacheToken)
            {
                if (tkn != (string)null && tkn[CREATED_ON_ATTR] != (string)null)
                {
                    return DateTime.ParseExact(tkn[CREATED_ON_ATTR].ToString(), DateFormat, CultureInfo.InvariantCulture);
                }
            }

            return defaultDate;
        }

        /// <summary>
        /// Writes every time it is called. The argument must be an OAuth2AccessToken, or the cast
        /// throws. The token is stamped, encrypted and written through CommonUtil.RunWithRetry, and
        /// the written text is kept in RefreshTokenFileContent.
        /// </summary>
        public string SaveTokenToFileIfNeeded(object tokenObj)
        {
            var tkn = (OAuth2AccessToken)tokenObj;
            AddExtraPropsToToken(tkn);
            string t2 = GetAllFieldsAsJson(tkn,true);

            CommonUtil.RunWithRetry<object, Exception>(() =>
            {
                File.WriteAllText(RefreshTokenFilePath, t2);
                return null;
            }, 3, 1, "", "used by another", Logger, "");
            this.RefreshTokenFileContent = t2;
            return t2;
        }

        /// <summary>
        /// On the non-cache path it saves only when a file path is set and the current token has a
        /// refresh token.
        /// </summary>
        private void TrySaveTokenToRefreshFileIfNeeded() 
        {
            if (HasChangingRefreshTokenSupport || CacheToken)
            {
                OAuth2AccessToken tkn;
                string refreshToken = GetCurrentTokenAsRefreshToken(out tkn);

                if (!string.IsNullOrEmpty(refreshToken) || CacheToken)
                {
                    SaveTokenToFileIfNeeded(tkn);
                }
            }
        }

        /// <summary>
        /// The in-memory token is replaced only when the file yields a usable token. In cache mode
        /// an expired file token is ignored.
        /// </summary>
        public void UpdateTokenFromFile()
        {
            bool existsInFile;
            AccessToken tmp = GetAccessTokenFromFileIfNotCached(out existsInFile, out string _);

            if (existsInFile)
                _accessToken = tmp;
        }

        public string RefreshTokenFileContent { get => _refreshTokenFileContent; private set => _refreshTokenFileContent = value; }

        /// <summary>
        /// The file counts only when a path is configured or caching is on; this checks only that
        /// the file exists, not its content.
        /// </summary>
        private bool TryGetTokenFromOtherSourceThanConnStringRefreshToken()
        {
            if (HasChangingRefreshTokenSupport || CacheToken)
            {
                return File.Exists(RefreshTokenFilePath);
            }

            return false;
        }

        /// <summary>
        /// Returns the file token with wasItFromFile true, or the current in-memory token. Without
        /// caching, a file token is used whatever its age. With caching, an empty or expired file
        /// token is discarded, but its refresh token comes back through the out parameter for the
        /// caller to reuse.
        /// </summary>
        private AccessToken GetAccessTokenFromFileIfNotCached(out bool wasItFromFile, out string fallBackRefySingleToken)
        {
            wasItFromFile = false;
            fallBackRefySingleToken = null;
            if (TryGetTokenFromOtherSourceThanConnStringRefreshToken())
            {
                AccessToken tkn = OAuthTokenFromFile(RefreshTokenFilePath);

                if (this.CacheToken)
                {
                    if (tkn == (string)null || AccessTokenExpired(tkn))
                    {
                        if (tkn != (string)null)
                        {
                            fallBackRefySingleToken = GetTokenField(tkn, "refresh_token")?.ToString();
                        }
                        
                        tkn = null;
                        wasItFromFile = false;
                    }
                }


                if (tkn != (string)null)
                {
                    wasItFromFile = true;
                    return tkn;
                }
            }
            return this._accessToken;
        }

        /// <summary>
        /// A cached token without created_on counts as expired. Lifetime defaults to 30 minutes.
        /// Example: created 10:00 with expires_in 3600 and RenewBeforeSec 0 gives a 300-second
        /// window, so at 10:56, with 240 seconds left, the token counts as expired. The
        /// already-expired flag comes from this instance, not from the file token.
        /// </summary>
        private bool AccessTokenExpired(AccessToken token)
        {
            var tkn2 = token as OAuth2AccessToken;

            UniValue createdOn = token[CREATED_ON_ATTR];
            UniValue expireIn = token[EXPIRES_IN_ATTR];
            
            if (CacheToken)
            {
                if (createdOn == (string)null)
                    return true; //If Cached then create_on should not be null
            }
            
            long expireInSeconds = 30 * 60; //Some provider does not give expire in so 30mins is default
            if (tkn2 != (string)null)
            {
                if (tkn2.ExpiresIn > 0)
                    expireInSeconds = tkn2.ExpiresIn;
            }

            DateTime createdOnDt = DateTime.ParseExact(createdOn.ToString(), DateFormat, CultureInfo.InvariantCulture);

            return ShouldRefreshAccessTokenFile(GetExpireRenewValue(RenewBeforeSec, expireInSeconds, RENEW_BEFORE_SEC_DEFAULT)
                , createdOnDt, expireInSeconds, _fullTokenAlreadyExpired);

        }
      
        /// <summary>
        /// Reads and parses the file only so that read, decrypt or parse errors surface to the
        /// caller; the token is discarded.
        /// </summary>
        public void AssertTokenFromFile(string refreshTokenFilePath)
        {
            AccessToken tkn = OAuthTokenFromFile(refreshTokenFilePath);
        }
        /// <summary>
        /// A file containing ':' is read as plain JSON; otherwise it is decrypted with the key
        /// first. Empty or whitespace content gives null. File.ReadAllText throws if the file is
        /// missing.
        /// </summary>
        public AccessToken OAuthTokenFromFile(string refreshTokenFilePath)
        {
            string t2 = File.ReadAllText(refreshTokenFilePath);
            t2 = t2.Trim();

            if (!string.IsNullOrEmpty(t2))
            {
                if (t2.Contains(":")) //Looks like non encrypted JSON
                    return Nemiro.OAuth.AccessToken.Parse<Nemiro.OAuth.OAuth2AccessToken>(t2, "{0}");

                t2 = Dec(t2);
                return Nemiro.OAuth.AccessToken.Parse<Nemiro.OAuth.OAuth2AccessToken>(t2, "{0}");
            }

            return null;
        }


        /// <summary>
        /// For clients with a refresh token, a placeholder access token gives the token object a
        /// value until the first refresh replaces it. Self-service clients get no refresh token. If
        /// renewal is not supported for a self-service client, RegisterNewToken supplies the token
        /// and its lifetime is recorded. The false return then makes ParseTokenUnsafe stop unless
        /// caching is on.
        /// </summary>
        private bool TrySetAccessTokenFromRefreshTokenFieldInConnString()
        {
            bool mustExpire = IsSelfserviceOAuthClient;

            var accessToken = this.AccessToken;

            if (!mustExpire)
            {
                if (!string.IsNullOrEmpty(this.RefreshToken))
                    accessToken = "123"; //Faking just to assign it, later refresh will override
            }

            this._accessToken = new OAuth2AccessToken(accessToken, mustExpire ? "" : this.RefreshToken, this._client.TokenType);

            if (!string.IsNullOrEmpty(AccessTokenAttrName))
            {
                SetTokenField(AccessTokenAttrName, accessToken);                
            }

            if (!this.IsTokenSupported() && IsSelfserviceOAuthClient)
            {
                _accessToken = this.RegisterNewToken( false);
                this.WriteTokenProperties();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only OAuthClient clients are handled. The stored token, secret, prop values and
        /// timestamp offset are quoted and joined into a form-encoded body that the token is built
        /// from. The same token and secret go into the authorization parameters.
        /// </summary>
        private void SetAccessTokenFromRequestToken()
        {
            var oAuthClient = this._client as OAuthClient;

            if (oAuthClient != null)
            {
                this._accessToken = new OAuthAccessToken(new RequestResult("POST", "oauth_token=" + QuoteAround(this.AccessToken) + "&oauth_token_secret=" + QuoteAround(this.AccessTokenSecret) + "&prop1value=" + QuoteAround(this.Prop1Value) + "&prop2value=" + QuoteAround(this.Prop2Value) + "&TimestampOffset=" + QuoteAround(this.TimestampOffset)));
                
                oAuthClient.Authorization["oauth_token"] = this.AccessToken;
                oAuthClient.Authorization["oauth_token_secret"] = this.AccessTokenSecret;

                if (this.ExtraAttributesForTokenRequest != null)
                {
                    if (this.ExtraAttributesForTokenRequest.Trim().Length > 0)
                    {
                        string extraData = this.ExtraAttributesForTokenRequest;
                        // A leading "--NoCheckEmpty" sets DoNotUseEmptyPairs and is stripped; the
                        // rest is parsed as a query string. Example: "--NoCheckEmptyrealm=abc&x=1"
                        // sets the flag and adds realm=abc and x=1 to the authorization
                        // parameters.
                        if(extraData.StartsWith("--NoCheckEmpty"))
                            oAuthClient.Authorization.DoNotUseEmptyPairs = true;

                        extraData = extraData.StartsWith("--NoCheckEmpty") ? extraData.Substring("--NoCheckEmpty".Length) : extraData;

                        if (!string.IsNullOrEmpty(extraData))
                        {
                            Uri uri = new Uri("https://dummy?" + extraData);
                            NameValueCollection nameValues = new NameValueCollection();
                            OAuthUtility.AddUrlParamsToList(uri, nameValues);
                            foreach (string a in nameValues.AllKeys)
                            {
                                oAuthClient.Authorization[a] = nameValues[a];
                            }
                        }
                    }

                }

            }
        }

        public string ExpiresInAttribute { get => _expireToken_Attribute; set => _expireToken_Attribute = value; }

        private string QuoteAround(string val)
        {
            return DataHelper.QuoteAround(val, "\"", false, true, false);
        }
        /// <summary>
        /// StartTime becomes the cached creation stamp, or now. The lifetime comes from
        /// ExpiresInAttribute when that is set; if the named field is absent, the old value is
        /// kept. Otherwise it comes from ExpiresIn. If that gives 0, expires_in, expires and expiry
        /// are tried in turn.
        /// </summary>
        private void WriteTokenProperties()
        {
            this.StartTime = GetCreatedOnDate(this._accessToken, DateTime.Now);

            var tkn = this._accessToken as OAuth2AccessToken;
            if (tkn != (string)null)
            {
                if (!string.IsNullOrEmpty(ExpiresInAttribute))
                {
                    if (tkn[ExpiresInAttribute].HasValue)
                        _fullTokenExpireInSec = Convert.ToInt32(tkn[ExpiresInAttribute]);
                }
                else
                    _fullTokenExpireInSec = tkn.ExpiresIn;


                if (_fullTokenExpireInSec == 0)
                {
                    if (tkn["expires_in"].HasValue)
                    {
                        _fullTokenExpireInSec = Convert.ToInt32(tkn["expires_in"]);
                    }
                    else if (tkn["expires"].HasValue)
                    {
                        _fullTokenExpireInSec = Convert.ToInt32(tkn["expires"]);
                    }
                    else if (tkn["expiry"].HasValue)
                    {
                        _fullTokenExpireInSec = Convert.ToInt32(tkn["expiry"]);
                    }
                    else
                    {
                        // With no expiry field, a token that has an access_token is marked already
                        // expired so that age never triggers renewal. A token carrying error or
                        // error_description is cleared and its error is thrown.
                        var error = tkn["error"].ToString();
                        var errorDescription = tkn["error_description"].ToString();

                        if (!string.IsNullOrEmpty(tkn["access_token"].ToString()))
                        {
                            _fullTokenAlreadyExpired = true;
                        }

                        else if (!string.IsNullOrEmpty(error) || !string.IsNullOrEmpty(errorDescription))
                        {
                            this._accessToken = null;
                            throw new Exception("Error:" + error + "   |    Error Description:" + errorDescription);
                        }
                    }

                }


            }
        }

        private DateTime StartTime
        {
            get => _start_time;
            set => _start_time = value;
        }


        /// <summary>
        /// A value of 0 leaves the window to GetExpireRenewValue.
        /// </summary>
        public int RenewBeforeSec { get => _renewBeforeSec; set => _renewBeforeSec = value; }

        public bool AfterResponse(WebResponse response)
        {
            bool reload = false;
      
            return reload;
        }

        /// <summary>
        /// Only non-empty bodies that come with request info are processed. Multipart bodies are
        /// processed only with EnableBodyPlaceholderForMultiPart, and split-stream uploads never
        /// are. The body is resolved through GetBodyFromFile, and if it contains the access-token
        /// placeholder, replacement is forced. The token value used is the current one, not
        /// refreshed here.
        /// </summary>
        public string ModifyRequestBody(string url, string postdata, HttpRequestInfo httpRequestInfo)
        {

            bool doFilePlaceholder = (!string.IsNullOrEmpty(postdata) && httpRequestInfo != null && (!httpRequestInfo.IsMultiPart || (httpRequestInfo.IsMultiPart && httpRequestInfo.EnableBodyPlaceholderForMultiPart)) && (!httpRequestInfo.EnableSplitStreamForUpload));    
            if (doFilePlaceholder)
            {
                postdata = httpRequestInfo.GetBodyFromFile(postdata); 
            }

            if (doFilePlaceholder)
            {
                if (postdata.Contains(ACCESS_TOKEN_PLACEHOLDER))
                    postdata = OnBeforeSend(postdata, true, httpRequestInfo, GetAccessTokenValue(), true);
            }

            return postdata;
        }
        public bool DisableCustomUrl { get => _disableCustomUrl; private set => _disableCustomUrl = value; }

        /// <summary>
        /// Signs OAuthClient requests at send time. Clients that modify headers themselves are
        /// skipped. Any Authorization header already on the request, including one added by
        /// AddAuthorizationHeader, is removed and rebuilt from the stored token and secret. OAuth1
        /// and "1.0a" clients also get UpdateStamp, the empty-parameter and signature-method
        /// settings, and the custom prefix.
        /// </summary>
        public void BeforeResponse(WebRequest request)
        {
            OAuthClient client = _client as OAuthClient;
            if (client == null)
                return;
            if (_client is ISupportModifyRequestHeader)
                return;
            
            OAuthAuthorization auth = client.Authorization;
            if (auth != null)
            {
                auth["oauth_token"] = AccessToken;
                auth["oauth_token_secret"] = AccessTokenSecret;

                auth.Token = AccessToken;
                auth.TokenSecret = AccessTokenSecret;

                string method = request.Method;
                string requrl = request.RequestUri.ToString();

                var hdrs = request.Headers;

                if (!string.IsNullOrEmpty(hdrs["Authorization"])) hdrs.Remove("Authorization"); 

                string prefix = string.Empty;

                if (OAuthVersion == OAuthVersion.OAuth1 || _client.Version == "1.0a")
                {
                    auth.UpdateStamp();

                    auth.DoNotUseEmptyPairs = DoNotIncludeEmptyParamsInSignature;
                    if (!string.IsNullOrEmpty(SignatureMethod))
                    {
                        //Note library wont add oauth_signature_method=HMAC-SHA1 if already exists in custom auth headers
                        auth.SignatureMethod = SignatureMethod;
                    }

                    auth.ExcludeTokenSecret = true;

                    if (!string.IsNullOrEmpty(CustomTokenPrefix))
                    {
                        prefix = CustomTokenPrefix;
                    }
                }

                // The longer pattern must be replaced first. Example:
                // a{TOKEN_TEMPLATE_TOKEN_KEYWORD}",b becomes a"b, whereas running only the second
                // replacement would leave a"",b.
                prefix = prefix?.Replace("{TOKEN_TEMPLATE_TOKEN_KEYWORD}\",", "\"");
                prefix = prefix?.Replace("{TOKEN_TEMPLATE_TOKEN_KEYWORD}", "\"");

                string exe = auth.BuildAndGetAuthorization(method, requrl, request.ContentType, null);

                if (!string.IsNullOrEmpty(prefix))
                    exe = prefix + exe;

                // The signature is still computed when this flag is set; only the header is left
                // off.
                if (!DoNotIncludeCredentialsInHeader)
                    hdrs.Add("Authorization", exe);
            }
        }

        /// <summary>
        /// Without renewal support, only self-service clients continue; a missing token always
        /// needs one. Without a token file, a refresh_token in the token that differs from the
        /// connection-string RefreshToken forces a refresh. Otherwise age decides: with a
        /// 3600-second lifetime and a 300-second window, a token started at 10:00 is kept at 10:54
        /// and renewed at 10:56.
        /// </summary>
        public bool ShouldRefreshToken()
        {
            if (!IsTokenSupported())
                if (!IsSelfserviceOAuthClient)
                    return false;

            if (this._accessToken == (string)null)
            {
                return true;
            }

            if (!IsSelfserviceOAuthClient)
            {
                try
                {
                    if (!HasChangingRefreshTokenSupport && this._accessToken.ContainsKey("refresh_token"))
                    {
                        string RefreshTokenWork = GetTokenFieldAsString("refresh_token");
                        if (CryptUtil.LengthSafe(RefreshTokenWork) > 0)
                        {
                            if (RefreshTokenWork != RefreshToken)
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            return ShouldRefreshAccessTokenFile(GetExpireRenewValue(RenewBeforeSec, _fullTokenExpireInSec, RENEW_BEFORE_SEC_DEFAULT), this.StartTime, _fullTokenExpireInSec, _fullTokenAlreadyExpired);
        }

        /// <summary>
        /// Returns false while more than renewBeforeSec remain. Otherwise it returns true unless
        /// skipExpiryCheck is set. A zero lifetime leaves no time, so the result is true unless
        /// skipped.
        /// </summary>
        private static bool ShouldRefreshAccessTokenFile(long renewBeforeSec, DateTime createdOn, long expireIn, bool skipExpiryCheck)
        {
            double diffSec = (createdOn.AddSeconds(expireIn) - DateTime.Now).TotalSeconds;
            if (diffSec > 0 )
            {
                if( diffSec > renewBeforeSec)
                    return false;
            }

            if (skipExpiryCheck)
                return false;
            
            return true;
        }

        /// <summary>
        /// Worked cases for (renewBeforeSec, lifetime, renewCut): (0, 3600, 300) gives 300; (0,
        /// 600, 300) gives 20; (0, 0, 300) gives 20; (900, 600, 300) gives 5, since 900 would
        /// exceed the lifetime. (0, 3, 300) stays 20, because the cap applies only to lifetimes of
        /// 5 seconds or more.
        /// </summary>
        private static long GetExpireRenewValue(int renewBeforeSec, long tokenExpireInSecs, int renewCut)
        {
            long expireRenewV = renewBeforeSec;

            if (expireRenewV == 0 && tokenExpireInSecs <= 600)
                expireRenewV = 20;
            
            if (expireRenewV == 0)
                expireRenewV = renewCut; //Renew Before Default 5 Mins

            if (tokenExpireInSecs >= 5 && expireRenewV > tokenExpireInSecs) //Make sure not exceeding full expiry time
                expireRenewV = 5;

            return expireRenewV;
        }

        /// <summary>
        /// A zero lifetime makes the next ShouldRefreshToken call see no time left, so the token is
        /// renewed unless it is marked already expired. A given access token string also replaces
        /// the current one.
        /// </summary>
        public void ExpireToken(string accesstoken = "")
        {
            this._fullTokenExpireInSec = 0;
            if (!string.IsNullOrEmpty(accesstoken))
            {
                if (this._accessToken != (string)null)
                    SetTokenField("access_token", accesstoken); 
            }
        }

        /// <summary>
        /// Used by the client for its own token calls and left unsigned. Signing would call
        /// ParseToken from inside a token request.
        /// </summary>
        private WebRequest CreateRawWebRequest(string url)
        {
            return BuildWebRequest(url, false, null, false);
        }

        public WebRequest CreateWebRequest()
        {
            return BuildWebRequest(string.Empty, true, null, false);
        }

        /// <summary>
        /// Signed. ForMetaUrl in the request info stops the API endpoint from being added to the
        /// URL.
        /// </summary>
        public WebRequest CreateWebRequest(string url, HttpRequestInfo httpRequestInfo)
        {
            bool forMetaUrl = false;
            if (httpRequestInfo != null)
                forMetaUrl = httpRequestInfo.ForMetaUrl;

            return BuildWebRequest(url, true, httpRequestInfo, forMetaUrl);
        }

        /// <summary>
        /// When set, signed requests also carry the token as a URL parameter, named by
        /// AccessTokenParamName or "access_token" by default.
        /// </summary>
        public bool AppendAccessTokenToUrl { get => _appendAccessTokenToUrl; set => _appendAccessTokenToUrl = value; }

        public string AccessTokenParamName { get => _accessTokenParamName; set => _accessTokenParamName = value; }

        public bool DoNotIncludeTokenInUrl { get => _doNotIncludeTokenInUrl; set => _doNotIncludeTokenInUrl = value; }

        public string TimestampOffset { get => _timestampOffset; set => _timestampOffset = value; }

        public string AccessTokenAttrName { get => _accessTokenAttrName; set => _accessTokenAttrName = value; }

        public bool DoNotIncludeCredentialsInHeader { get => _doNotIncludeCredentialsInHeader; set => _doNotIncludeCredentialsInHeader = value; }

        public bool DoNotIncludeCredentialsInBody { get => _doNotIncludeCredentialsInBody; set => _doNotIncludeCredentialsInBody = value; }

        public bool DoNotIncludeEmptyParamsInSignature { get => _doNotIncludeEmptyParamsInSignature; set => _doNotIncludeEmptyParamsInSignature = value; }

        /// <summary>
        /// Order matters. The token is refreshed before use. Placeholders are filled before URL
        /// signing, so the signed URL already holds the token. A client-side modifier turns the
        /// Authorization header off, and extra headers, certificate and proxy come last. _client is
        /// read even for unsigned requests, so Connect must have run.
        /// </summary>
        private WebRequest BuildWebRequest(string url, bool signRequest, HttpRequestInfo httpRequestInfo, bool forMetaUrl = false)
        {
            SetSslVersion(SslVersion, ref httpRequestInfo);

            string token = "";
            if (signRequest)
            {
                bool parsed = ParseToken();
                token = GetAccessTokenValue();
            }

            if (signRequest && AppendAccessTokenToUrl)
            {
                string paramName = AccessTokenParamName;
                if (string.IsNullOrEmpty(paramName))
                    paramName = "access_token";

                url = WebUtil.AppendParameterToSingleUri(url, paramName, token, true).ToString();
            }

            url = OnBeforeSend(url, signRequest, httpRequestInfo, token, false);

            if (EnableOAuthOverUrl || _client.ModifyUrlFunction != null)
                signRequest = SignUrl(ref signRequest, ref url, httpRequestInfo);

            if (!forMetaUrl)
                url = AddEndpointIfNeeded(url, BuildWebRequest);

            ModifyRequestIfSupported(url, httpRequestInfo, ref signRequest);

            WebRequest request = WebUtil.CreateSecureWebRequest(url, httpRequestInfo);

            // OAuth1 is excluded here because its signature goes through SignUrl or
            // BeforeResponse.
            if (signRequest && this.OAuthVersion != TelriTor.OAuth.OAuthVersion.OAuth1)
                AddAuthorizationHeader(request, token);

            // Extra headers are separated by newlines and may use {{ClientId}}, {{ClientSecret}},
            // {{UserName}} and {{Password}}, which are filled from the connection properties.
            if (!string.IsNullOrEmpty(ExtraHeaders))
            {
                HttpRequestInfo extraInfo = new HttpRequestInfo();
                extraInfo.SetRequestHeadersRaw(ExtraHeaders.Replace("{{ClientId}}", ClientId).Replace("{{ClientSecret}}", ClientSecret).Replace("{{UserName}}", UserName).Replace("{{Password}}", Password), "\n", false, true);
                NameValueCollection extraHeaders = extraInfo.RequestHeaders;
                bool headersChanged = false;
                bool skipped = false;
                WebUtil.SetHeadersAll(name => null, null, ref skipped, request, extraHeaders, ref headersChanged);
            }

            if (ServiceProvider == OAuthServiceProvider.LinkedIn)
                AddLinkedInFormatHeader(request);

            SetClientCertificate(request);
            SetWebRequestProxy(request, httpRequestInfo);
            return request;
        }

        /// <summary>
        /// With no custom header and no prefix, or with "Authorization" and "Bearer", the result is
        /// Authorization: Bearer token. A prefix such as "Token " alone gives Authorization: Token
        /// token. A custom header such as X-Api-Key adds X-Api-Key: token and keeps the Bearer
        /// header unless RemoveAuthHeader is set. The prefix is joined directly, so it needs its
        /// own trailing space.
        /// </summary>
        private void AddAuthorizationHeader(WebRequest request, string token)
        {
            string headerName = CustomAuthHeader;
            string prefix = CustomTokenPrefix;

            prefix = prefix?.Replace("{TOKEN_TEMPLATE_TOKEN_KEYWORD}\",", "\"");
            prefix = prefix?.Replace("{TOKEN_TEMPLATE_TOKEN_KEYWORD}", "\"");

            if (headerName == "Authorization")
                headerName = null;

            if (prefix == "Bearer")
                prefix = null;

            if (string.IsNullOrEmpty(headerName) && string.IsNullOrEmpty(prefix))
                request.Headers.Add("Authorization", "Bearer " + token);
            else if (string.IsNullOrEmpty(headerName) && !string.IsNullOrEmpty(prefix))
                request.Headers.Add("Authorization", prefix + token);
            else if (!RemoveAuthHeader)
                request.Headers.Add("Authorization", "Bearer " + token);

            if (!string.IsNullOrEmpty(headerName))
                request.Headers.Add(headerName, prefix + token);
        }

        /// <summary>
        /// Clients that implement ISupportModifyRequestHeader adjust the request info themselves,
        /// and the standard Authorization header is then turned off.
        /// </summary>
        private void ModifyRequestIfSupported(string url, HttpRequestInfo httpRequestInfo, ref bool signRequest)
        {
            var modifier = _client as ISupportModifyRequestHeader;
            if (modifier != null)
            {
                modifier.ModifyRequest(url, httpRequestInfo);
                signRequest = false;
            }
        }

        /// <summary>
        /// Runs when forced, or when signing a URL that contains "&lt;%". OAuth placeholders are
        /// filled from the client's authorization parameters. A missing signature is built from the
        /// current URL, in which the earlier placeholders are already filled. That path reads
        /// httpRequestInfo, so it needs one, and it defaults the method to GET.
        /// </summary>
        private string OnBeforeSend(string url, bool signRequest, HttpRequestInfo httpRequestInfo, string token, bool force = false)
        {
            if (force || (signRequest && url.Contains("<%")))
            {
                url = url.Replace(ACCESS_TOKEN_PLACEHOLDER, token);

                OAuthAuthorization auth = GetAuthorizationOrDefault();
                if (auth != null && url.Contains("<%oauth_"))
                {
                    if (url.Contains("<%oauth_consumer_key%>"))
                        url = url.Replace("<%oauth_consumer_key%>", auth.ConsumerKey);

                    if (url.Contains("<%oauth_nonce%>"))
                        url = url.Replace("<%oauth_nonce%>", auth.Nonce);

                    if (url.Contains("<%oauth_signature_method%>"))
                        url = url.Replace("<%oauth_signature_method%>", auth.SignatureMethod);

                    if (url.Contains("<%oauth_timestamp%>"))
                        url = url.Replace("<%oauth_timestamp%>", auth.Timestamp);

                    if (url.Contains("<%oauth_token_secret%>"))
                        url = url.Replace("<%oauth_token_secret%>", auth.TokenSecret);

                    if (url.Contains("<%oauth_verifier%>"))
                        url = url.Replace("<%oauth_verifier%>", auth.Verifier);

                    if (url.Contains("<%oauth_signature%>"))
                    {
                        if (string.IsNullOrEmpty(auth.Signature))
                        {
                            string method = httpRequestInfo.RequestMethod;
                            if (string.IsNullOrEmpty(method))
                                method = "GET";

                            auth.BuildAndGetAuthorization(method, url, httpRequestInfo.RequestContentType, null);
                        }

                        url = url.Replace("<%oauth_signature%>", auth.Signature);
                    }
                }
            }

            return url;
        }

        /// <summary>
        /// Caches the endpoint in ApiEndpoint. Without a MetaUrl it is asked from the client using
        /// the current token.
        /// </summary>
        public override string GetEndpoint()
        {
            if (string.IsNullOrEmpty(ApiEndpoint))
            {
                if (string.IsNullOrEmpty(MetaUrl))
                    ApiEndpoint = _client.GetApiEndpoint(_accessToken);
                else
                    ApiEndpoint = base.GetEndpoint();
            }

            return ApiEndpoint;
        }

        /// <summary>
        /// Does nothing for clients without OAuthClient authorization. Otherwise a client-supplied
        /// ModifyUrlFunction rewrites the URL, and for non-GET methods the request data it may have
        /// changed is copied back. Without that function, OAuthSignatureHelper signs the URL with
        /// the stored credentials. Either way signRequest turns false, so no Authorization header
        /// follows.
        /// </summary>
        private bool SignUrl(ref bool signRequest, ref string url, HttpRequestInfo httpRequestInfo)
        {
            OAuthAuthorization auth = GetAuthorizationOrDefault();
            if (auth != null)
            {
                string method = httpRequestInfo != null ? httpRequestInfo.RequestMethod : "GET";
                if (string.IsNullOrEmpty(method))
                    method = "GET";

                if (_client.ModifyUrlFunction != null)
                {
                    ModifyUrlArgs urlArgs = new ModifyUrlArgs()
                    {
                        Authorization = auth,
                        Method = method,
                        Url = url,
                        RequestData = httpRequestInfo != null ? httpRequestInfo.GetRequestDataWithoutPlaceholders(null, null, url, null) : string.Empty,
                        Token = (AccessToken)AccessToken
                    };

                    url = _client.ModifyUrlFunction(urlArgs);

                    if (method != "GET" && httpRequestInfo != null)
                        httpRequestInfo.RequestData = urlArgs.RequestData;
                }
                else
                {
                    var signatureHelper = new TelriTor.Common.OAuth.OAuthSignatureHelper();
                    url = signatureHelper.GetOAuthUrl(url, ClientId, ClientSecret, method, AccessToken, AccessTokenSecret, GetSignatureType(SignatureMethod), ReturnUrl);
                }

                signRequest = false;
            }

            return signRequest;
        }

        /// <summary>
        /// Matching ignores case, and anything unrecognised falls back to HMAC-SHA1. For example,
        /// "hmac-sha256" gives HMACSHA256 and an empty string gives HMACSHA1.
        /// </summary>
        private TelriTor.Common.OAuth.SignatureTypes GetSignatureType(string signatureMethod)
        {
            signatureMethod = signatureMethod.ToUpperInvariant();
            switch (signatureMethod)
            {
                case "PLAINTEXT":
                    return TelriTor.Common.OAuth.SignatureTypes.PLAINTEXT;
                case "HMAC-SHA1":
                    return TelriTor.Common.OAuth.SignatureTypes.HMACSHA1;
                case "HMAC-SHA256":
                    return TelriTor.Common.OAuth.SignatureTypes.HMACSHA256;
                case "HMAC-SHA512":
                    return TelriTor.Common.OAuth.SignatureTypes.HMACSHA512;
                case "RSA-SHA1":
                    return TelriTor.Common.OAuth.SignatureTypes.RSASHA1;
                case "RSA-SHA256":
                    return TelriTor.Common.OAuth.SignatureTypes.RSASHA256;
                case "RSA-SHA512":
                    return TelriTor.Common.OAuth.SignatureTypes.RSASHA512;
                default:
                    return TelriTor.Common.OAuth.SignatureTypes.HMACSHA1;
            }
        }

        /// <summary>
        /// The JSON format header is added only when the URL has a query without a format
        /// parameter; a URL with no query gets none.
        /// </summary>
        private static void AddLinkedInFormatHeader(WebRequest request)
        {
            if (!string.IsNullOrEmpty(request.RequestUri.Query))
            {
                if (string.IsNullOrEmpty(HttpUtility.ParseQueryString(request.RequestUri.Query).Get("format")))
                    request.Headers.Add("x-li-format", "json");
            }
        }

        /// <summary>
        /// Never refreshes; callers that need a current value run ParseToken first. Without a token
        /// object the connection's AccessToken string is used. A "1.0a" client with a request token
        /// uses that request token.
        /// </summary>
        private string GetAccessTokenValue()
        {
            if (this._accessToken == (string)null)
                return AccessToken;

            if (this._requestToken != (string)null && this._client.Version == "1.0a")
                return this._requestToken.ToString();

            return this._accessToken.ToString();
        }

        /// <summary>
        /// Plain arguments carry no TestUrl, so TestConnection falls back to the user-info call for
        /// non-Custom providers.
        /// </summary>
        public TestConnectionArgs GetTestArgs()
        {
            return new TestConnectionArgs();
        }
    }
}
