/*
 * Connects to Salesforce through the partner SOAP API, by username/password login or by an OAuth
 * token, and then reads records, describes objects and writes records over that one session.
 * Connect stores the SOAP client, session id, server endpoint and expiry time, and every read,
 * describe or save depends on that state, so Connect must run first. ReConnectIfNeeded refreshes
 * the session before work starts, and Act re-logs in and retries a call once when the service
 * reports an invalid session. Reads page through query/queryMore, or through a Bulk API query job
 * in bulk mode, and flatten each XML record into a row keyed by dotted relationship paths. Writes
 * go to the SOAP create/update/upsert/delete calls, to Bulk API ingest jobs that are polled until
 * complete, or to a simulated path that makes up results without any network call. Describe
 * results are cached per table under a static lock until ResetCache, and that cache feeds column
 * metadata, key fields, default queries and the metadata tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Ssis;
using TelriTor.Common.Text;
using TelriTor.Common.Util;
using TelriTor.Common.Web;
using TelriTor.Crm.SdfcPartnerApi;
using TelriTor.Json;

namespace TelriTor.Crm.Salesforce
{
	public class SalesforceConnection : CrmConnectionBase, ICrmConnection, ISupportConnect, ISupportConnectionString, ISupportConnectionStringFile, ISupportMetadataQuery, ISupportRetainConnection, IHttpConnection, IRetrySupport, IProxySupport, IClientCertificateSupport, IHttpCreateRequest, ICloneable, ISupportUrl, IDisposable, ISqlDataSave, ISupportOAuth, ISockProxySupport
	{
		/// <summary>
		/// Used by FixVersion whenever ApiVersion is empty, so every URL template gets a concrete
		/// version number.
		/// </summary>
		public const string DEFAULT_VERSION_NUM = "55.0";

		/// <summary>
		/// Every URL template in this class carries this token, and FixVersion swaps it for the
		/// configured or default API version.
		/// </summary>
		const string VERSION_PLACEHOLDER = @"{version}";

		/// <summary>
		/// Login endpoints. Connect picks one by ServiceType, and only Developer and Other can be
		/// overridden through ServiceUrl. After login every SOAP call goes to the org-specific
		/// serverUrl returned by the service, not to these URLs.
		/// </summary>
		public const string SERVICE_URL_DEVELOPER = @"https://login.salesforce.com/services/Soap/u/{version}";
		public const string SERVICE_URL_OTHER = @"https://login.salesforce.com/services/Soap/u/{version}";
		public const string SERVICE_URL_SANDBOX = @"https://test.salesforce.com/services/Soap/u/{version}";
		public const string SERVICE_URL_PRODUCTION = @"https://login.salesforce.com/services/Soap/u/{version}";

		/// <summary>
		/// GetOAuthAuthorizeUrl falls back only to the sandbox or OTHER value. The {your-domain}
		/// templates here are not filled in by this class and serve only as text a caller may show
		/// or copy.
		/// </summary>
		public const string AUTH_URL_DEVELOPER = @"https://{your-domain}.my.salesforce.com/services/oauth2/authorize";
		public const string AUTH_URL_OTHER = @"https://login.salesforce.com/services/oauth2/authorize";
		public const string AUTH_URL_SANDBOX = @"https://test.salesforce.com/services/oauth2/authorize";

		/// <summary>
		/// GetOAuthTokenUrl falls back only to TOKEN_URL_SANDBOX or TOKEN_URL_OTHER. The
		/// {your-domain} and {your-sandbox-name} variants are not substituted anywhere in this
		/// class.
		/// </summary>
		public const string TOKEN_URL_DEVELOPER = @"https://{your-domain}.my.salesforce.com/services/oauth2/token";
		public const string TOKEN_URL_OTHER = @"https://login.salesforce.com/services/oauth2/token";
		public const string TOKEN_URL_OTHER_OAUTH_CLIENTCREDS = "https://{your-domain}.my.salesforce.com/services/oauth2/token";
		public const string TOKEN_URL_SANDBOX = @"https://test.salesforce.com/services/oauth2/token";
		public const string TOKEN_URL_SANDBOX_OAUTH_CLIENTCREDS = "https://{your-domain}--{your-sandbox-name}.sandbox.my.salesforce.com/services/oauth2/token";

		/// <summary>
		/// Connection-string keys written by CreateConnectionStringFromProperties and read back by
		/// LoadConnectionStringToProperties.
		/// </summary>
		public const string PROP_SECURITY_TOKEN = "SecurityToken";
		const string PROP_OWNERCHANGE_OPTS = "OwnerChangeOptions";
		public const string PROP_SERVICETYPE = "ServiceType";

		/// <summary>
		/// Keys looked up in a column's ExternalColumn.Properties. When PropExternalIdFieldName
		/// holds a non-empty string, the column is written as a lookup by external ID: the
		/// relationship name, the referenced object and the external ID field together replace the
		/// plain field.
		/// </summary>
		public const string PropReferenceTo = "ReferenceTo";
		public const string PropRelationshipName = "RelationshipName";
		public const string PropExternalIdFieldName = "ExternalIdFieldName";

		SalesforceServiceType _serviceType;
		SalesforceAuthType _authType;
		string _apiVersion;
		/// <summary>
		/// SOAP client for the current session. It is null before Connect, after a failed login and
		/// after DisconnectInternal, and the same instance is also published through base.Inner.
		/// </summary>
		SforceService _service;
		/// <summary>
		/// Set from the session lifetime at login. NeedsReconnect treats the session as stale once
		/// fewer than 300 seconds remain, and the default value (never logged in) always counts as
		/// stale.
		/// </summary>
		DateTime _sessionExpireTime;
		/// <summary>
		/// Together with _service this decides Connected and HasSession. It is also the token that
		/// ModifyRequestBody and CreateWebRequest put into raw HTTP calls for SOAP, Bulk and REST
		/// endpoints.
		/// </summary>
		string _sessionId;
		/// <summary>
		/// The serverUrl from login. CreateWebRequest redirects SOAP-bound HTTP requests here, and
		/// the Url property exposes it.
		/// </summary>
		string _soapEndpoint;
		/// <summary>
		/// Holds the serverUrl whose host GetSoapEndPoint uses for every Bulk and REST URL, so
		/// those calls need a completed Connect.
		/// </summary>
		LoginResult _loginResult;

		const string PROP_ALLORNONE = "AllOrNone";
		const string PROP_ALLOWFIELDTRUNCATION = "AllowFieldTruncation";
		const string PROP_ALLOWSAVEONDUPLICATES = "AllowSaveOnDuplicates";
		const string PROP_USEWEBPROXY = "UseWebProxy";

		public const string PROP_SCOPES_DEFAULT = "api offline_access";

		/// <summary>
		/// Global object list filled by the first GetTables call and cleared by ResetCache.
		/// </summary>
		DescribeGlobalSObjectResult[] __globalDsoCached;

		/// <summary>
		/// Used by IsAggregateWithoutGroupBy, which decides whether a preview LIMIT may be appended
		/// to a query.
		/// </summary>
		const string AGGREGATE_FUNCTION_REGEX = "[AVG|COUNT|COUNT_DISTINCT|MIN|MAX|SUM]\\s*\\(";
		/// <summary>
		/// FixEmptyCountQuery replaces each match with the captured prefix ($1) followed by "(Id)".
		/// </summary>
		const string EMPTY_COUNT_REGEX = "([COUNT])\\s*(?<para>\\(\\s*\\))";

		/// <summary>
		/// When this text appears in a query, AdjustQuery removes its first occurrence and switches
		/// the request to bulk mode.
		/// </summary>
		public const string BULK_IND = "#bulkmode";

		string _instanceUrl;
		bool allOrNone;
		bool allowFieldTruncation;
		bool allowSaveOnDuplicates;
		string ownerChangeOptions;

		/// <summary>
		/// Largest number of records PrepareBatches puts into one Bulk API v1 batch.
		/// </summary>
		public const int MAX_BATCH_SIZE = 10000;
		const string ID_FIELD = "Id";
		const string ID_FIELD_LOWER = "id";
		public const string DUMMY_ACTION = "zs-get-data";
		public const string DUMMY_ACTION_W_ERR = "zs-get-data-with-err";

		/// <summary>
		/// Starting at "now" means the first session ping is not due until 10 minutes after the
		/// object is created or last connected.
		/// </summary>
		DateTime _lastAccessTime = DateTime.Now;
		/// <summary>
		/// Describe results per object name, looked up case-insensitively through the DataHelper CI
		/// helpers. It is always read and written under _lockObj.
		/// </summary>
		Dictionary<string, DescCacheItem> _cacheDescItems = new Dictionary<string, DescCacheItem>();
		/// <summary>
		/// Static, so cache access by every connection instance in the process serializes on this
		/// one object.
		/// </summary>
		static object _lockObj = new object();

		/// <summary>
		/// PKCE is enabled by default but can be switched off by a connection string. Setup binds
		/// the connection-string conversion delegates to this instance.
		/// </summary>
		public SalesforceConnection() : base(null, null)
		{
			EnablePkceCodeVerifier = true;
			Setup();
		}

		public SalesforceServiceType ServiceType
		{
			get { return _serviceType; }
			set { _serviceType = value; }
		}

		public string ApiVersion
		{
			get { return _apiVersion; }
			set { _apiVersion = value; }
		}

		public string SecurityToken { get; set; }

		public SalesforceAuthType AuthType
		{
			get { return _authType; }
			set { _authType = value; }
		}

		/// <summary>
		/// Does nothing before a successful Connect or for an empty value. Otherwise it pushes the
		/// new token into AccessToken, the stored login result and the SOAP session header, so
		/// later SOAP calls use it.
		/// </summary>
		public void SetSessionId(string value)
		{
			if (_loginResult == null || _service == null || string.IsNullOrEmpty(value)) return;
			AccessToken = value;
			_loginResult.sessionId = value;
			_service.SessionHeaderValue.sessionId = value;
		}

		/// <summary>
		/// Reuses the current client when the connection is retained, or when a session exists and
		/// the ping check passes. Otherwise it clears the describe cache, builds a new client,
		/// picks the login URL, logs in by password or OAuth, and records endpoint, session id and
		/// expiry for later calls.
		/// </summary>
		public object Connect()
		{
			ThrowIfDisposed();

			// With RetainSameConnection the session is returned without any ping, so a stale
			// session surfaces only when Act sees INVALID_SESSION_ID.
			if (base.RetainSameConnection && Connected())
				return _service;

			// CheckConnection pings at most once every 10 minutes, so most calls return here
			// without a network round trip.
			if (Connected())
				if (CheckConnection())
					return _service;

			// Describe results from the earlier session are dropped before a new login, so a
			// reconnect to a different org cannot serve stale metadata.
			ResetCache();

			_service = new SalesforceSoapClient(this);

			lock (_service)
			{
				// Developer and Other honour a custom ServiceUrl. Sandbox and Production always
				// use the fixed login URLs. Any other ServiceType leaves the client's default Url
				// in place.
				if (this.ServiceType == SalesforceServiceType.Other ||
					this.ServiceType == SalesforceServiceType.Developer)
				{
					if (string.IsNullOrEmpty(this.ServiceUrl))
						_service.Url = FixVersion(SERVICE_URL_DEVELOPER);
					else
						_service.Url = FixVersion(this.ServiceUrl);
				}
				else if (this.ServiceType == SalesforceServiceType.Sandbox)
				{
					_service.Url = FixVersion(SERVICE_URL_SANDBOX);
				}
				else if (this.ServiceType == SalesforceServiceType.Production)
				{
					_service.Url = FixVersion(SERVICE_URL_PRODUCTION);
				}

				// The proxy is applied to the SOAP client only. Raw HTTP calls get theirs through
				// SetWebRequestProxy in CreateWebRequest.
				if (base.Proxy.EnableProxy)
					_service.Proxy = base.Proxy.ToWebProxy();

				_service.Timeout = TimeoutInMiliseconds;

				// A fresh request carries no options of its own, so only the connection-level
				// AllOrNone, truncation, duplicate and owner-change settings reach the client
				// headers here.
				InitHeader(new SalesforceDataRequest());

				try
				{
					// Enables the TLS protocol versions before the first HTTPS call of the login.
					TelriTor.Common.WebUtil.EnableSslAll();
					if (Logger != null)
					{
						string proxyInfo = "";
						if (base.Proxy.EnableProxy) proxyInfo = " via proxy " + (base.Proxy.ProxyUrl.IsNullOrEmpty() ? "AutoDetect" : base.Proxy.ProxyUrl) + " ...";
						Logger.FireInfo("OPENING CONNECTION TO: " + _service.Url + proxyInfo);
					}

					if (AuthType == SalesforceAuthType.OAuth ||
					    AuthType == SalesforceAuthType.OAuthClientCreds)
					{
						if (AuthType == SalesforceAuthType.OAuthClientCreds)
						{
							CreateOAuthInstanceWithTokenForClientCreds(GetOAuthTokenUrl(), null, false);
						}
						else
						{
							CreateOAuthInstanceWithTokenForRefreshToken(GetOAuthAuthorizeUrl(), GetOAuthTokenUrl());
						}

						// A synthetic result, so the code after the try block can treat OAuth and
						// password logins alike.
						_loginResult = new LoginResult();
						_loginResult.sessionId = _oAuthConnection.GetCurrentToken();
						var serverUrl = _oAuthConnection.GetTokenFieldAsString("instance_url");
						if (string.IsNullOrEmpty(serverUrl)) serverUrl = this.InstanceUrl;
						_loginResult.serverUrl = FixVersion(TelriTor.Common.WebUtil.CombineWithBaseUrl(serverUrl, "/services/Soap/u/{version}", true));
						_loginResult.userInfo = new GetUserInfoResult();
						// A token with no expiry (0 seconds) is treated as valid for 3600 seconds,
						// which sets _sessionExpireTime an hour ahead.
						_loginResult.userInfo.sessionSecondsValid = Convert.ToInt32(_oAuthConnection.ExpiresAfterSec);
						if (_loginResult.userInfo.sessionSecondsValid == 0) _loginResult.userInfo.sessionSecondsValid = 3600;//60 x 60
					}
					else if (String.IsNullOrEmpty(this.SecurityToken))
						_loginResult = _service.login(UserName, Password);
					else
						_loginResult = _service.login(UserName, Password + SecurityToken);

					// A password login that the service marks as expired is turned into an error,
					// and the catch below clears _service.
					if (_loginResult.passwordExpired == true)
					{
						throw new Exception(
							"An error has occurred. Your password has expired.Please change your password.");
					}
				}
				catch (SoapException ex)
				{
					// Clearing the client makes Connected and HasSession false, so the next call
					// tries a full login again.
					_service = null;

					// When either the password or the security token is empty, a hint about the
					// token is appended to the SOAP fault text.
					if (String.IsNullOrEmpty(Password) || String.IsNullOrEmpty(SecurityToken))
						throw new Exception(ex.Message + " Your Security token may be missing. Append 'SecurityToken=xxx;' to connection string. Use Security Token provided by Salesforce see more at https://telritor.com/links?id=11055");
					else
						throw ex;
				}
				catch (Exception ex)
				{
					// Clears the client for any other failure as well, including the
					// expired-password exception thrown above.
					_service = null;
					throw ex;
				}

				// From here on, SOAP calls go to the org-specific server returned by login instead
				// of the login endpoint.
				_service.Url = _loginResult.serverUrl;

				if (Logger != null)
					Logger.FireInfo("USING SERVICE URL: " + _loginResult.serverUrl);

				// A new header object means a session id from a previous login is never carried
				// over on this client.
				_service.SessionHeaderValue = new SessionHeader();
				_service.SessionHeaderValue.sessionId = _loginResult.sessionId;
				_sessionId = _loginResult.sessionId;
				_soapEndpoint = _loginResult.serverUrl;
				_lastAccessTime = DateTime.Now;
				// The OAuth path always sets userInfo. For a password login without userInfo, the
				// expiry keeps its old value, and NeedsReconnect judges staleness from that.
				if (_loginResult.userInfo != null)
					_sessionExpireTime = DateTime.Now.AddSeconds(_loginResult.userInfo.sessionSecondsValid);
			}

			// Publishes the client to the base class as well as returning it.
			base.Inner = _service;
			return _service;
		}

		/// <summary>
		/// Builds the owner-change header from a comma list of option names, each optionally
		/// followed by ":false". Matched options run unless that suffix is given. Names that match
		/// no enum value are ignored. An empty value leaves whatever header the client already has.
		/// </summary>
		static void SetOwnerChangeOption(SforceService service, string val)
		{
			if (!string.IsNullOrEmpty(val))
			{
				OwnerChangeOptions ownerChangeOptions = new OwnerChangeOptions();
				service.OwnerChangeOptionsValue = ownerChangeOptions;
				// Enumerates every OwnerChangeOptionType value, so matching is against the enum
				// names, not against a fixed list.
				var opts = LcHelper.ToList(typeof(OwnerChangeOptionType), "", null);
				// Lowercasing and removing spaces lets "Foo, BarNew:false" match the same way as
				// "foo,barnew:false".
				var valUsr = val.ToLower().Replace(" ", "");
				// Worked example: "Foo, BarNew:false" gives execAllow ",foo,barnew:false," and
				// execDeny ",foo,bar,". An enum value BarNew reduces to "bar" and matches, then
				// gets execute=false from execAllow. An enum value Foo matches with execute=true.
				var execAllow = "," + valUsr + ",";
				// The matching string has ":false", "new" and "existing" removed, and each enum name
				// is reduced the same way, so a qualified entry still matches its bare enum name.
				// The ":false" test below looks at the unreduced string.
				var execDeny = "," + valUsr.Replace(":false", "").Replace("new", "").Replace("existing", "") + ",";
				List<OwnerChangeOption> lst = new List<OwnerChangeOption>();
				// Option order follows the enum order, not the order given in the string.
				foreach (var i in opts)
				{
					if (execDeny.Contains("," + i.Key.ToString().ToLower().Replace("new", "").Replace("existing", "") + ","))
					{
						OwnerChangeOption option = new OwnerChangeOption() { type = (OwnerChangeOptionType)i.Key, execute = true };
						// The check uses the full enum name followed by ":false", so the suffix
						// must follow the complete option name, including any "new" or "existing"
						// part.
						if (execAllow.Contains("," + i.Key.ToString().ToLower() + ":false,"))
							option.execute = false;
						lst.Add(option);
					}
				}
				// The header object was attached to the client before this list was built. It is
				// filled here, so the client sees the final options.
				ownerChangeOptions.options = lst.ToArray();
			}
		}

		/// <summary>
		/// A null URL is returned unchanged. Otherwise every "{version}" becomes ApiVersion or the
		/// default, so ".../Soap/u/{version}" becomes ".../Soap/u/55.0" when ApiVersion is empty.
		/// </summary>
		string FixVersion(string url)
		{
			if (url == null)
				return url;

			if (string.IsNullOrEmpty(ApiVersion))
				return url.Replace(VERSION_PLACEHOLDER, DEFAULT_VERSION_NUM);

			return url.Replace(VERSION_PLACEHOLDER, ApiVersion);
		}

		/// <summary>
		/// An explicit AuthUrl always wins. Without one, Sandbox uses the test host and every other
		/// service type uses the login host.
		/// </summary>
		string GetOAuthAuthorizeUrl()
		{
			string defaultUrl = ServiceType == SalesforceServiceType.Sandbox ? AUTH_URL_SANDBOX : AUTH_URL_OTHER;
			if (string.IsNullOrEmpty(AuthUrl))
				return defaultUrl;
			return AuthUrl;
		}

		/// <summary>
		/// Same rule as the authorize URL: an explicit TokenUrl wins, otherwise the default depends
		/// only on whether the service type is Sandbox.
		/// </summary>
		string GetOAuthTokenUrl()
		{
			string defaultUrl = ServiceType == SalesforceServiceType.Sandbox ? TOKEN_URL_SANDBOX : TOKEN_URL_OTHER;
			if (string.IsNullOrEmpty(TokenUrl))
				return defaultUrl;
			return TokenUrl;
		}

		/// <summary>
		/// A ping is due once 10 or more minutes have passed since the last login or ping.
		/// </summary>
		bool IsSessionPingDue()
		{
			if ((DateTime.Now - _lastAccessTime).TotalMinutes >= 10)
				return true;
			return false;
		}

		/// <summary>
		/// Reports true without a network call while no ping is due. When one is due, a getUserInfo
		/// round trip decides, and any exception counts as a dead session.
		/// </summary>
		bool PingSession()
		{
			try
			{
				// Only Connect and a successful ping update _lastAccessTime. Ordinary queries do
				// not, so a busy connection still pings every 10 minutes.
				if (!IsSessionPingDue())
					return true;

				_service.getUserInfo();
				_lastAccessTime = DateTime.Now;
			}
			catch (Exception)
			{
				// The error is swallowed. Callers react to false by reconnecting rather than by
				// seeing the original fault.
				return false;
			}
			return true;
		}

		/// <summary>
		/// A missing client or session id fails at once. Otherwise the result depends on the ping
		/// rules above.
		/// </summary>
		bool CheckConnection()
		{
			if (!HasSession()) return false;
			return PingSession();
		}

		/// <summary>
		/// Same test as Connected: a client and a non-empty session id must both be present.
		/// </summary>
		bool HasSession()
		{
			if (_service == null) return false;
			if (String.IsNullOrEmpty(_sessionId)) return false;
			return true;
		}

		/// <summary>
		/// A retained connection is never torn down here, and that also holds for Dispose, which
		/// calls this method.
		/// </summary>
		public void Disconnect()
		{
			if (base.RetainSameConnection)
				return;

			DisconnectInternal();
		}

		/// <summary>
		/// Clears the session state, the SOAP client and base.Inner, but not the describe cache.
		/// Connect clears that before its next login.
		/// </summary>
		void DisconnectInternal()
		{
			_sessionId = null;
			// Moving the last access a day back makes a ping due at once if any check runs before
			// the next login.
			_lastAccessTime = DateTime.Now.AddDays(-1);
			if (_service != null)
				_service.Dispose();
			base.Inner = null;
			_loginResult = null;
			_service = null;
		}

		/// <summary>
		/// Replaces the dictionary instead of clearing it, under the shared lock, so a caller still
		/// holding the old dictionary is unaffected.
		/// </summary>
		public void ResetCache()
		{
			lock (_lockObj)
			{
				__globalDsoCached = null;
				_cacheDescItems = null;
				_cacheDescItems = new Dictionary<string, DescCacheItem>();
			}
		}

		/// <summary>
		/// The base properties come first, then this connection's settings as key/value pairs. The
		/// result has no trailing semicolon.
		/// </summary>
		string CreateConnectionStringFromProperties(bool showPasswords)
		{
			string connStr = String.Empty;

			// The base call receives an empty string and returns the starting connection string
			// that the pairs below are appended to.
			connStr = base.CreateConnectionStringFromProperties(showPasswords, connStr);

			AddPair(ref connStr, CommonProps.AuthType, AuthType);
			AddPair(ref connStr, PROP_SERVICETYPE, ServiceType);
			AddPair(ref connStr, PROP_ALLORNONE, AllOrNone);
			AddPair(ref connStr, PROP_ALLOWFIELDTRUNCATION, AllowFieldTruncation);
			AddPair(ref connStr, PROP_ALLOWSAVEONDUPLICATES, AllowSaveOnDuplicates);
			AddPair(ref connStr, PROP_USEWEBPROXY, UseWebProxy);
			AddPair(ref connStr, CommonProps.OAuthAuthorizeEndpoint, AuthUrl);
			AddPair(ref connStr, CommonProps.OAuthRedirectUrl, RedirectUrl);
			AddPair(ref connStr, CommonProps.OAuthEnablePkceCode, EnablePkceCodeVerifier);
			AddPair(ref connStr, CommonProps.OAuthScopes, Scopes);
			AddPair(ref connStr, CommonProps.ApiVersion, ApiVersion);
			AddPair(ref connStr, CommonProps.InstanceUrl, InstanceUrl);
			AddPair(ref connStr, PROP_OWNERCHANGE_OPTS, OwnerChangeOptions);

			// The security token and the OAuth refresh and access tokens are added only when
			// showPasswords is false. When it is true, only what the base call wrote covers
			// credentials.
			if (!showPasswords)
			{
				AddPair(ref connStr, CommonProps.SecurityToken, SecurityToken);
				AddPair(ref connStr, CommonProps.OAuthRefreshToken, RefreshToken);
				AddPair(ref connStr, CommonProps.OAuthAccessToken, AccessToken);
			}

			// Strips any trailing ';' left by the last AddPair, so the string ends on a value.
			return connStr.TrimEnd(";".ToCharArray());
		}

		/// <summary>
		/// Parses the connection string once, lets the base class and proxy loader read their keys,
		/// then sets each property from its key, passing the current value as the default.
		/// </summary>
		void LoadConnectionStringToProperties(string connectionString)
		{
			//Read the parameters
			Dictionary<string, string> connSettings = GetConnectionStringLookup(connectionString, null);

			// Base properties are loaded before the settings below, so none of the keys read here
			// are left to the base class.
			LoadConnectionStringFromProperties(connectionString, connSettings);
			LoadProxyInfoForSock(Proxy, connectionString, connSettings);

			// GetSafeEnum falls back to the current ServiceType when the stored text does not
			// parse.
			ServiceType = TelriTor.Common.CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(connSettings, PROP_SERVICETYPE, ServiceType), ServiceType);
			SecurityToken = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.SecurityToken, SecurityToken), "");
			AuthType = TelriTor.Common.CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(connSettings, CommonProps.AuthType, AuthType), AuthType);
			AccessToken = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.OAuthAccessToken, AccessToken), "");
			RefreshToken = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.OAuthRefreshToken, RefreshToken), "");
			AuthUrl = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.OAuthAuthorizeEndpoint, AuthUrl), "");
			RedirectUrl = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.OAuthRedirectUrl, RedirectUrl), "");
			// PKCE, unlike the constructor default, falls back to false when the stored value
			// cannot be read as a boolean.
			EnablePkceCodeVerifier = TelriTor.Common.CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connSettings, CommonProps.OAuthEnablePkceCode, EnablePkceCodeVerifier), false);
			Scopes = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.OAuthScopes, Scopes), "");
			ApiVersion = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.ApiVersion, ApiVersion), "");
			AllOrNone = TelriTor.Common.CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connSettings, PROP_ALLORNONE, AllOrNone), false);
			AllowFieldTruncation = TelriTor.Common.CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connSettings, PROP_ALLOWFIELDTRUNCATION, AllowFieldTruncation), false);
			AllowSaveOnDuplicates = TelriTor.Common.CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connSettings, PROP_ALLOWSAVEONDUPLICATES, AllowSaveOnDuplicates), false);
			UseWebProxy = TelriTor.Common.CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(connSettings, PROP_USEWEBPROXY, UseWebProxy), false);
			OwnerChangeOptions = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, PROP_OWNERCHANGE_OPTS, OwnerChangeOptions), "");
			InstanceUrl = TelriTor.Common.CommonUtil.GetSafeString(CommonUtil.GetConnParameter(connSettings, CommonProps.InstanceUrl, InstanceUrl), "");
		}

		/// <summary>
		/// Connects a clone and reports success when that returns. A failed login surfaces as the
		/// exception thrown by Connect.
		/// </summary>
		public TelriTor.Common.Connectivity.TestConnectionResult TestConnection(Common.Connectivity.TestConnectionArgs args)
		{
			// MemberwiseClone copies references, so the clone starts with this connection's
			// client, session and cache dictionary.
			SalesforceConnection conn = (SalesforceConnection)this.Clone();
			if (conn.Connect() == null)
				return new Common.Connectivity.TestConnectionResult(false);

			//Check connecting still valid
			bool success = conn.CheckConnection();

			return new Common.Connectivity.TestConnectionResult(true);
		}

		/// <summary>
		/// Unlike GetCrmRows, a failed reconnect here throws before any data is requested.
		/// </summary>
		public System.Data.DataTable GetCrmDataTable(CrmDataRequest request)
		{
			ReConnectIfNeeded(true);
			return GetDataTable(request, this, false, null, null);
		}

		/// <summary>
		/// Reconnect errors are swallowed here and appear later, when the first query runs.
		/// AdjustQuery must run before the bulk check because it removes the bulk marker from the
		/// query and sets EnableBulkMode.
		/// </summary>
		public IEnumerable<CrmDataRow> GetCrmRows(CrmDataRequest request)
		{
			ReConnectIfNeeded(false);
			// Expands "SELECT *" and detects the bulk marker.
			AdjustQuery(request);

			if (request.EnableBulkMode)
				return GetCrmRowsBulkMode((SalesforceDataRequest)request);
			else
				return GetApexRows(request);
		}

		/// <summary>
		/// Streams rows from the SOAP query. A record without an expanded child query yields one
		/// row. With one, each child record yields a row that starts with the parent's columns.
		/// MaxRows counts the rows emitted, child rows included.
		/// </summary>
		IEnumerable<CrmDataRow> GetApexRows(CrmDataRequest req)
		{
			int rowIndex = 0;
			foreach (sObject s in GetEntityList(req))
			{
				// Cancellation is checked on rows 0, 200, 400 and so on. Because rowIndex counts
				// emitted rows, an index can be checked more than once.
				if (rowIndex % 200 == 0) CancelIfRequested(req);

				XmlElement[] arr = s.Any;
				string tmpXPath = s.type;
				CrmDataRow crmRow = new CrmDataRow();
				XmlElement childRecordsEle = null;
				string queryLocator = string.Empty;

				// Fills crmRow with the parent's fields and hands back any child-query element to
				// expand below.
				ReadCrmRow(req, tmpXPath, arr, crmRow, "", req.ExpandChildQuery, ref childRecordsEle, ref queryLocator);

				// Only the child rows are emitted when a child query exists. The parent row on its
				// own is never yielded in that case.
				if (childRecordsEle != null)
				{
					foreach (CrmDataRow childRow in GetChildRows(req, childRecordsEle, crmRow, "", req.ExpandChildQuery))
					{
						if (rowIndex % 200 == 0) CancelIfRequested(req);

						// For example, with MaxRows 5 and a parent holding 8 children, 5 child
						// rows are emitted and the whole enumeration stops.
						if (req.MaxRows > 0 && rowIndex >= req.MaxRows)
							yield break;

						yield return childRow;
						rowIndex++;
					}
				}
				else
				{
					if (req.MaxRows > 0 && rowIndex >= req.MaxRows)
						yield break;

					yield return crmRow;
					rowIndex++;
				}
			}
		}

		/// <summary>
		/// Bulk reads support only query requests. The job is created and polled to completion
		/// before any row is returned, and then results are streamed page by page.
		/// </summary>
		IEnumerable<CrmDataRow> GetCrmRowsBulkMode(SalesforceDataRequest req)
		{
			CsvGenArgs csvGenArgs = new CsvGenArgs()
			{
				Columndelimiter = DataHelper.ParseSap(req.BulkModeColumnDelimiter)
			};

			// Throws before any job exists, so nothing needs aborting.
			if (!req.IsQuery)
				throw new Exception("Only Query mode allowed in BulkMode getData");

			SfJobInfo job = CreateQueryJob(req, csvGenArgs);

			WaitForQueryJobComplete(req, job);

			return GetBulkQueryRows(req, job, csvGenArgs);
		}

		/// <summary>
		/// Polls the query job until it reports a finished state. AreBatchesComplete throws when
		/// the job fails or is aborted, and a requested cancellation aborts the job through
		/// CancelIfRequested.
		/// </summary>
		void WaitForQueryJobComplete(SalesforceDataRequest req, SfJobInfo job)
		{
			int attempt = 0;
			Dictionary<string, bool> batchStates = new Dictionary<string, bool>();
			List<SfBatchInfo> batches;
			do
			{
				ThrowIfDisposed();//Check for cancellation
				CancelIfRequested(req);
				attempt++;
				// Backoff: 0.5 s, 1 s, 2 s, then 5 s for every later poll, so a job finishing
				// after 10 s is seen on about the fifth poll.
				if (attempt == 1)
					Thread.Sleep(500);
				else if (attempt == 2)
					Thread.Sleep(1000);
				else if (attempt == 3)
					Thread.Sleep(2000);
				else
					Thread.Sleep(5000);

				// A query job reports its status at job level, so this returns one entry standing
				// for the whole job.
				batches = GetJobBatches(req, job, "query");
			} while (!AreBatchesComplete(batchStates, batches));
		}

		/// <summary>
		/// Streams the CSV results of a finished query job. Pages follow the "locator" response
		/// header, and the request is checked for cancellation every 100 rows and at the end,
		/// aborting the job when cancelled.
		/// </summary>
		IEnumerable<CrmDataRow> GetBulkQueryRows(SalesforceDataRequest req, SfJobInfo job, CsvGenArgs csvGenArgs)
		{
			CancelIfRequested(req, job);

			string extraArgs = "";
			// Only sizes above 2000 are sent: BatchSize 5000 adds "?maxRecords=5000", while 1500
			// or 2000 leave the server default.
			if (req.BatchSize > 0 && req.BatchSize != 0 && req.BatchSize != 200 && req.BatchSize != 2000 && req.BatchSize > 2000)
				extraArgs = "?maxRecords=" + req.BatchSize.ToString();

			// GetSoapEndPoint keeps only the scheme and host of the login server URL and fills in
			// the API version.
			string url = GetSoapEndPoint("/services/data/v{version}/jobs/query/" + job.id + "/results" + extraArgs);

			// Paging by response header means each next page is requested with the value of the
			// "locator" header, until there is none.
			PagingInfo pagingInfo = new PagingInfo();
			pagingInfo.PagingMode = RestApiPagingMode.ByResponseHeader;
			pagingInfo.PagingByUrlAttributeName = "locator";

			var httpRequestInfo = new HttpRequestInfo();
			httpRequestInfo.HttpConnection = this;
			httpRequestInfo.OverrideConnectionUrl = true;
			httpRequestInfo.PagingInfo = pagingInfo;
			httpRequestInfo.ResponseCharset = "UTF-8";

			var filterInfo = new JsonFilterInfo("", false, null);
			filterInfo.IsCsvMode = true;
			filterInfo.CsvOptions = csvGenArgs;
			filterInfo.PagingMode = pagingInfo.PagingMode;
			filterInfo.PagingByUrlAttributeName = pagingInfo.PagingByUrlAttributeName;
			filterInfo.OriginalUrl = url;

			// Returns a lazy sequence, so HTTP requests happen while the foreach below consumes
			// it.
			IEnumerable<INoSQLEntity> lst = JsonHelper.GetJsonEntityList(url, null, filterInfo, null, null, 0, httpRequestInfo, true);

			int i = 0;
			List<IColumnInfo> columns = req.Columns;
			foreach (var entity in lst)
			{
				// Also checks on the first row (i = 0), which aborts a cancelled job before any
				// row is returned.
				if (i % 100 == 0)
				{
					CancelIfRequested(req, job);
					ThrowIfDisposed();
				}

				if (req.MaxRows > 0 && i >= req.MaxRows)
					yield break;

				// Metadata is fetched only once a first row arrives, so an empty result never
				// triggers a metadata query.
				if (columns == null)
					columns = GetCrmMetaData(req);

				yield return AddAllColumnsToRow(entity, columns, req);
				i++;
			}

			CancelIfRequested(req, job);
			ThrowIfDisposed();
		}

		/// <summary>
		/// Builds one output row with a value for every requested column, reading and keying each
		/// by its external column name when one is set.
		/// </summary>
		private static CrmDataRow AddAllColumnsToRow(INoSQLEntity entity, List<IColumnInfo> columns, SalesforceDataRequest query, bool convertEmptyValueToDbType = true, bool convertDateTimeType = true, bool convertBoolType = true)
		{
			var isTypesNeedForeClearance = convertEmptyValueToDbType | convertDateTimeType | convertBoolType;

			var row = new CrmDataRow();

			foreach (IColumnInfo column in columns)
			{
				string fieldName = column.Name;

				// For example, a column named "AccountName" whose ExternalColumnName is
				// "Account.Name" is read from "Account.Name" and stored under "Account.Name".
				if (!string.IsNullOrEmpty(column.ExternalColumnName))
					fieldName = column.ExternalColumnName;

				object value = GetFieldValueInCorrectManner(
					entity,
					query,
					isTypesNeedForeClearance,
					column,
					fieldName,
					true,
					true,
					true);

				row.Add(fieldName, value);
			}

			return row;
		}

		/// <summary>
		/// Bulk CSV gives every value as text. Empty text in a numeric, date/time or boolean column
		/// becomes null, while non-empty text and any value of a string-typed column pass through
		/// unchanged.
		/// </summary>
		private static object GetFieldValueInCorrectManner(
			INoSQLEntity entity,
			SalesforceDataRequest callInfo,
			bool isTypesNeedForeClearance,
			IColumnInfo type,
			string fieldName,
			bool convertBoolType = true,
			bool convertEmptyValueToDbType = true,
			bool convertDateTimeType = true)
		{
			object value = entity.GetValueSafe(fieldName);

			if (isTypesNeedForeClearance)
			{
				// For example, "" in an integer column becomes null, "42" stays the string "42",
				// and "" in a string column stays "".
				if (!SsisCommonUtil.IsStringDataType(type.DataTypeBase) && value is string)
				{
					if ((convertEmptyValueToDbType && SsisCommonUtil.IsNumericDataType(type.DataTypeBase)) && string.IsNullOrEmpty((string)value))
					{
						value = null;
					}
					else if ((convertDateTimeType && SsisCommonUtil.IsDateTimeDataType(type.DataTypeBase)) && string.IsNullOrEmpty((string)value))
					{
						value = null;
					}
					else if ((convertBoolType && SsisCommonUtil.IsBoolDataType(type.DataTypeBase)))
					{
						if (string.IsNullOrEmpty((string)value))
						{
							value = null;
						}
					}
				}
			}

			return value;
		}

		public List<string> GetTablesAndViews()
		{
			return GetTables();
		}

		/// <summary>
		/// Uses the cached describe result, so the first call for a table makes a describeSObjects
		/// request.
		/// </summary>
		public List<string> GetTableFields(string requestTableName)
		{
			List<IColumnInfo> columns = GetTableFieldsInternal(requestTableName);
			return columns.Select(a => a.Name).ToList();
		}

		/// <summary>
		/// Returns "Id" plus every field flagged as idLookup or externalId. An empty table name
		/// gives an empty list without any service call.
		/// </summary>
		public List<string> GetKeyFields(string requestTableName)
		{
			List<string> flds = new List<string>();
			if (string.IsNullOrEmpty(requestTableName)) return flds;

			object schemaResult;
			var describeRes = GetTableFieldsExtened(requestTableName, false, out schemaResult);

			TelriTor.Crm.SdfcPartnerApi.DescribeSObjectResult dso = schemaResult as TelriTor.Crm.SdfcPartnerApi.DescribeSObjectResult;
			if (dso == null)
				return flds;

			foreach (Field v in dso.fields)
			{
				if (v.name == "Id")//Id is needed if trying to query using PK (Primary Key) fields - this is requirement of Salesforce API
				{
					flds.Add(v.name);
					continue;
				}
				// A field passes when either flag is set. Only fields with neither flag are
				// skipped.
				if (v.idLookup == false && v.externalId == false) continue;

				flds.Add(v.name);
			}

			return flds;
		}

		/// <summary>
		/// Maps each field name to its raw Field, or to the metadata text from SalesforceMetaHelper
		/// when toString is true. tableInfo receives the raw describe result of the table.
		/// </summary>
		public Dictionary<string, object> GetTableFieldsExtened(string requestTableName, bool toString, out object tableInfo)
		{
			var cached = GetDescCacheItem(requestTableName);
			Dictionary<string, object> lst = new Dictionary<string, object>();
			foreach (Field v in cached.FieldsRaw)
			{
				if (toString)
					lst.Add(v.name, SalesforceMetaHelper.GetFieldMetaData(v));
				else
					lst.Add(v.name, v);
			}
			// The raw describe result lets callers reach relationships and field flags that the
			// dictionary values do not carry.
			tableInfo = cached.DescribeResult;
			return lst;
		}

		/// <summary>
		/// Builds the metadata tree for one object. ReConnectIfNeeded throws on failure here,
		/// unlike on the row-reading path.
		/// </summary>
		public List<TreeNodeInfo> GetObjectMetadataTree(string requestTableName, bool toString, out object tableInfo)
		{
			ReConnectIfNeeded(true);
			List<TreeNodeInfo> lst = new List<TreeNodeInfo>();
			CreateNameTreeRecursive(lst, null, "", requestTableName, toString, out tableInfo, true);
			return lst;
		}

		/// <summary>
		/// At top level (isParent true) it builds fixed folders: the object's fields, child
		/// relations, parent relations and several filtered field views. Nested calls have isParent
		/// false and only add field nodes under the given node, so the tree goes one relation deep.
		/// </summary>
		void CreateNameTreeRecursive(List<TreeNodeInfo> lst, TreeNodeInfo parentNode, string fieldKeyPrefix, string requestTableName, bool toString, out object tableInfo, bool isParent = false)
		{
			var describeRes = GetTableFieldsExtened(requestTableName, false, out tableInfo);
			TelriTor.Crm.SdfcPartnerApi.DescribeSObjectResult dso = tableInfo as TelriTor.Crm.SdfcPartnerApi.DescribeSObjectResult;
			if (dso != null)
			{
				// Every related object is collected first so that one describe request covers them
				// all, instead of one request per relation node.
				if (isParent)
				{
					HashSet<string> relTables = new HashSet<string>();
					HashSet<string> parentRelTables = new HashSet<string>();
					// relTables gathers the child objects of named child relationships plus every
					// object referenced by a lookup. parentRelTables keeps only referenced objects
					// that are not already children.
					if (dso.childRelationships != null)
					{
						foreach (TelriTor.Crm.SdfcPartnerApi.ChildRelationship childRel in dso.childRelationships)
						{
							if (!string.IsNullOrEmpty(childRel.relationshipName))
							{
								bool addToList = relTables.Add(childRel.childSObject);
							}
						}
					}

					// A polymorphic lookup lists several objects in referenceTo, and each becomes
					// its own parent entry.
					foreach (Field v in dso.fields)
					{
						if (v.referenceTo == null) continue;
						if (v.referenceTo.Length <= 0) continue;
						foreach (string partentRel in v.referenceTo)
						{
							if (!relTables.Contains(partentRel))//HANDLE POLYMORPHIC TYPE FIELDS AS WELL
							{
								bool relTablesAdded = relTables.Add(partentRel);
								bool parentRelTablesAdded = parentRelTables.Add(partentRel);
							}
						}
					}
					// One describeSObjects call for every related object not yet cached. Later
					// recursive calls then find them in the cache.
					List<DescCacheItem> cached = GetDescCacheItems(relTables);

					TreeNodeInfo rootNodeRec = new TreeNodeInfo("Record", "", false, null);
					rootNodeRec.IsFolderNode = true;
					// The trailing true is passed as existAsChild. The filter accepts every field.
					AddFieldNodes(fieldKeyPrefix, toString, describeRes, rootNodeRec, (v) => true, true);
					rootNodeRec.Text = string.Format("{0} ({1})", rootNodeRec.Text, CountTreeNodes(rootNodeRec.Children));
					lst.Add(rootNodeRec);

					TreeNodeInfo rootNodeRel = new TreeNodeInfo("Relations", "", false, null);
					rootNodeRel.IsFolderNode = true;

					if (dso.childRelationships != null)
					{
						foreach (TelriTor.Crm.SdfcPartnerApi.ChildRelationship childRel in dso.childRelationships)
						{
							if (!string.IsNullOrEmpty(childRel.relationshipName))
							{
								// The node text joins parent and relationship, for example
								// "Account.Contacts". The ChildRelationship is kept as the node's
								// Tag.
								TreeNodeInfo childRelNode = new TreeNodeInfo() { Text = requestTableName + "." + childRel.relationshipName, Tag = childRel };
								rootNodeRel.AddChildNode(childRelNode);
								// Field keys below get the child object name as prefix, for
								// example "Contact.LastName".
								CreateNameTreeRecursive(childRelNode.Children, childRelNode, fieldKeyPrefix + childRel.childSObject + ".", childRel.childSObject, toString, out tableInfo);
							}
						}
					}

					rootNodeRel.Text = string.Format("{0} ({1})", rootNodeRel.Text, CountTreeNodes(rootNodeRel.Children));
					lst.Add(rootNodeRel);

					TreeNodeInfo rootNodePrel = new TreeNodeInfo("ParentRelations", "", false, null);
					rootNodePrel.IsFolderNode = true;

					// Each parent object gets a node tagged with its describe result, and its
					// fields are prefixed with its name, for example "User.Name".
					foreach (string par in parentRelTables)
					{
						// The describe result comes from the batch fetched above, matched by
						// object name.
						DescCacheItem child = cached.First(x => x.Name == par);
						object childTableInfo = child == null ? null : child.DescribeResult;
						TreeNodeInfo childNode1 = new TreeNodeInfo() { Text = par, Tag = childTableInfo };
						rootNodePrel.AddChildNode(childNode1);
						CreateNameTreeRecursive(childNode1.Children, childNode1, fieldKeyPrefix + par + ".", par, toString, out tableInfo);
					}
					rootNodePrel.Text = string.Format("{0} ({1})", rootNodePrel.Text, CountTreeNodes(rootNodePrel.Children));
					lst.Add(rootNodePrel);

					// The remaining folders reuse the same field dictionary with different field
					// predicates, and each folder's title ends with its node count in brackets.
					TreeNodeInfo rootNodeFilterable = new TreeNodeInfo("Filterable Only", "", false, null);
					rootNodeFilterable.IsFolderNode = true;
					AddFieldNodes(fieldKeyPrefix, toString, describeRes, rootNodeFilterable, (v) => v.filterable);
					rootNodeFilterable.Text = string.Format("{0} ({1})", rootNodeFilterable.Text, CountTreeNodes(rootNodeFilterable.Children));
					lst.Add(rootNodeFilterable);

					TreeNodeInfo rootNodeAggregatable = new TreeNodeInfo("Aggregatable Only", "", false, null);
					rootNodeAggregatable.IsFolderNode = true;
					AddFieldNodes(fieldKeyPrefix, toString, describeRes, rootNodeAggregatable, (v) => v.aggregatable);
					rootNodeAggregatable.Text = string.Format("{0} ({1})", rootNodeAggregatable.Text, CountTreeNodes(rootNodeAggregatable.Children));
					lst.Add(rootNodeAggregatable);

					TreeNodeInfo rootNodeSortable = new TreeNodeInfo("Sortable Only", "", false, null);
					rootNodeSortable.IsFolderNode = true;
					AddFieldNodes(fieldKeyPrefix, toString, describeRes, rootNodeSortable, (v) => v.sortable);
					rootNodeSortable.Text = string.Format("{0} ({1})", rootNodeSortable.Text, CountTreeNodes(rootNodeSortable.Children));
					lst.Add(rootNodeSortable);

					TreeNodeInfo rootNodeCreateableOnly = new TreeNodeInfo("Createable Only", "", false, null);
					rootNodeCreateableOnly.IsFolderNode = true;
					// Keeps fields that are createable and updateable, cannot be null and have no
					// default on create.
					AddFieldNodes(
						fieldKeyPrefix,
						toString,
						describeRes,
						rootNodeCreateableOnly,
						(field) => field.createable && !field.nillable && field.updateable && !field.defaultedOnCreate);
					rootNodeCreateableOnly.Text = string.Format("{0} ({1})", rootNodeCreateableOnly.Text, CountTreeNodes(rootNodeCreateableOnly.Children));
					lst.Add(rootNodeCreateableOnly);

					TreeNodeInfo rootNodeUpdateableOnly = new TreeNodeInfo("Updateable Only", "", false, null);
					rootNodeUpdateableOnly.IsFolderNode = true;
					AddFieldNodes(
						fieldKeyPrefix,
						toString,
						describeRes,
						rootNodeUpdateableOnly,
						(field) => !field.updateable);
					rootNodeUpdateableOnly.Text = string.Format("{0} ({1})", rootNodeUpdateableOnly.Text, CountTreeNodes(rootNodeUpdateableOnly.Children));
					lst.Add(rootNodeUpdateableOnly);

					TreeNodeInfo rootNodeCustomOnly = new TreeNodeInfo("Custom Fields Only", "", false, null);
					rootNodeCustomOnly.IsFolderNode = true;
					AddFieldNodes(
						fieldKeyPrefix,
						toString,
						describeRes,
						rootNodeCustomOnly,
						(field) => field.custom);
					rootNodeCustomOnly.Text = string.Format("{0} ({1})", rootNodeCustomOnly.Text, CountTreeNodes(rootNodeCustomOnly.Children));
					lst.Add(rootNodeCustomOnly);
					return;
				}

				// Nested call: adds every field of the related object directly under the relation
				// node.
				AddFieldNodes(
					fieldKeyPrefix,
					toString,
					describeRes,
					parentNode,
					(v) => true);
			}
		}

		/// <summary>
		/// A null child list counts as 0, so the folder title reads "(0)".
		/// </summary>
		int CountTreeNodes(IList children)
		{
			if (children == null) return 0;
			return children.Count;
		}

		/// <summary>
		/// Adds one node per field that passes the filter, keyed by prefix plus field name. The Tag
		/// holds metadata text or the Field itself, depending on toString.
		/// </summary>
		void AddFieldNodes(
			string fieldKeyPrefix,
			bool toString,
			Dictionary<string, object> describeRes,
			TreeNodeInfo parentNode,
			Predicate<Field> filter,
			bool existAsChild = false)
		{
			foreach (KeyValuePair<string, object> v in describeRes)
			{
				string fieldKey = fieldKeyPrefix + v.Key;
				Field f = (Field)v.Value;

				if (filter(f))
				{
					string meta = null;
					if (toString)
						meta = SalesforceMetaHelper.GetFieldMetaData(f);

					TreeNodeInfo node = new TreeNodeInfo() { Text = fieldKey };
					// Consumers reading Tag must check toString: it holds either a string or a
					// Field.
					node.Tag = toString ? (object)meta : f;
					parentNode.AddChildNode(node);
					// Lookup (reference) fields are marked with the "Key" icon.
					if (f.type == fieldType.reference)
					{
						try
						{
							node.Icon = "Key";
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}

		public List<TreeNodeInfo> GetFunctionTree()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The offline variant builds the same query the same way, so it also relies on a describe
		/// call or a cached describe result.
		/// </summary>
		public string GetDefaultQuery(string table)
		{
			var cols = GetColumnsSample(table);
			return string.Format("SELECT {0} FROM {1}", cols, table);
		}

		public string GetDefaultQueryOffline(string table)
		{
			var cols = GetColumnsSample(table);
			return string.Format("SELECT {0} FROM {1}", cols, table);
		}

		/// <summary>
		/// Lists every field on its own line, with a leading comma after the first: fields Id and
		/// Name give "Id\r\n,Name\r\n".
		/// </summary>
		string GetColumnsSample(string table)
		{
			List<string> tableFlds = GetTableFields(table);

			StringBuilder sbCols = new StringBuilder();
			int i = 0;
			foreach (string c in tableFlds)
			{
				i++;
				if (i == 1)
					sbCols.AppendLine(c);
				else
					sbCols.AppendLine($",{c}");
			}
			return sbCols.ToString();
		}

		public List<string> GetViews()
		{
			return GetTables();
		}

		public List<string> GetTables()
		{
			return GetTables(false);
		}

		/// <summary>
		/// Reconnects (throwing on failure) and lists object names from the cached global describe.
		/// </summary>
		public List<string> GetTables(bool queryableOnly)
		{
			ReConnectIfNeeded(true);

			// queryableOnly matters only on the call that fills the cache. Later calls return the
			// cached list as it is until ResetCache.
			if (__globalDsoCached == null)
			{
				var glDso = Act<DescribeGlobalResult>(GetDescribeGlobalResult);

				if (queryableOnly)
					__globalDsoCached = glDso.sobjects.Where(e => e.queryable).ToArray();
				else
					__globalDsoCached = glDso.sobjects;
			}
			// Names keep the order the service returned.
			return __globalDsoCached.Select(e => e.name).ToList();
		}

		/// <summary>
		/// Flattens one record's XML into a row. Nested sObject elements recurse with a dotted
		/// prefix, so Contact's Account.Name becomes the key "Account.Name". A child-query element
		/// is either stored as raw XML or handed back for expansion, and any queryLocator found is
		/// passed out by reference.
		/// </summary>
		private void ReadCrmRow(
			CrmDataRequest req,
			string tmpXPath,
			XmlElement[] arr1,
			CrmDataRow row,
			string basePath,
			bool expandChildQuery,
			ref XmlElement childRecordsElement,
			ref string queryLocator)
		{
			// Aggregate rows get the same element filtering as nested records even at top level.
			bool isAggregateResult = (tmpXPath == "AggregateResult");
			bool hasBasePath = !string.IsNullOrEmpty(basePath);
			string prevNodeLocalName = null;

			foreach (XmlElement ele in arr1)
			{
				// Inside relationships and aggregates this skips "done", "type" and empty Id
				// elements, and an Id that directly follows another Id, so those never become
				// columns.
				if (hasBasePath | isAggregateResult)
				{
					var nodeLocalName = ele.LocalName.ToLowerInvariant();

					if (nodeLocalName == "done")
						continue;

					if (ele.LocalName == "type")
						continue;

					if (nodeLocalName == ID_FIELD_LOWER)
					{
						if (string.IsNullOrEmpty(ele.InnerText))
							continue;
					}

					// Only a second consecutive Id is dropped. An Id separated by another element
					// is kept.
					if (prevNodeLocalName == ID_FIELD_LOWER)
					{
						if (nodeLocalName == ID_FIELD_LOWER)
							continue;
					}

					// A locator inside nested data is captured for paging child records and is not
					// added as a column.
					if (nodeLocalName == "querylocator")
					{
						queryLocator = ele.InnerText;
						continue;
					}
				}

				// Recorded before the type checks below, so the consecutive-Id rule also sees
				// relationship and child-query elements.
				prevNodeLocalName = ele.LocalName.ToLowerInvariant();

				// A relationship element must contain an "sf:type" child. Without one this throws,
				// because the nested table cannot be named.
				if (IsSObjectElement(ele))
				{
					XmlNodeList lst = ele.GetElementsByTagName("sf:type");
					if (lst.Count == 0)
					{
						throw new Exception("type element not found when expanding child query.");
					}
					string xPathTable = lst[0].InnerText;
					XmlElement[] childElements = ele.ChildNodes.Cast<XmlElement>().Select(x => x).ToArray();

					string basePathForChild = "";
					basePathForChild = string.Format("{0}{1}.", basePath, ele.LocalName);

					// For Who and What lookups the element name replaces the reported type, so the
					// path segment stays stable whichever object the record points to.
					xPathTable = ResolvePolymorphicTable(ele, xPathTable);

					ReadCrmRow(req, xPathTable, childElements, row, basePathForChild, expandChildQuery, ref childRecordsElement, ref queryLocator);
				}
				else if (IsQueryResultElement(ele))
				{
					// Without expansion the whole child result lands in one "ChildQueryResult"
					// column as XML text.
					if (!expandChildQuery)
						row.Add("ChildQueryResult", ele.OuterXml);
					else
						childRecordsElement = ele;
				}
				else
				{
					// Ordinary fields go to the row under basePath plus the element name.
					AddFieldValueToRow(req, row, basePath, ele);
				}
			}
		}

		/// <summary>
		/// Yields one row per child record: first those inline in the parent's result, then further
		/// pages fetched with queryMore while a locator remains. Each row starts with a copy of the
		/// parent's columns.
		/// </summary>
		IEnumerable<CrmDataRow> GetChildRows(CrmDataRequest req, XmlElement childRecordsEle, CrmDataRow parentRow, string basePath, bool expandChildQuery)
		{
			string queryLocator = "";

			foreach (XmlNode node in childRecordsEle.ChildNodes)
			{
				if (node.LocalName == "records")
				{
					CrmDataRow childRow = ReadChildRecord(req, parentRow, basePath, expandChildQuery, node, ref queryLocator);
					yield return childRow;
				}
				else if (node.LocalName == "queryLocator")
				{
					queryLocator = node.InnerText;
				}
			}

			// A locator is set either from the inline element or by ExecuteQuery. A finished page
			// returns no locator, which ends this loop.
			while (!string.IsNullOrEmpty(queryLocator))
			{
				bool done = false;
				sObject[] records = ExecuteQuery(ref queryLocator, ref done);

				// An empty page stops the enumeration even if a locator was returned.
				if (records == null || records.Length == 0)
					yield break;

				foreach (sObject rec in records)
				{
					CrmDataRow childRow = ReadChildRecord(req, parentRow, basePath, expandChildQuery, rec.Any, ref queryLocator);
					yield return childRow;
				}
			}
		}

		/// <summary>
		/// Runs a service call. When the error text contains INVALID_SESSION_ID, the session is
		/// dropped, Connect logs in again and the call is retried once, and a second failure
		/// propagates. Other errors are rethrown unchanged.
		/// </summary>
		T0 Act<T0>(Func<T0> action)
		{
			try
			{
				ThrowIfDisposed();//Check for cancellation

				return action();
			}
			catch (Exception ex)
			{
				// The retry repeats the same delegate, which reads _service when it runs, so it
				// uses the new client created by Connect.
				if (ex.Message.Contains("INVALID_SESSION_ID")) //Invalid Session ID found in SOAP header: null
				{
					Logger.FireInfo("Session is no longer valid. Reconnecting.. ");
					DisconnectInternal();
					var obj = this.Connect();
					return action();
				}

				// A bare rethrow keeps the original stack trace.
				throw;
			}
		}

		/// <summary>
		/// Fetches the next page for a locator. The ref parameters return the next locator and the
		/// done flag.
		/// </summary>
		sObject[] ExecuteQuery(ref string query, ref bool isDone)
		{
			// A ref parameter cannot be used inside a lambda, so the locator is copied to a local
			// first.
			string queryLocator = query;
			QueryResult qr = Act(() => _service.queryMore(queryLocator));
			query = qr.queryLocator;
			isDone = qr.done;
			return qr.records;
		}

		/// <summary>
		/// Cast throws InvalidCastException if the record node has any child that is not an
		/// element.
		/// </summary>
		CrmDataRow ReadChildRecord(CrmDataRequest req, CrmDataRow parentRow, string basePath, bool expandChildQuery, XmlNode recordNode, ref string queryLocator)
		{
			XmlElement[] elements = recordNode.ChildNodes.Cast<XmlElement>().Select(x => x).ToArray();
			return ReadChildRecord(req, parentRow, basePath, expandChildQuery, elements, ref queryLocator);
		}

		/// <summary>
		/// Copies the parent's columns, then reads the child's fields under a prefix of its type
		/// name, for example "Contact.", so parent Id and child "Contact.Id" sit side by side.
		/// </summary>
		CrmDataRow ReadChildRecord(CrmDataRequest req, CrmDataRow parentRow, string basePath, bool expandChildQuery, XmlElement[] elements, ref string queryLocator)
		{
			string tableName = string.Empty;
			XmlElement typeEle = elements.FirstOrDefault(x => x.LocalName == "type");
			if (typeEle != null)
				tableName = typeEle.InnerText;

			CrmDataRow childRow = new CrmDataRow();
			// A record without a "type" element gets the prefix "." from the empty table name.
			childRow.AddRange(parentRow);

			XmlElement notUsedEle = null;
			ReadCrmRow(req, tableName, elements, childRow, string.Format("{0}{1}.", basePath, tableName), expandChildQuery, ref notUsedEle, ref queryLocator);
			return childRow;
		}

		/// <summary>
		/// Lazily returns the sObjects of a query, page by page. It sets the batch size on the
		/// shared client, follows queryMore, and stops at MaxRows or when a page is empty.
		/// </summary>
		IEnumerable<sObject> GetEntityList(CrmDataRequest req)
		{
			// Options are replaced on every call, so a batch size left over from metadata sampling
			// is not reused.
			if (req.BatchSize > 0)
			{
				_service.QueryOptionsValue = new QueryOptions();
				_service.QueryOptionsValue.batchSize = req.AdjustedBatchSize;
				_service.QueryOptionsValue.batchSizeSpecified = true;
			}
			else
			{
				_service.QueryOptionsValue = new QueryOptions();
			}

			// A query request runs its own text, with a LIMIT added only in preview mode. A table
			// request gets a generated SELECT.
			string selectQuery = req.Query;
			if (req.IsQuery)
			{
				if (req.PreviewMode)
					selectQuery = ApplyPreviewLimit(req, selectQuery);
			}
			else
				selectQuery = BuildSelectQuery(req);

			QueryResult qr = null;

			// qr is null before the first page, so the first pass runs the query and later passes
			// call queryMore.
			while (qr == null || !qr.done)
			{
				if (req.IsMaxRowReached())
					yield break;

				if (qr != null)
				{
					// Shrinks the page size to the rows still needed: for example, 30 remaining
					// rows with batch size 200 request a page of 30.
					if (req.IsBatchSizeChangeNeeded())
						_service.QueryOptionsValue.batchSize = req.RemainingRows;

					QueryResult prevResult = qr;
					qr = Act(() => _service.queryMore(prevResult.queryLocator));
				}
				else
				{
					qr = RunQuery(req, selectQuery);
				}

				// size is the total reported by the service. A query that matches nothing ends
				// here without reading records.
				if (qr.size <= 0)
					yield break;

				foreach (sObject s in qr.records)
				{
					if (req.IsMaxRowReached())
						yield break;

					yield return s;

					// Runs only when the consumer asks for the next item, so the processed count
					// lags the yielded record by one.
					req.IncrementProcessedRows();
				}
			}
		}

		/// <summary>
		/// Adds " LIMIT n" when MaxRows is positive, the query has no LIMIT yet and it is not an
		/// aggregate without GROUP BY. For example, "SELECT Id FROM Account" with MaxRows 10
		/// becomes "SELECT Id FROM Account LIMIT 10".
		/// </summary>
		string ApplyPreviewLimit(CrmDataRequest req, string selectQuery)
		{
			if (req.MaxRows > 0)
			{
				if (!HasLimitClause(req.Query))
				{
					if (!IsAggregateWithoutGroupBy(req.Query))
						selectQuery = selectQuery + " LIMIT " + req.MaxRows.ToString();
				}
			}
			return selectQuery;
		}

		/// <summary>
		/// Case-insensitive match. It needs whitespace before LIMIT and digits after it.
		/// </summary>
		bool HasLimitClause(string query)
		{
			return RegxHelper.IsMatchCaseInsensetive(query, @"\s+LIMIT\s+\d+");
		}

		/// <summary>
		/// Rewrites COUNT functions with empty parentheses using EMPTY_COUNT_REGEX. The query is
		/// returned unchanged when it is empty or when "count" occurs nowhere after the first
		/// character.
		/// </summary>
		string FixEmptyCountQuery(CrmDataRequest req, string selectQuery)
		{
			// The substring test is a cheap pre-check before the regular expression runs.
			if (string.IsNullOrEmpty(selectQuery) || selectQuery.IndexOf("count", StringComparison.OrdinalIgnoreCase) <= 0)
				return selectQuery;

			if (HasEmptyCountFunction(selectQuery))
			{
				// The fourth argument (true) is passed through to RegxHelper.Replace unchanged.
				selectQuery = RegxHelper.Replace(selectQuery, EMPTY_COUNT_REGEX, "$1(Id)", true);
				return selectQuery;
			}
			return selectQuery;
		}

		bool HasEmptyCountFunction(string query)
		{
			return RegxHelper.IsMatchCaseInsensetive(query, EMPTY_COUNT_REGEX);
		}

		/// <summary>
		/// True when the aggregate pattern matches and no whitespace-delimited "GROUP BY" appears.
		/// </summary>
		bool IsAggregateWithoutGroupBy(string query)
		{
			bool hasAggregate = RegxHelper.IsMatchCaseInsensetive(query, AGGREGATE_FUNCTION_REGEX);
			bool hasGroupBy = false;
			if (hasAggregate)
				hasGroupBy = RegxHelper.IsMatchCaseInsensetive(query, @"\s+GROUP\s+BY\s+");
			return hasAggregate && !hasGroupBy;
		}

		/// <summary>
		/// Builds "SELECT" with one column per line, then FROM, ORDER BY and LIMIT. For example,
		/// Account with columns Id and Name, OrderBy Name and MaxRows 5 gives
		/// "SELECT\r\nId\r\n,Name\r\nFROM Account ORDER BY Name LIMIT 5".
		/// </summary>
		string BuildSelectQuery(CrmDataRequest req)
		{
			string tableName = req.TableName;
			string orderBy = req.OrderBy;
			int maxRows = req.MaxRows;
			List<string> selectColumns = req.SelectColumns;

			StringBuilder sb = new StringBuilder();
			sb.AppendLine("SELECT");
			int i = 0;
			if (selectColumns != null && selectColumns.Count > 0)
			{
				foreach (string c in selectColumns)
				{
					if (i > 0)
						sb.AppendLine("," + c);
					else
						sb.AppendLine(c);
					i++;
				}
			}
			else
			{
				// With no selected columns every describe field is listed, which can make a very
				// long query.
				foreach (IColumnInfo c in GetTableFieldsInternal(tableName))
				{
					if (i > 0)
						sb.AppendLine("," + c.Name);
					else
						sb.AppendLine(c.Name);
					i++;
				}
			}

			sb.Append("FROM " + tableName);

			if (!string.IsNullOrEmpty(orderBy))
				sb.Append(" ORDER BY " + orderBy);

			// Zero or a negative MaxRows adds no LIMIT.
			if (maxRows > 0)
				sb.Append(" LIMIT " + maxRows.ToString());

			return sb.ToString();
		}

		public bool AfterResponse(WebResponse response)
		{
			return false;
		}

		/// <summary>
		/// Rewrites outgoing bodies. A "TOKEN_PLACEHOLDER" marker is replaced by the session id. A
		/// body containing "!--start-ignore" passes unchanged. Any other body sent to a SOAP
		/// endpoint is wrapped in an envelope carrying the session header.
		/// </summary>
		public string ModifyRequestBody(string url, string postdata, HttpRequestInfo httpRequestInfo)
		{
			if (!string.IsNullOrEmpty(postdata))
			{
				// Replacement happens anywhere in the body and takes priority over wrapping.
				if (postdata.Contains("TOKEN_PLACEHOLDER"))
				{
					postdata = postdata.Replace("TOKEN_PLACEHOLDER", _sessionId);
				}
				else if (!postdata.Contains("!--start-ignore"))
				{
					// The body must then be a bare SOAP body fragment. IsSoapEndpoint is also true
					// for an empty URL.
					if (IsSoapEndpoint(url))
					{
						var soapReq = @"
<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""
				  xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
				  xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <soapenv:Header>
      <urn:SessionHeader soapenv:mustUnderstand=""0"" xmlns:urn=""urn:partner.soap.sforce.com"">
         <urn:sessionId>" + _sessionId + @"</urn:sessionId>
      </urn:SessionHeader>
   </soapenv:Header>
   <soapenv:Body>" + postdata + @"
   </soapenv:Body>
</soapenv:Envelope>";

						postdata = soapReq;
					}
				}
			}
			return postdata;
		}

		public bool DisableCustomUrl => true;

		public void BeforeResponse(WebRequest request)
		{
		}

		/// <summary>
		/// Creates the raw HTTP request. SOAP URLs are redirected to the logged-in server, then
		/// TLS, timeout, client certificate and proxy are set, and finally content type and
		/// authentication are chosen by URL family.
		/// </summary>
		public System.Net.WebRequest CreateWebRequest(string url, HttpRequestInfo httpRequestInfo)
		{
			// Any SOAP-looking URL, or an empty one, is sent to the login server URL, whatever
			// path it had.
			if (IsSoapEndpoint(url) && _soapEndpoint != null)
			{
				url = _soapEndpoint;
			}

			// With the third-party stack, a missing request info is created with TLS 1.2 and the
			// connection proxy, and a Default SSL version is raised to TLS 1.2.
			if (UseThirdPartyWebRequest)
			{
				if (httpRequestInfo == null)
				{
					httpRequestInfo = new HttpRequestInfo() { SslVersion = SslVersion.Tls12, Proxy = Proxy };
				}

				if (httpRequestInfo.SslVersion == SslVersion.Default)
				{
					httpRequestInfo.SslVersion = SslVersion.Tls12;
				}
			}

			if (httpRequestInfo != null)
			{
				// An existing setter on the request info is replaced by the connection's own,
				// while a null one stays null.
				if (httpRequestInfo.SecurityProtocolSetter != null)
				{
					httpRequestInfo.SecurityProtocolSetter = SecurityProtocolSetter;
				}

				httpRequestInfo.UseThirdPartyWebRequest = UseThirdPartyWebRequest;
			}

			var wReq = TelriTor.Common.WebUtil.CreateSecureWebRequest(url, httpRequestInfo);

			wReq.Timeout = TimeoutInMiliseconds;

			SetClientCertificate(wReq);

			SetWebRequestProxy(wReq, httpRequestInfo);

			if (httpRequestInfo != null)
			{
				if (!string.IsNullOrEmpty(httpRequestInfo.RequestContentType))
					wReq.ContentType = httpRequestInfo.RequestContentType;

				var urlAdj = url.ToLowerInvariant();
				// The URL is lowercased, so "/services/Soap" and "/services/soap" both match. SOAP
				// calls use text/xml, and SOAPAction defaults to "login" when the caller gave
				// none.
				if (urlAdj.Contains("/services/soap"))
				{
					wReq.ContentType = "text/xml";
					if (httpRequestInfo.RequestHeaders != null)
					{
						if (!httpRequestInfo.RequestHeaders.AllKeys.Contains("SOAPAction"))
							wReq.Headers.Add("SOAPAction", "login");
					}
				}
				else if (urlAdj.Contains("/services/async"))
				{
					// Bulk API v1 (async) authenticates with the X-SFDC-Session header. Every
					// other endpoint uses a Bearer token.
					if (string.IsNullOrEmpty(wReq.ContentType)) wReq.ContentType = "application/json";
					if (httpRequestInfo.RequestHeaders != null)
					{
						if (!httpRequestInfo.RequestHeaders.AllKeys.Contains("X-SFDC-Session"))
							wReq.Headers.Add("X-SFDC-Session", _sessionId);
					}
				}
				else
				{
					// Auth headers are added only when the request info carries a header
					// collection that lacks them. With no request info at all, only the URL
					// redirect, timeout, certificate and proxy apply.
					if (string.IsNullOrEmpty(wReq.ContentType)) wReq.ContentType = "application/json";
					if (httpRequestInfo.RequestHeaders != null)
					{
						if (!httpRequestInfo.RequestHeaders.AllKeys.Contains("Authorization"))
							wReq.Headers.Add("Authorization", "Bearer " + _sessionId);
					}
				}
			}

			return wReq;
		}

		/// <summary>
		/// Treats null or empty as SOAP, so callers without a URL get SOAP wrapping and
		/// redirection.
		/// </summary>
		public static bool IsSoapEndpoint(string url)
		{
			if (string.IsNullOrEmpty(url))
				return true;

			if (url.ToLowerInvariant().Contains("/services/soap"))
				return true;

			return false;
		}

		/// <summary>
		/// The shallow copy shares the client, session and describe cache dictionary. Setup rebinds
		/// the connection-string delegates, which would otherwise still call the original instance.
		/// </summary>
		public object Clone()
		{
			SalesforceConnection clone = (SalesforceConnection)base.MemberwiseClone();
			clone.Setup();
			return clone;
		}

		/// <summary>
		/// Points the base class's conversion delegates at this instance's loader and builder.
		/// </summary>
		protected void Setup()
		{
			this.FuncConnStringToProps = LoadConnectionStringToProperties;
			this.FuncPropsToConnString = CreateConnectionStringFromProperties;
		}

		/// <summary>
		/// Same test as HasSession: a client and a non-empty session id.
		/// </summary>
		bool Connected()
		{
			if (_service != null)
				if (!String.IsNullOrEmpty(_sessionId))
					return true;
			return false;
		}

		/// <summary>
		/// Under RetainSameConnection the session stays open because Disconnect returns early.
		/// </summary>
		public override void Dispose()
		{
			Disconnect();
			base.Dispose();
		}

		/// <summary>
		/// Hides the base Url. It returns the logged-in SOAP endpoint, which is null before
		/// Connect, not the login URL.
		/// </summary>
		public new string Url
		{
			get { return _soapEndpoint; }
			set { _soapEndpoint = value; }
		}

		public CrmDataRequest GetCrmDataRequestInstance()
		{
			return new SalesforceDataRequest();
		}

		/// <summary>
		/// With partitioning, records are split into chunks before SaveCrmRecords runs. Bulk mode
		/// uses MaxRowsPerJob per chunk. Otherwise the size is capped at 200 and multiplied by the
		/// thread count, so BatchSize 500 with 4 threads gives 200 × 4 = 800 records per chunk.
		/// </summary>
		public IEnumerable<ISaveResult> SaveRecords(RecordsDataRequest request, bool firstRequest)
		{
			if (request.EnableRequestPartition)
			{
				CrmDataRequest crmRequest = (CrmDataRequest)request;
				Func<RecordsDataRequest, IEnumerable<ISaveResult>> saveFunc = (r) => SaveCrmRecords((CrmDataRequest)r);
				int batchSize = request.BatchSize;
				// In bulk mode the job size replaces the request's BatchSize entirely.
				if (crmRequest.EnableBulkMode)
				{
					batchSize = crmRequest.MaxRowsPerJob;
				}
				else
				{
					// Zero, negative or oversized batch sizes all become 200. Smaller positive
					// values are kept.
					if (crmRequest.BatchSize <= 0 || crmRequest.BatchSize > 200) batchSize = 200;
				}

				if (!crmRequest.EnableBulkMode)
				{
					// Each chunk then holds one 200-record SOAP call per thread.
					if (crmRequest.MaxParallelThreads > 1) batchSize *= crmRequest.MaxParallelThreads;
				}

				return SaveRecordsWithPartition(request, saveFunc, batchSize);
			}

			return SaveCrmRecords((CrmDataRequest)request);
		}

		public IEnumerable<CrmSaveResult> SaveCrmRecords(CrmDataRequest request)
		{
			return SaveRecordsApex(request);
		}

		/// <summary>
		/// Reconnects (throwing on failure), then samples the query for query requests or reads the
		/// describe columns for table requests.
		/// </summary>
		public List<IColumnInfo> GetCrmMetaData(CrmDataRequest request)
		{
			ReConnectIfNeeded(true);
			if (request.IsQuery)
			{
				return GetSelectQueryColumns(request, true);
			}
			return GetTableFieldsInternal(request.TableName);
		}

		/// <summary>
		/// Matches only a star directly after a leading SELECT, so "SELECT Id, * FROM" is not
		/// expanded.
		/// </summary>
		bool ContainsStarColumn(string query)
		{
			if (string.IsNullOrEmpty(query))
				return false;

			return RegxHelper.IsMatchCaseInsensetive(query, @"^\s*SELECT\s+\*\s+FROM");
		}

		/// <summary>
		/// Case-insensitive search for the marker anywhere in the query text.
		/// </summary>
		bool IsBulkModeCrmDataRequest(string query)
		{
			if (string.IsNullOrEmpty(query))
				return false;

			return RegxHelper.IsMatchCaseInsensetive(query, BULK_IND);
		}

		/// <summary>
		/// Star expansion runs before marker detection. Non-query requests are left untouched.
		/// </summary>
		void AdjustQuery(CrmDataRequest info)
		{
			if (info.IsQuery)
			{
				AdjustSelectStarColumns(info);

				// After this the marker is gone from the query, so it is never sent to the
				// service.
				ParseBulkModePrefixAndSetEnableBulkModePropWhenExist(info);
			}
		}

		private void ParseBulkModePrefixAndSetEnableBulkModePropWhenExist(CrmDataRequest request)
		{
			if (request == null)
				return;

			if (IsBulkModeCrmDataRequest(request.Query))
			{
				// Only the first occurrence is removed.
				request.Query = request.Query.ReplaceFirst(BULK_IND, "");
				request.EnableBulkMode = true;
			}
		}

		/// <summary>
		/// Replaces the first "*" with every describe column of the FROM table. For example,
		/// "SELECT * FROM Account" becomes "SELECT Id, Name  FROM Account".
		/// </summary>
		void AdjustSelectStarColumns(CrmDataRequest request)
		{
			if (request == null)
				return;

			if (!request.IsQuery)
				return;

			if (!ContainsStarColumn(request.Query))
				return;

			// Reads the table from the query text and fetches its columns through the table path
			// of GetCrmMetaData.
			var allColumns = GetCrmMetaData(new SalesforceDataRequest() { IsQuery = false, TableName = RegxHelper.GetTableNameFromQuery(request.Query) });

			var lstColumn = allColumns;
			// ReplaceFirst swaps the first "*" anywhere in the text. The check above ensures that
			// star follows SELECT.
			request.Query = request.Query.ReplaceFirst("*", string.Join(", ", lstColumn.Select(x => x.Name)) + " ");
		}

		/// <summary>
		/// Works out columns by running the query and reading the returned XML. An empty result can
		/// trigger a retry without WHERE/HAVING, then a describe-based fallback for plain columns,
		/// and otherwise an error.
		/// </summary>
		private List<IColumnInfo> GetSelectQueryColumns(CrmDataRequest request, bool fallbackTask = false)
		{
			// AdjustQuery runs again here, so star expansion and marker removal also apply when
			// this is called directly.
			AdjustQuery(request);

			// One row is enough for plain columns. Queries with relationship paths sample 500 rows
			// so that empty lookups in the first record can be filled from later ones.
			int batchSize = request.Query.Contains(".") ? 500 : 1;
			_service.QueryOptionsValue = new QueryOptions();
			_service.QueryOptionsValue.batchSize = batchSize;
			_service.QueryOptionsValue.batchSizeSpecified = true;

			QueryResult qr = RunQuery(request, "");
			string query = request.Query;

			// The fallback drops filters only to learn the shape. The rows fetched are not
			// returned to the caller.
			if ((qr == null || !(qr.size > 0)) & fallbackTask)
			{
				if (request.Query.IndexOf("WHERE", StringComparison.OrdinalIgnoreCase) > 0 || request.Query.IndexOf("HAVING", StringComparison.OrdinalIgnoreCase) > 0)
				{
					query = DataHelper.RemoveWhereAndHaving(request.Query);
					qr = RunQuery(request, query);
				}
			}

			// With still no rows, plain columns are matched case-insensitively against the
			// describe result, and unknown names are dropped.
			if (qr == null || qr.size <= 0)
			{
				QuerySpecs specs = new QuerySpecs(query);
				specs.ParseQuery(ParserType.Soql);
				// A dot or an opening bracket marks a relationship path or a function, which the
				// main table's describe cannot type.
				if (!specs.Columns.Any(c => c.IndexOfAny(new char[] { '.', '(' }) >= 0))
				{
					List<IColumnInfo> tableColumns = GetTableFieldsInternal(specs.TableName);
					List<IColumnInfo> result = new List<IColumnInfo>();
					foreach (string colName in specs.Columns)
					{
						IColumnInfo col = tableColumns.FirstOrDefault(x => string.Equals(x.Name, colName, StringComparison.OrdinalIgnoreCase));
						if (col != null)
							result.Add(col);
					}
					return result;
				}

				// Only thrown when the query returned nothing and the select list holds
				// relationship or function columns.
				throw new SalesforceException("Unable to detect metadata because query returned no rows and it contains relationship or function columns. Change the query so it returns at least one row.");
			}

			sObject firstRecord = qr.records[0];
			XmlElement[] arr = firstRecord.Any;

			// Failures while borrowing elements are ignored, and detection proceeds with what the
			// first record has.
			try
			{
				FillEmptyRelationshipElements(request, qr, arr);
			}
			catch
			{
			}

			Dictionary<string, IColumnInfo> columns = new Dictionary<string, IColumnInfo>();
			Dictionary<string, SelectColumn> aliasMap = BuildAliasMap(request.Query);

			// With subqueries up to 100 records are read, because child results can be empty in
			// the first records. Otherwise the first record alone decides.
			if (HasSubQuery(request.Query))
			{
				foreach (sObject rec in qr.records.Take(100))
				{
					string tableName = rec.type;
					arr = rec.Any;
					ReadColumnsFromXml(tableName, arr, columns, request.Query, "", aliasMap, request.ExpandChildQuery);
				}
			}
			else
			{
				string tableName = firstRecord.type;
				ReadColumnsFromXml(tableName, arr, columns, request.Query, "", aliasMap, request.ExpandChildQuery);
			}

			// Because the dictionary is keyed by column name, the first definition of a column
			// wins.
			return columns.Select(x => x.Value).ToList();
		}

		/// <summary>
		/// When the query has a dot, each empty relationship element (attributes, no children) in
		/// the first record is replaced by the same-named element from the first later record that
		/// has children. The array is modified in place.
		/// </summary>
		private static void FillEmptyRelationshipElements(CrmDataRequest request, QueryResult qr, XmlElement[] arr)
		{
			if (request.Query.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0)
			{
				XmlElement emptyEle = null;
				for (int i = 0; i < arr.Length; i++)
				{
					XmlElement ele = arr[i];
					bool isEmptyRelation;
					// A null lookup comes back as an empty element with attributes only, which is
					// the case to fill.
					if (ele.IsEmpty && ele.HasAttributes)
						isEmptyRelation = !ele.HasChildNodes;
					else
						isEmptyRelation = false;

					if (isEmptyRelation)
					{
						emptyEle = ele;
						// The search starts at the second record and takes the first populated
						// match.
						for (int j = 1; j < qr.records.Length; j++)
						{
							XmlElement match = qr.records[j].Any.FirstOrDefault(x => x.LocalName == emptyEle.LocalName);
							if (match != null && match.HasChildNodes)
							{
								arr[i] = match;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True when the text has "(" and at least two FROMs: "SELECT Id, (SELECT Id FROM Contacts)
		/// FROM Account" qualifies, while "SELECT COUNT() FROM Account" does not.
		/// </summary>
		bool HasSubQuery(string query)
		{
			if (query.Contains("("))
			{
				if (StringExtensions.Occurrences(query, "FROM", StringComparison.OrdinalIgnoreCase) >= 2)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A non-empty overrideQuery replaces the request query. Query requests get the COUNT
		/// rewrite, IncludeDeleted switches to queryAll, and both run through Act so an expired
		/// session is retried.
		/// </summary>
		QueryResult RunQuery(CrmDataRequest request, string overrideQuery = "")
		{
			string soql = request.Query;
			if (!string.IsNullOrEmpty(overrideQuery))
				soql = overrideQuery;

			// Table requests arrive with a generated query and skip the COUNT rewrite.
			if (request.IsQuery)
				soql = FixEmptyCountQuery(request, soql);

			QueryResult qr;
			if (request.IncludeDeleted)
				qr = Act(() => _service.queryAll(soql));
			else
				qr = Act(() => _service.query(soql));
			return qr;
		}

		/// <summary>
		/// Maps select-list entries to their SelectColumn: aliases by alias, qualified names by
		/// "table.column", and plain columns by lowercase "table.column", with subqueries added
		/// recursively. Parse errors leave whatever was added so far.
		/// </summary>
		public static Dictionary<string, SelectColumn> BuildAliasMap(string query)
		{
			Dictionary<string, SelectColumn> map = new Dictionary<string, SelectColumn>();
			FillAliasMap(query, map);
			return map;
		}

		private static void FillAliasMap(string query, Dictionary<string, SelectColumn> map)
		{
			try
			{
				// A lone COUNT() query has no columns to map, so the map stays empty.
				string countOnlyPattern = @"SELECT\s+COUNT\s*\(\s*\)\s+FROM";
				if (RegxHelper.IsMatchCaseInsensetive(query, countOnlyPattern))
					return;

				// Lazily takes the first SELECT … FROM word, so the outer FROM of a query with a
				// subquery may be cut short. Subquery entries are handled by the recursion below.
				string selectPattern = @"(SELECT\s+[\s\S]+?\s+FROM\s+\w+)";
				QuerySpecs specs = new QuerySpecs(RegxHelper.GetRegxMatch(query, selectPattern, true, 0, -1, "\r\n", false, true));
				specs.ParseQuery(ParserType.Soql);

				foreach (SelectColumn col in specs.SelectColumns)
				{
					// Every column is tagged with the parsed FROM table, which the plain-column
					// key below depends on.
					col.Table = specs.TableName;
					bool isFunction = col.IsFunction();
					if (col.HasAlias && !isFunction)
					{
						DataHelper.AddCI(map, col.ColumnAlias, col);
					}
					else if (col.IsSubQuery())
					{
						// The subquery's parts are joined back into text and parsed on their own,
						// adding its columns to the same map.
						FillAliasMap(col.JoinParts(" "), map);
					}
					else if (col.IsQualifiedName())
					{
						// Qualified names keep the table and column text as parsed, joined by a
						// dot.
						string key = GetQualifiedKey(col.GetQualifiedTable(), col.GetQualifiedColumn());
						DataHelper.AddCI(map, key, col);
					}
					else if (!isFunction)
					{
						// For example, plain column Id of Contact is keyed "contact.id". Lookups
						// use the CI helpers, so the case does not matter.
						DataHelper.AddCI(map, string.Format("{0}.{1}", col.Table, col.ColumnName).ToLowerInvariant(), col);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Adds one field to the row under basePath plus the element name, so inside Account the
		/// element Name becomes "Account.Name". Empty text with xsi:nil becomes null, while empty
		/// text without it stays "".
		/// </summary>
		private static void AddFieldValueToRow(CrmDataRequest req, CrmDataRow row, string basePath, XmlElement ele)
		{
			string colName = ele.LocalName;
			if (!string.IsNullOrEmpty(basePath))
				colName = string.Format("{0}{1}", basePath, colName);

			object value = ele.InnerText;
			// InnerText is never null for an element, so this test reduces to the empty case.
			if (value == null || (string)value == string.Empty)
			{
				if (ele.Attributes["xsi:nil"] != null)
					value = null;
			}

			if (value != null)
			{
				// Preview only: a value in exact "yyyy-MM-ddTHH:mm:ss.fffZ" form is converted by
				// the configured mode. Other formats and non-preview reads keep the raw text.
				if (req.PreviewMode)
				{
					if (req.OutputDateTimeConversionMode != DateTimeConversionMode.None)
					{
						DateTime dt;
						if (DateTime.TryParseExact(value.ToString(), "yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
							value = DataHelper.ConvertDateTimeToDateTimeStrict(dt, req.OutputDateTimeConversionMode);
					}
				}
			}

			// A repeated key overwrites the earlier value instead of failing, for example when a
			// child row repeats a parent column.
			try
			{
				row.Add(colName, value);
			}
			catch (ArgumentException)
			{
				// Any other ArgumentException, with the key absent, is rethrown.
				if (row.ContainsKey(colName))
					row[colName] = value;
				else
					throw;
			}
		}

		/// <summary>
		/// Mirrors ReadCrmRow but records column metadata instead of values. Each field takes its
		/// type from an alias match, then the describe result of its table, then detection from
		/// xsi:type and the sampled value. Aggregate rows take their table from the query's FROM.
		/// </summary>
		private void ReadColumnsFromXml(string tableName, XmlElement[] arr, Dictionary<string, IColumnInfo> columns, string query, string basePath, Dictionary<string, SelectColumn> aliasMap, bool expandChildQuery)
		{
			Dictionary<string, IColumnInfo> tableColumns;
			bool isAggregateResult = tableName == "AggregateResult";
			// For AggregateResult the object name comes from the query, because the result type
			// names no real table.
			if (!string.IsNullOrEmpty(query) & isAggregateResult)
			{
				tableName = RegxHelper.GetTableNameFromQuery(query);
				tableColumns = GetTableColumnMap(tableName);
			}
			else
			{
				tableColumns = GetTableColumnMap(tableName);
			}

			bool hasBasePath = !string.IsNullOrEmpty(basePath);
			string prevNodeLocalName = null;

			foreach (XmlElement ele in arr)
			{
				// Same element filtering as ReadCrmRow, so metadata and rows agree on which
				// columns exist.
				if (hasBasePath | isAggregateResult)
				{
					string nodeLocalName = ele.LocalName.ToLowerInvariant();

					if (nodeLocalName == "done")
						continue;

					if (ele.LocalName == "type")
						continue;

					if (nodeLocalName == ID_FIELD_LOWER)
					{
						if (string.IsNullOrEmpty(ele.InnerText))
							continue;
					}

					if (prevNodeLocalName == ID_FIELD_LOWER)
					{
						if (nodeLocalName == ID_FIELD_LOWER)
							continue;
					}
				}

				prevNodeLocalName = ele.LocalName.ToLowerInvariant();

				// Relationship elements recurse with the relationship name as path segment and the
				// reported type as the table for describe lookups.
				if (IsSObjectElement(ele))
				{
					XmlNodeList lst = ele.GetElementsByTagName("sf:type");
					if (lst.Count == 0)
						throw new Exception("type element not found when detecting metadata of relationship in query: " + query);

					string childTable = lst[0].InnerText;
					XmlElement[] childElements = ele.ChildNodes.Cast<XmlElement>().Select(x => x).ToArray();
					string relTable = childTable;
					// The element name becomes the path segment, so keys match those ReadCrmRow
					// builds for the same data.
					string relName = GetRelationshipName(ele, childTable, out relTable);
					ReadColumnsFromXml(relTable, childElements, columns, query, string.Format("{0}{1}.", basePath, relName), aliasMap, expandChildQuery);
				}
				else if (IsQueryResultElement(ele))
				{
					// Matches ReadCrmRow: without expansion one NTEXT column holds the child XML,
					// with expansion the first child record defines the child columns.
					if (!expandChildQuery)
					{
						DataHelper.AddOrUpdate<IColumnInfo>(columns, "ChildQueryResult", new ColumnInfoBaseGeneric("ChildQueryResult", SsisDataType.DT_NTEXT, null));
					}
					else
					{
						XmlNode recordsNode = null;
						foreach (XmlNode node in ele.ChildNodes)
						{
							if (node.LocalName == "records")
							{
								recordsNode = node;
								break;
							}
						}

						// Expansion needs at least one child record in the sample, otherwise the
						// child columns cannot be typed.
						if (recordsNode == null)
							throw new Exception(string.Format("Child query [{0}] returned no records so its columns can't be detected. Change the query so at least one child record is returned.", ele.LocalName));

						XmlElement[] recordElements = recordsNode.ChildNodes.Cast<XmlElement>().Select(x => x).ToArray();
						string childTable = recordElements.First(x => x.LocalName == "type").InnerText;
						ReadColumnsFromXml(childTable, recordElements, columns, query, string.Format("{0}{1}.", basePath, childTable), aliasMap, expandChildQuery);
					}
				}
				else
				{
					// Aliases are looked up first by bare name. Aggregate results also try
					// "table.name" so plain columns in the map match.
					SelectColumn selectColumn = null;
					bool isAliasColumn = TryGetSelectColumn("", ele.LocalName, aliasMap, out selectColumn);
					if (isAggregateResult && !isAliasColumn)
						isAliasColumn = TryGetSelectColumn(tableName, ele.LocalName, aliasMap, out selectColumn);

					// A describe column counts only when the element did not resolve as an alias.
					bool isTableColumn = !isAliasColumn && DataHelper.ContainsKeyCI(tableColumns, ele.LocalName);
					bool resolveFailed = false;
					string xsiType = GetXsiType(ele);

					// An alias resolves only when the element carries no xsi:type. It then takes
					// the type of the underlying field from its own table's describe result.
					if (isAliasColumn && selectColumn != null && string.IsNullOrEmpty(xsiType))
					{
						try
						{
							string colTable = selectColumn.Table;
							if (selectColumn.IsQualifiedName())
								colTable = selectColumn.GetQualifiedTable();

							Dictionary<string, IColumnInfo> colTableMap = GetTableColumnMap(colTable);
							string colName = selectColumn.GetQualifiedColumn();
							if (DataHelper.ContainsKeyCI(colTableMap, colName))
							{
								// Aliased columns are registered under the alias alone, while
								// other resolved columns keep the base path.
								if (selectColumn.HasAlias)
									AddColumnMeta(columns, "", ele.LocalName, DataHelper.GetCI(colTableMap, colName), true);
								else
									AddColumnMeta(columns, basePath, ele.LocalName, DataHelper.GetCI(colTableMap, colName), false);
								continue;
							}
							// The table resolved but lacks the field, so the value-based detection
							// below decides the type.
							resolveFailed = true;
						}
						catch (Exception)
						{
							resolveFailed = false;
						}
					}

					// Describe metadata wins for known fields, kept under their describe name or
					// prefixed path.
					if (isTableColumn && !resolveFailed)
					{
						IColumnInfo col = DataHelper.GetCI(tableColumns, ele.LocalName);
						AddColumnMeta(columns, basePath, ele.LocalName, col, false);
					}
					else
					{
						// Unknown columns are typed from xsi:type and the sampled text, and the
						// first definition of a name is kept.
						string colName = ele.LocalName;
						int length, precision, scale;
						SsisDataType dataType = SalesforceMetaHelper.DetectSsisDataType(xsiType, ele.InnerText, out length, out precision, out scale);
						if (!string.IsNullOrEmpty(basePath))
							colName = string.Format("{0}{1}", basePath, colName);

						if (!columns.ContainsKey(colName))
							columns.Add(colName, new ColumnInfoBaseGeneric(colName, dataType, length, precision, scale, 0, null, false));
					}
				}
			}
		}

		/// <summary>
		/// Returns the element name when it has one and passes the reported type through as the
		/// table to describe.
		/// </summary>
		private static string GetRelationshipName(XmlElement ele, string tableName, out string relTableName)
		{
			relTableName = tableName;
			if (!string.IsNullOrEmpty(ele.LocalName))
				return ele.LocalName;

			if (ele.LocalName == "Who" || ele.LocalName == "What")
				tableName = ele.LocalName;

			return tableName;
		}

		/// <summary>
		/// Who and What are polymorphic lookups, so the element name is used instead of the
		/// record's actual type: a Task's What pointing to an Account gives "What".
		/// </summary>
		private static string ResolvePolymorphicTable(XmlElement ele, string tableName)
		{
			if (ele.LocalName == "Who" || ele.LocalName == "What")
				tableName = ele.LocalName;

			return tableName;
		}

		/// <summary>
		/// Registers a column in one of three ways. With a base path, a copy is made under the
		/// prefixed name. With useColumnName, a copy is made under the given name. Otherwise the
		/// describe column itself is stored under its own Name. An existing entry always wins.
		/// </summary>
		private static void AddColumnMeta(Dictionary<string, IColumnInfo> columns, string basePath, string colName, IColumnInfo meta, bool useColumnName = false)
		{
			if (!string.IsNullOrEmpty(basePath))
			{
				colName = string.Format("{0}{1}", basePath, colName);
				if (columns.ContainsKey(colName))
					return;

				ColumnInfoBaseGeneric col = new ColumnInfoBaseGeneric(colName, meta.DataTypeBase, meta.Length, meta.Precision, meta.Scale, 0, null, false);
				columns.Add(colName, col);
				return;
			}

			// Alias columns get a copy so the describe column's own name is not changed.
			if (useColumnName)
			{
				if (columns.ContainsKey(colName))
					return;

				ColumnInfoBaseGeneric col = new ColumnInfoBaseGeneric(colName, meta.DataTypeBase, meta.Length, meta.Precision, meta.Scale, 0, null, false);
				columns.Add(colName, col);
				return;
			}

			// In this case the key is the describe name, not the element name, so casing follows
			// the metadata.
			if (columns.ContainsKey(meta.Name))
				return;

			columns.Add(meta.Name, meta);
		}

		/// <summary>
		/// An empty table gives the bare column, so "" and "Name" give "Name" and "Contact" and
		/// "Name" give "Contact.Name".
		/// </summary>
		private static string GetQualifiedKey(string table, string column)
		{
			if (string.IsNullOrEmpty(table))
				return column;

			return string.Format("{0}.{1}", table, column);
		}

		/// <summary>
		/// Looks up a SelectColumn for an element, optionally table-qualified. An empty or missing
		/// map always misses.
		/// </summary>
		private bool TryGetSelectColumn(string table, string column, Dictionary<string, SelectColumn> aliasMap, out SelectColumn selectColumn)
		{
			selectColumn = null;
			if (aliasMap == null || aliasMap.Count <= 0)
				return false;

			// Lowercasing matches the lowercase keys for plain columns. The CI lookup handles
			// alias keys too.
			column = column.ToLowerInvariant();
			string key = GetQualifiedKey(table, column);
			if (DataHelper.ContainsKeyCI(aliasMap, key))
			{
				selectColumn = DataHelper.GetCI(aliasMap, key);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the xsi:type attribute by its qualified name and returns null when it is absent.
		/// </summary>
		private string GetXsiType(XmlElement ele)
		{
			XmlAttribute attr = null;
			try
			{
				attr = ele.Attributes["xsi:type"];
			}
			catch
			{
			}

			if (attr != null)
				return attr.Value;

			return null;
		}

		/// <summary>
		/// Child-query results are recognised only by an xsi:type of exactly "QueryResult".
		/// </summary>
		private bool IsQueryResultElement(XmlElement ele)
		{
			string xsiType = GetXsiType(ele);
			if (xsiType != null)
				return xsiType.Equals("QueryResult");
			return false;
		}

		/// <summary>
		/// Relationship records are recognised only by an xsi:type of exactly "sf:sObject".
		/// </summary>
		private bool IsSObjectElement(XmlElement ele)
		{
			XmlAttribute attr = null;
			try
			{
				attr = ele.Attributes["xsi:type"];
			}
			catch
			{
			}

			if (attr != null)
				return attr.Value.Equals("sf:sObject");
			return false;
		}

		/// <summary>
		/// Converts to UTC before formatting, giving a SOQL date-time literal with a Z suffix, or a
		/// date only when includeTime is false.
		/// </summary>
		public static string FormatDateForQuery(DateTime dateToFormat, bool includeTime)
		{
			if (includeTime)
				return DateTimeExtensions.ToStringInvariant(dateToFormat.ToUniversalTime(), "yyyy-MM-dd'T'HH:mm:ss'Z'");

			return DateTimeExtensions.ToStringInvariant(dateToFormat.ToUniversalTime(), "yyyy-MM-dd");
		}

		/// <summary>
		/// Builds a case-insensitive name-to-column map from the cached describe result of the
		/// table.
		/// </summary>
		private Dictionary<string, IColumnInfo> GetTableColumnMap(string tableName)
		{
			List<IColumnInfo> tableColumns = GetTableFieldsInternal(tableName);
			Dictionary<string, IColumnInfo> map = new Dictionary<string, IColumnInfo>();
			foreach (IColumnInfo col in tableColumns)
			{
				DataHelper.AddCI(map, col.Name, col);
			}
			return map;
		}

		/// <summary>
		/// Returns cached describe items and fetches all missing tables in one describeSObjects
		/// call. Cached items come first in the result and newly fetched ones after, so the order
		/// can differ from the input.
		/// </summary>
		private List<DescCacheItem> GetDescCacheItems(IEnumerable<string> tableNames)
		{
			List<DescCacheItem> result = new List<DescCacheItem>();
			List<string> missingTables = new List<string>();
			DescribeSObjectResult[] describeResults;

			// The lock covers only cache access. The network call below runs outside it, so other
			// connections are not blocked meanwhile.
			lock (_lockObj)
			{
				if (_cacheDescItems == null)
					_cacheDescItems = new Dictionary<string, DescCacheItem>();

				foreach (string tableName in tableNames)
				{
					if (DataHelper.ContainsKeyCI(_cacheDescItems, tableName))
						result.Add(DataHelper.GetCI(_cacheDescItems, tableName));
					else
						missingTables.Add(tableName);
				}

				// Returns while still inside the lock when every table was cached.
				if (missingTables.Count <= 0)
					return result;
			}

			// Two threads missing the same table can both describe it, and AddOrUpdateCI keeps the
			// later result.
			describeResults = Act(() => _service.describeSObjects(missingTables.ToArray()));

			// The second lock protects the cache while the new results are stored.
			lock (_lockObj)
			{
				foreach (DescribeSObjectResult describeResult in describeResults)
				{
					SalesforceDescCacheItem item = new SalesforceDescCacheItem();
					item.DescribeResult = describeResult;
					// Keyed by the item's Name, so a caller asking "account" finds "Account"
					// through the CI lookup.
					DataHelper.AddOrUpdateCI<DescCacheItem>(_cacheDescItems, item.Name, item);
					List<IColumnInfo> cols = new List<IColumnInfo>();
					foreach (Field f in describeResult.fields)
					{
						cols.Add(SalesforceMetaHelper.ToColumnInfo(f));
					}
					item.SsisColumns = cols;
					result.Add(item);
				}
				return result;
			}
		}

		/// <summary>
		/// Always one table, so the single result sits at index 0.
		/// </summary>
		private DescCacheItem GetDescCacheItem(string tableName)
		{
			return GetDescCacheItems(new string[] { tableName })[0];
		}

		/// <summary>
		/// Column list converted from the describe fields. The first request for a table makes a
		/// service call.
		/// </summary>
		private List<IColumnInfo> GetTableFieldsInternal(string tableName)
		{
			return GetDescCacheItem(tableName).SsisColumns;
		}

		/// <summary>
		/// Converts records into sObjects of the request's table. Id columns set obj.Id, dotted
		/// names and external-ID lookups become relationship elements, and other columns become
		/// plain fields. Records with no values are skipped, and when none remain the method
		/// returns null.
		/// </summary>
		private sObject[] GetSobjects(CrmDataRequest request, List<Record> recs = null)
		{
			if (recs == null) recs = request.Records;

			string tableName = request.TableName;
			sObject[] objs = new sObject[recs.Count];
			int count = 0;

			foreach (Record rec in recs)
			{
				// A record with no values takes no slot in the count.
				if (rec.Values != null && rec.Values.Count != 0)
				{
					sObject obj = new sObject() { type = tableName };
					List<string> fieldsToNull = new List<string>();
					List<XmlElement> elements = new List<XmlElement>();
					XmlDocument doc = new XmlDocument();

					for (int i = 0; i < rec.Columns.Count; i++)
					{
						IColumnInfo col = rec.Columns[i];
						string colName = col.GetExternalOrDefaultColumnName();
						object val = rec.Values[i];

						// Both "Id" and "id" are accepted as the record id.
						if (colName == ID_FIELD || colName == ID_FIELD_LOWER)
						{
							obj.Id = val.ToString();
						}
						else if (colName.Contains("."))
						{
							// "Account.ExtId__c" is split at the dot into relationship "Account"
							// and field "ExtId__c".
							AddFieldElement(request, fieldsToNull, elements, doc, StringHelper.GetLastPart(colName, '.', false), val, StringHelper.GetFirstPart(colName, '.', false));
						}
						else if (IsExternalIdLookupColumn(col))
						{
							// The external column's properties supply the external field, the
							// relationship and the referenced object. The original column name is
							// kept so a null value can still be cleared.
							AddFieldElement(request, fieldsToNull, elements, doc,
								col.ExternalColumn.Properties[PropExternalIdFieldName].Value.ToString(),
								val,
								col.ExternalColumn.Properties[PropRelationshipName].Value.ToString(),
								col.ExternalColumn.Properties[PropReferenceTo].Value.ToString(),
								colName);
						}
						else
						{
							AddFieldElement(request, fieldsToNull, elements, doc, colName, val);
						}
					}

					obj.Any = elements.ToArray();
					obj.fieldsToNull = fieldsToNull.ToArray();
					objs[count] = obj;
					count++;
				}
			}

			// The caller treats null as "nothing to send" and makes no service call.
			if (count == 0)
				objs = null;

			return objs;
		}

		/// <summary>
		/// Appends one field element, or registers a field to clear when the value is null. A
		/// relationship name wraps the value in a relationship element carrying a "type" child.
		/// Values are written as base64 for byte arrays, culture-invariant text for double and
		/// decimal, and ToString otherwise.
		/// </summary>
		private static void AddFieldElement(CrmDataRequest request, List<string> fieldsToNull, List<XmlElement> elements, XmlDocument doc, string fieldName, object value, string relationshipName = null, string referenceTo = null, string originalColumnName = null)
		{
			// Null values never create elements, only entries in fieldsToNull, and the original
			// column name replaces the field name when given.
			if (value == null)
			{
				if (!string.IsNullOrEmpty(originalColumnName))
					fieldName = originalColumnName;

				// With IgnoreFieldsIfInputNull only fields listed in LookupFieldsToSetNull are
				// cleared. Without it every null field is cleared.
				if (request.IgnoreFieldsIfInputNull)
				{
					if (request.LookupFieldsToSetNull != null && request.LookupFieldsToSetNull.Contains(fieldName))
						fieldsToNull.Add(fieldName);
				}
				else
				{
					fieldsToNull.Add(fieldName);
				}
				return;
			}

			XmlElement valueEle;
			// The relationship element's type is chosen from referenceTo, a bracket in the field
			// name, a "__r" suffix, or the relationship name itself, in that order.
			if (!string.IsNullOrEmpty(relationshipName))
			{
				string typeName = relationshipName;
				// A name like "ExtId__c (Account)" gives field "ExtId__c" and type "Account".
				if (!string.IsNullOrEmpty(referenceTo) || fieldName.Contains("("))
				{
					if (!string.IsNullOrEmpty(referenceTo))
					{
						// With several referenced objects the type is taken from the field name,
						// up to the first comma.
						if (referenceTo.Contains(","))
							typeName = StringHelper.GetFirstPart(fieldName, ',', true);
						else
							typeName = referenceTo;
					}
					else
					{
						// Takes the text after "(" and removes spaces and ")" to get the type
						// name.
						typeName = StringExtensions.RemoveChars(StringHelper.GetLastPart(fieldName, '(', false), new char[] { ' ', ')' }, 0, false, " ");
					}
					fieldName = StringHelper.GetFirstPart(fieldName, '(', true);
				}
				else if (relationshipName.EndsWith("__r"))
				{
					// A custom relationship like "Parent__r" gets the type "Parent".
					typeName = relationshipName.Replace("__r", "");
				}

				// The relationship element holds its type first, then the value element, which is
				// filled below.
				XmlElement relationEle = doc.CreateElement(relationshipName);
				XmlElement typeEle = doc.CreateElement("type");
				typeEle.InnerText = typeName;
				valueEle = doc.CreateElement(fieldName);
				elements.Add(relationEle);
				relationEle.AppendChild(typeEle);
				relationEle.AppendChild(valueEle);
			}
			else
			{
				valueEle = doc.CreateElement(fieldName);
				elements.Add(valueEle);
			}

			// Binary data is base64 text in the element.
			if (value is byte[])
			{
				valueEle.InnerText = CryptUtil.Base64Encode((byte[])value);
				return;
			}

			// Invariant formatting keeps '.' as the decimal separator whatever the thread culture.
			if (value is double)
			{
				valueEle.InnerText = NumberExtensions.ToStringInvariant((double)value, "");
				return;
			}

			if (value is decimal)
			{
				valueEle.InnerText = NumberExtensions.ToStringInvariant((decimal)value, "");
				return;
			}

			valueEle.InnerText = value.ToString();
		}

		/// <summary>
		/// Routes a save request. Bulk mode goes to the Bulk API, more than one thread splits work
		/// across threads, and everything else makes one SOAP call.
		/// </summary>
		private IEnumerable<CrmSaveResult> SaveRecordsApex(CrmDataRequest request)
		{
			ReConnectIfNeeded(false);
			SalesforceDataRequest req = request as SalesforceDataRequest;
			if (req != null)
			{
				// Bulk mode wins over threading when both are set.
				if (req.EnableBulkMode || req.MaxParallelThreads > 1)
				{
					if (req.EnableBulkMode)
						return SaveRecordsBulkMode(req);

					return SaveRecordsMultiThreaded(request, SaveCrmRecordsApex);
				}
			}

			return SaveCrmRecordsApex(request, null);
		}

		/// <summary>
		/// Sends one SOAP create, update, upsert or delete call for the records. The options header
		/// is set first, and each result is converted and paired by position with request.Records.
		/// </summary>
		IEnumerable<CrmSaveResult> SaveCrmRecordsApex(CrmDataRequest request, List<Record> recs)
		{
			if (recs == null) recs = request.Records;

			SalesforceDataRequest sfRequest = (SalesforceDataRequest)request;
			// An AssignmentRuleId starting with "$JOB_EMAIL$" produces simulated results, and no
			// SOAP call is made.
			if (sfRequest.AssignmentRuleId != null && sfRequest.AssignmentRuleId.StartsWith("$JOB_EMAIL$"))
				return SaveRecordsSimulatedBulk(sfRequest);

			// Null when no record had values, in which case no call is made and an empty list
			// comes back.
			sObject[] objs = GetSobjects(request, recs);

			IEnumerable<object> banch = null;

			List<CrmSaveResult> resList = new List<CrmSaveResult>();

			// The header is refreshed before each write mode, so request-level options apply to
			// this call.
			if (request.WriteMode == CrmDataWriteMode.Insert)
			{
				InitHeader(request as SalesforceDataRequest);
				if (objs != null)
					banch = Act(() => _service.create(objs));
			}
			else if (request.WriteMode == CrmDataWriteMode.Update)
			{
				InitHeader(request as SalesforceDataRequest);
				if (objs != null)
					banch = Act(() => _service.update(objs));
			}
			else if (request.WriteMode == CrmDataWriteMode.UpdateOrInsert)
			{
				InitHeader(request as SalesforceDataRequest);
				if (objs != null)
					banch = Act(() => _service.upsert(request.KeyFieldName, objs));
			}
			else if (request.WriteMode == CrmDataWriteMode.Delete)
			{
				InitHeader(request as SalesforceDataRequest);
				if (objs != null)
				{
					// Delete sends ids taken from the KeyFieldName column, found by its position
					// in the first record's columns.
					var pkColIndex = recs[0].Columns.FindIndex(e => e.Name == request.KeyFieldName);
					string[] ids = recs.Select(e => e.Values[pkColIndex].ToString()).ToArray();
					if (ids != null && ids.Length > 0)
						banch = Act(() => _service.delete(ids));
				}
			}
			else
			{
				throw new NotSupportedException("SOAP Api: WriteMode - " + request.WriteMode.ToString());
			}

			// Cancellation is checked after the service call, so a cancelled request still has its
			// records written.
			int recIndex = 0;
			CancelIfRequested(request);
			if (banch != null)
			{
				// The service returns one result per submitted object in submission order, which
				// the index pairing depends on.
				foreach (object resp in banch)
				{
					CrmSaveResult res = ToStdSaveResult(resp, request.EnableBulkMode);
					if (request.Records != null)
						res.OriginalRecord = request.Records[recIndex];
					resList.Add(res);
					recIndex++;
				}
			}

			return resList;
		}

		/// <summary>
		/// Sets the SOAP option headers for the next call. The assignment-rule header is set or
		/// cleared each time, flags are OR-ed between connection and request, and owner-change
		/// options come from the request or the connection.
		/// </summary>
		void InitHeader(SalesforceDataRequest request)
		{
			if (request == null)
				return;

			// A rule id, the default-rule flag, or both put an assignment-rule header on the
			// client, and neither removes it.
			if (!String.IsNullOrEmpty(request.AssignmentRuleId)
				|| request.UseDefaultAssignmentRule == true)
			{
				_service.AssignmentRuleHeaderValue = new AssignmentRuleHeader();
				if (!String.IsNullOrEmpty(request.AssignmentRuleId))
					_service.AssignmentRuleHeaderValue.assignmentRuleId = request.AssignmentRuleId;
				if (request.UseDefaultAssignmentRule == true)
					_service.AssignmentRuleHeaderValue.useDefaultRule = true;
			}
			else
			{
				_service.AssignmentRuleHeaderValue = null;
			}

			// Either level enables a flag: connection AllOrNone false with request AllOrNone true
			// gives a header set to true.
			bool optAllOrNone = AllOrNone || request.AllOrNone;
			bool optAllowFieldTruncation = AllowFieldTruncation || request.AllowFieldTruncation;
			bool optAllowSaveOnDuplicates = AllowSaveOnDuplicates || request.AllowSaveOnDuplicates;
			// The request's owner-change text replaces the connection's when it is non-empty.
			string optOwnerChangeOptions = string.IsNullOrEmpty(request.OwnerChangeOptions) ? OwnerChangeOptions : request.OwnerChangeOptions;

			// The three flag headers are assigned only when the combined flag is true, and this
			// method does not reset them otherwise.
			if (optAllOrNone)
				_service.AllOrNoneHeaderValue = new AllOrNoneHeader() { allOrNone = optAllOrNone };

			if (optAllowFieldTruncation)
				_service.AllowFieldTruncationHeaderValue = new AllowFieldTruncationHeader() { allowFieldTruncation = optAllowFieldTruncation };

			if (optAllowSaveOnDuplicates)
				_service.DuplicateRuleHeaderValue = new TelriTor.Crm.SdfcPartnerApi.DuplicateRuleHeader() { allowSave = optAllowSaveOnDuplicates };

			// An empty value leaves the client's owner-change header as it was.
			if (!string.IsNullOrEmpty(optOwnerChangeOptions))
				SetOwnerChangeOption(_service, optOwnerChangeOptions);
		}

		public string InstanceUrl
		{
			get
			{
				return _instanceUrl;
			}
			set
			{
				_instanceUrl = value;
			}
		}

		public bool AllOrNone
		{
			get
			{
				return allOrNone;
			}
			set
			{
				allOrNone = value;
			}
		}

		public bool AllowFieldTruncation
		{
			get
			{
				return allowFieldTruncation;
			}
			set
			{
				allowFieldTruncation = value;
			}
		}

		public bool AllowSaveOnDuplicates
		{
			get
			{
				return allowSaveOnDuplicates;
			}
			set
			{
				allowSaveOnDuplicates = value;
			}
		}

		public string OwnerChangeOptions
		{
			get
			{
				return ownerChangeOptions;
			}
			set
			{
				ownerChangeOptions = value;
			}
		}

		/// <summary>
		/// Joins the errors into one message. Outside bulk mode each error reads "Title:
		/// (&lt;statusCode&gt;) Res: &lt;message&gt; On Fields: Name, Phone", while bulk mode keeps
		/// only the message. No errors gives null.
		/// </summary>
		private static string ReadErrNodes(TelriTor.Crm.SdfcPartnerApi.Error[] errors, bool isBulk)
		{
			if (errors == null || errors.Length == 0) return null;

			StringBuilder sb = new StringBuilder();
			foreach (TelriTor.Crm.SdfcPartnerApi.Error err in errors)
			{
				// Errors are appended one after another without a separator.
				if (isBulk == false)
				{
					sb.Append("Title: (");
					sb.Append(err.statusCode);
					sb.Append(") Res: ");
				}
				sb.Append(err.message);
				if (isBulk == false && err.fields != null)
				{
					sb.Append(" On Fields: ");
					int tot = 0;
					foreach (string f in err.fields)
					{
						if (tot == 0)
							sb.Append(f);
						else
							sb.Append(", " + f);
						tot++;
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Converts SaveResult, DeleteResult or UpsertResult into a CrmSaveResult. Only upserts
		/// report Created, and any other type throws.
		/// </summary>
		static CrmSaveResult ToStdSaveResult(object obj, bool isBulk)
		{
			if (obj is SaveResult)
			{
				SaveResult s = (SaveResult)obj;
				return new CrmSaveResult()
				{
					Success = s.success,
					Error = ReadErrNodes(s.errors, isBulk),
					Id = s.id
				};
			}
			else if (obj is DeleteResult)
			{
				DeleteResult s = (DeleteResult)obj;
				return new CrmSaveResult()
				{
					Success = s.success,
					Error = ReadErrNodes(s.errors, isBulk),
					Id = s.id
				};
			}
			else if (obj is UpsertResult)
			{
				// Created is true only when the upsert inserted a new record.
				UpsertResult s = (UpsertResult)obj;
				return new CrmSaveResult()
				{
					Success = s.success,
					Created = s.created,
					Error = ReadErrNodes(s.errors, isBulk),
					Id = s.id
				};
			}
			else
				throw new Exception("Save result not supported for unknown element type: " + obj.GetType().Name);
		}

		public bool HasEnableProxyOption { get; } = true;

		/// <summary>
		/// Keeps the session usable before work starts. A missing or nearly expired session
		/// triggers a new login, and otherwise a due ping decides. Errors are swallowed unless
		/// throwOnError is true.
		/// </summary>
		void ReConnectIfNeeded(bool throwOnError = false)
		{
			ThrowIfDisposed();
			try
			{
				// The ping skips the network when one happened within 10 minutes.
				if (!NeedsReconnect())
				{
					if (PingSession()) return;
				}

				// Under RetainSameConnection, Disconnect returns early and Connect hands back the
				// existing client, so a retained session is not replaced here.
				Disconnect();
				Connect();
			}
			catch (Exception)
			{
				// With throwOnError false the failure is dropped, and the next service call
				// reports it instead.
				if (throwOnError)
					throw;
			}
		}

		bool NeedsReconnect()
		{
			// Without a session, a reconnect is always needed.
			if (!HasSession()) return true;
			if ((_sessionExpireTime - DateTime.Now).TotalSeconds <= 300) return true;//within 5 min re-connect for good measure
			return false;
		}

		string GetSoapEndPoint(string path)
		{
			return FixVersion(FileSpecs.Combine(TelriTor.Common.WebUtil.GetUrlProtocolAndHost(_loginResult.serverUrl), path, true, true));
		}

		/// <summary>
		/// Runs a Bulk API write: create the job, upload the batches, mark the upload complete,
		/// poll until finished, then read results and pair each with its record.
		/// </summary>
		private IEnumerable<CrmSaveResult> SaveRecordsBulkMode(SalesforceDataRequest req)
		{
			if (req.AssignmentRuleId != null && req.AssignmentRuleId.StartsWith("$JOB_EMAIL$"))
				return SaveRecordsSimulatedBulk(req);

			CsvGenArgs csvGenArgs = new CsvGenArgs
			{
				Columndelimiter = DataHelper.ParseSap(req.BulkModeColumnDelimiter)
			};

			// Throws when the delimiter has no Bulk API name.
			SfJobInfo job = CreateJob(req, csvGenArgs);

			// The batch list is kept on the job, because results are read per batch later.
			List<SfBatchInfo> batches = PrepareBatches(req, csvGenArgs, job);
			job.Batches = batches;
			CancelIfRequested(req, job);

			// Closing the job marks the upload as finished, and the polling below waits for what
			// follows.
			CloseJob(req, job);

			List<INoSQLEntity> resultEntities;
			// For v2, resultEntities holds the returned CSV rows in result order, which are used
			// below to rebuild the records.
			List<object> results = GetBulkSaveResults(req, job, csvGenArgs, out resultEntities);

			List<CrmSaveResult> resultList = new List<CrmSaveResult>();
			List<Record> records = req.Records;

			int i = 0;
			List<IColumnInfo> columns = null;
			foreach (var res in results)
			{
				CrmSaveResult rec = ToStdSaveResult(res, req.EnableBulkMode);
				// v2 returns successful rows and failed rows as separate files, so results do not
				// follow input order. Each record is rebuilt from the returned row, using the
				// first record's columns.
				if (req.BulkApiVersion == 2)
				{
					if (columns == null)
						columns = req.Records.First().Columns;
					rec.OriginalRecord = JsonHelper.ConvertNoSqlEntityToRecord(resultEntities[i], columns);
				}
				else
				{
					// v1 results follow input order across batches, so the index pairs them.
					rec.OriginalRecord = records[i];
				}
				resultList.Add(rec);
				// Cancellation is checked on results 0, 1000, 2000 and so on. The job has already
				// finished by then.
				if ((i % 1000) == 0) CancelIfRequested(req);
				i++;
			}

			return resultList;
		}

		/// <summary>
		/// Makes up save results without any network call. Insert and upsert produce ids
		/// "SbLink[ticks]". With the exact value "$JOB_EMAIL$", every tenth record (indexes 0, 10,
		/// 20) is reported as failed. Other values that start with "$JOB_EMAIL$" fail nothing.
		/// </summary>
		private IEnumerable<CrmSaveResult> SaveRecordsSimulatedBulk(SalesforceDataRequest req)
		{
			List<CrmSaveResult> resultList = new List<CrmSaveResult>();
			var reqRows = req.Records;
			int idColIndex = -1;

			for (int i = 0; i < reqRows.Count; i++)
			{
				var rec = new CrmSaveResult();
				rec.OriginalRecord = reqRows[i];
				rec.Success = true;
				// The failure pattern is based on the zero-based index, so the first record is
				// always among the failures.
				int failEvery = 10;

				if (req.WriteModeNative == SalesforceDataWriteMode.Insert)
				{
					// A failing insert gets an empty id and no Created flag. Others get a new id
					// each.
					if (req.AssignmentRuleId == "$JOB_EMAIL$" && i % failEvery == 0)
					{
						rec.Id = "";
						rec.Created = false;
					}
					else
					{
						rec.Created = true;
						rec.Id = "SbLink[" + DateTime.Now.Ticks.ToString() + "]";
					}
				}
				else
				{
					// The id column is searched once, by case-insensitive name "id", and that
					// index is reused for every later record.
					if (idColIndex < 0)
					{
						for (int c = 0; c < reqRows[i].Columns.Count - 1; c++)
						{
							if (reqRows[i].Columns[c].Name.Equals(ID_FIELD_LOWER, StringComparison.OrdinalIgnoreCase))
							{
								idColIndex = c;
								break;
							}
						}
					}

					if (idColIndex >= 0)
						rec.Id = reqRows[i].Values[idColIndex].ToString();

					// Upserts mark every tenth record as created with a fresh id, and the others
					// keep their input id.
					if (req.WriteModeNative == SalesforceDataWriteMode.UpdateOrInsert && i % failEvery == 0)
					{
						rec.Id = "SbLink[" + DateTime.Now.Ticks.ToString() + "]";
						rec.Created = true;
					}
					else
					{
						rec.Created = false;
					}
				}

				// Failure overrides whatever the branches above produced, and a created record
				// also loses its made-up id.
				if (req.AssignmentRuleId == "$JOB_EMAIL$" && i % failEvery == 0)
				{
					if (rec.Created) rec.Id = "";
					rec.Error = "$JOB_EMAIL$ was provided as Assignment Rule which make it fails or skip for testing purpose";
					rec.ErrorMessage = "$JOB_EMAIL$ was provided as Assignment Rule which make it fails or skip for testing purpose";
					rec.Success = false;
					rec.Created = false;
				}

				resultList.Add(rec);
			}

			return resultList;
		}

		/// <summary>
		/// Splits records into batches for the job. Bulk v1 jobs over 10,000 records get batches of
		/// 10,000 and a remainder, so 25,000 records give 10,000, 10,000 and 5,000. v2 and smaller
		/// jobs send one batch.
		/// </summary>
		private List<SfBatchInfo> PrepareBatches(SalesforceDataRequest req, CsvGenArgs csvGenArgs, SfJobInfo job)
		{
			List<SfBatchInfo> batches = new List<SfBatchInfo>();
			int batchSize = MAX_BATCH_SIZE;
			List<Record> records = req.Records;
			CancelIfRequested(req, job);

			// v2 always takes the single-batch branch, whatever the record count.
			if (records.Count > MAX_BATCH_SIZE && req.BulkApiVersion != 2)
			{
				List<Record> batchRecords = new List<Record>();
				for (int i = 1; i <= records.Count; i++)
				{
					batchRecords.Add(records[i - 1]);
					if (i % MAX_BATCH_SIZE == 0 || i % batchSize == 0)
					{
						AddBatch(req, csvGenArgs, job, batchRecords, batches);
						batchRecords = new List<Record>();
					}
				}

				if (batchRecords.Count > 0)
					AddBatch(req, csvGenArgs, job, batchRecords, batches);
			}
			else
			{
				// The whole record list goes in one upload.
				AddBatch(req, csvGenArgs, job, records, batches);
			}

			return batches;
		}

		/// <summary>
		/// Uploads one batch and records its info for polling and result retrieval.
		/// </summary>
		private void AddBatch(SalesforceDataRequest req, CsvGenArgs csvGenArgs, SfJobInfo job, List<Record> records, List<SfBatchInfo> batches)
		{
			SfBatchInfo batch = CreateBatch(records, csvGenArgs, job, req);
			batches.Add(batch);
		}

		/// <summary>
		/// Polls the job until all batches finish, then collects the results batch by batch. Only
		/// disposal interrupts the wait here, and request cancellation is not checked.
		/// </summary>
		private List<object> GetBulkSaveResults(SalesforceDataRequest req, SfJobInfo job, CsvGenArgs csvGenArgs, out List<INoSQLEntity> resultEntities)
		{
			List<object> results = new List<object>();
			int attempt = 0;
			resultEntities = null;
			Dictionary<string, bool> batchStates = new Dictionary<string, bool>();
			bool done;
			do
			{
				ThrowIfDisposed();
				attempt++;
				// Backoff: 2 s, 3 s, 4 s, then 5 s for every later poll.
				if (attempt == 1)
					Thread.Sleep(2000);
				else if (attempt == 2)
					Thread.Sleep(3000);
				else if (attempt == 3)
					Thread.Sleep(4000);
				else
					Thread.Sleep(5000);

				// v1 lists every batch of the job. v2 reports the job itself as one entry.
				List<SfBatchInfo> batches = GetJobBatches(req, job, "ingest");
				done = AreBatchesComplete(batchStates, batches);
			} while (!done);

			// Batches are read in upload order, which keeps v1 results aligned with the input
			// records.
			foreach (SfBatchInfo batch in job.Batches)
			{
				List<object> batchResults = GetBatchResults(req, batch, csvGenArgs, out resultEntities);
				results.AddRange(batchResults);
			}

			return results;
		}

		/// <summary>
		/// True when the list is non-empty and no batch is still open, queued, pending, running, in
		/// progress or upload-complete. A Failed or Aborted batch throws with its state message.
		/// batchStates only records the batch ids seen.
		/// </summary>
		private static bool AreBatchesComplete(Dictionary<string, bool> batchStates, List<SfBatchInfo> batches)
		{
			bool complete = true;
			// An empty list counts as not complete, so the caller keeps polling.
			if (batches == null || batches.Count <= 0)
				complete = false;

			foreach (SfBatchInfo batch in batches)
			{
				if (!batchStates.ContainsKey(batch.id))
					batchStates.Add(batch.id, false);

				// Any state not listed here, such as a finished one, counts as complete.
				if (batch.state == "Open" || batch.state == "Queued" || batch.state == "Pending" || batch.state == "Running" || batch.state == "InProgress" || batch.state == "UploadComplete")
					complete = false;

				// The failure surfaces from inside the polling loop, so no results are read.
				if (batch.state == "Failed" || batch.state == "Aborted")
					throw new Exception(batch.stateMessage + " - State: " + batch.state);
			}

			return complete;
		}

		/// <summary>
		/// For v2 the successful results are read first and then the failed ones, and both are
		/// appended to one list together with their CSV rows. v1 reads one result file.
		/// </summary>
		private List<object> GetBatchResults(SalesforceDataRequest req, SfBatchInfo batch, CsvGenArgs csvGenArgs, out List<INoSQLEntity> resultEntities)
		{
			resultEntities = null;
			// v2 has a single batch (see PrepareBatches), so one set of entities covers the whole
			// job.
			if (req.BulkApiVersion == 2)
			{
				resultEntities = new List<INoSQLEntity>();
				List<object> successResults = GetBatchResults(req, batch, csvGenArgs, true, resultEntities);
				List<object> failedResults = GetBatchResults(req, batch, csvGenArgs, false, resultEntities);
				successResults.AddRange(failedResults);
				return successResults;
			}

			return GetBatchResults(req, batch, csvGenArgs, true, resultEntities);
		}

		/// <summary>
		/// Downloads one CSV result file and turns each row into a SaveResult, UpsertResult or
		/// DeleteResult according to the write mode. v1 reads the Id/Success/Created/Error columns,
		/// and v2 reads the sf__ columns.
		/// </summary>
		private List<object> GetBatchResults(SalesforceDataRequest req, SfBatchInfo batch, CsvGenArgs csvGenArgs, bool successResults, List<INoSQLEntity> resultEntities)
		{
			// v1 results are per batch. v2 results are per job and split into successful and
			// failed files.
			string url = GetSoapEndPoint("/services/async/{version}/job/" + batch.jobId + "/batch/" + batch.id + "/result");
			if (req.BulkApiVersion == 2)
				url = GetSoapEndPoint("/services/data/v{version}/jobs/ingest/" + batch.jobId + "/" + (successResults ? "successfulResults" : "failedResults"));

			// OverrideConnectionUrl with this connection means CreateWebRequest adds the session
			// header for these calls.
			var httpRequestInfo = new HttpRequestInfo() { HttpConnection = this, OverrideConnectionUrl = true, ResponseCharset = "UTF-8" };
			IEnumerable<INoSQLEntity> lst = JsonHelper.GetJsonEntityList(url, new JsonFilterInfo("", false, null) { IsCsvMode = true, CsvOptions = csvGenArgs }, httpRequestInfo);

			List<object> results = new List<object>();
			int i = 0;
			foreach (INoSQLEntity entity in lst)
			{
				if (i % 100 == 0) ThrowIfDisposed();

				// Insert and Update share SaveResult, which carries no Created flag.
				if (req.WriteMode == CrmDataWriteMode.Insert || req.WriteMode == CrmDataWriteMode.Update)
				{
					SaveResult res = new SaveResult();
					res.id = GetResultId(req, entity);
					res.success = GetResultSuccess(req, entity, successResults);
					res.errors = GetResultErrors(req, entity, successResults);
					results.Add(res);
				}
				else if (req.WriteMode == CrmDataWriteMode.UpdateOrInsert)
				{
					UpsertResult res = new UpsertResult();
					res.id = GetResultId(req, entity);
					res.success = GetResultSuccess(req, entity, successResults);
					res.created = GetResultCreated(req, entity, successResults);
					res.errors = GetResultErrors(req, entity, successResults);
					results.Add(res);
				}
				else if (req.WriteMode == CrmDataWriteMode.Delete)
				{
					DeleteResult res = new DeleteResult();
					res.id = GetResultId(req, entity);
					res.success = GetResultSuccess(req, entity, successResults);
					res.errors = GetResultErrors(req, entity, successResults);
					results.Add(res);
				}
				else
				{
					throw new Exception("Write mode " + req.WriteMode.ToString() + " is not supported in bulk mode.");
				}

				// Entities are collected only when a list was passed, which is the v2 path.
				if (resultEntities != null)
					resultEntities.Add(entity);

				i++;
			}

			return results;
		}

		/// <summary>
		/// v2 result files name the record id "sf__Id", and v1 files name it "Id".
		/// </summary>
		private string GetResultId(SalesforceDataRequest req, INoSQLEntity entity)
		{
			if (req.BulkApiVersion == 2)
				return entity["sf__Id"].Value.ToString();

			return entity[ID_FIELD].Value.ToString();
		}

		/// <summary>
		/// v2 failed rows are never created. Otherwise the created column is parsed with
		/// bool.Parse, which throws on anything but "true" or "false".
		/// </summary>
		private bool GetResultCreated(SalesforceDataRequest req, INoSQLEntity entity, bool successResults)
		{
			if (req.BulkApiVersion == 2)
			{
				if (!successResults)
					return false;
				return bool.Parse(entity["sf__Created"].Value.ToString());
			}
			return bool.Parse(entity["Created"].Value.ToString());
		}

		/// <summary>
		/// In v2 success is implied by which file the row came from. In v1 the Success column is
		/// parsed.
		/// </summary>
		private bool GetResultSuccess(SalesforceDataRequest req, INoSQLEntity entity, bool successResults)
		{
			if (req.BulkApiVersion == 2)
				return successResults;

			return bool.Parse(entity["Success"].Value.ToString());
		}

		/// <summary>
		/// Always returns one error holding the row's error text, except for v2 successful rows,
		/// which return null.
		/// </summary>
		private TelriTor.Crm.SdfcPartnerApi.Error[] GetResultErrors(SalesforceDataRequest req, INoSQLEntity entity, bool successResults)
		{
			string errorField = "Error";
			if (req.BulkApiVersion == 2)
			{
				if (successResults)
					return null;
				errorField = "sf__Error";
			}

			return new TelriTor.Crm.SdfcPartnerApi.Error[] { new TelriTor.Crm.SdfcPartnerApi.Error() { message = entity[errorField].Value.ToString() } };
		}

		/// <summary>
		/// Creates a Bulk ingest job with CSV content and CRLF line endings. Upserts add the
		/// external ID field taken from KeyFieldName.
		/// </summary>
		private SfJobInfo CreateJob(SalesforceDataRequest req, CsvGenArgs csvGenArgs)
		{
			CancelIfRequested(req);

			string url = GetSoapEndPoint("/services/async/{version}/job");
			// v1 uses the async job endpoint and v2 the data API ingest endpoint.
			if (req.BulkApiVersion == 2)
				url = GetSoapEndPoint("/services/data/v{version}/jobs/ingest");

			string columnDelimiter = GetBulkColumnDelimiter(csvGenArgs.Columndelimiter);
			string operation = GetBulkOperation(req.WriteMode);
			string concurrency = "";

			// Only v1 jobs send concurrencyMode, and only when the request asks for a non-default
			// mode.
			if (req.ConcurrencyMode != ConcurrencyMode.Default)
			{
				if (req.BulkApiVersion != 2)
					concurrency = "\"concurrencyMode\" : \"" + req.ConcurrencyMode.ToString() + "\",";
			}

			HttpRequestInfo httpRequestInfo = new HttpRequestInfo();
			httpRequestInfo.HttpConnection = this;
			httpRequestInfo.OverrideConnectionUrl = true;
			httpRequestInfo.RequestMethod = "POST";
			httpRequestInfo.RequestContentTypeCode = HttpRequestContentType.ApplicationJson;
			// For example, inserting into Account with a comma delimiter sends operation "insert",
			// object "Account", columnDelimiter "COMMA", contentType "CSV" and lineEnding "CRLF".
			httpRequestInfo.RequestData = "{\"operation\" : \"" + operation
				+ "\",\"object\" : \"" + req.TableName + "\","
				+ (req.WriteMode == CrmDataWriteMode.UpdateOrInsert ? "\"externalIdFieldName\" : \"" + req.KeyFieldName + "\"," : "")
				+ "\"columnDelimiter\" : \"" + columnDelimiter
				+ "\", \"contentType\" : \"CSV\","
				+ concurrency
				+ "\"lineEnding\" : \"CRLF\"}";

			return JsonHelper.DeserializeFromString<SfJobInfo>(TelriTor.Common.WebUtil.GetResponseText(url, httpRequestInfo));
		}

		/// <summary>
		/// Creates a Bulk API query job that returns CSV results. Polling and result reading follow
		/// in WaitForQueryJobComplete and GetBulkQueryRows.
		/// </summary>
		private SfJobInfo CreateQueryJob(SalesforceDataRequest req, CsvGenArgs csvGenArgs)
		{
			string url = GetSoapEndPoint("/services/data/v{version}/jobs/query");
			string columnDelimiter = GetBulkColumnDelimiter(csvGenArgs.Columndelimiter);
			// queryAll also returns deleted and archived records.
			string operation = req.IncludeDeleted ? "queryAll" : "query";
			// JsonEncode yields a quoted JSON string, which is why the query is inserted without
			// extra quotes below.
			string query = JsonUtil.JsonEncode(req.IsQuery ? req.Query : "SELECT * FROM " + req.TableName);

			HttpRequestInfo httpRequestInfo = new HttpRequestInfo();
			httpRequestInfo.HttpConnection = this;
			httpRequestInfo.OverrideConnectionUrl = true;
			httpRequestInfo.RequestMethod = "POST";
			httpRequestInfo.RequestContentTypeCode = HttpRequestContentType.ApplicationJson;
			httpRequestInfo.RequestData = "{\"operation\" : \"" + operation
				+ "\", \"query\" : " + query
				+ ", \"columnDelimiter\" : \"" + columnDelimiter
				+ "\",\"contentType\" : \"CSV\", \"lineEnding\" : \"CRLF\"}";

			return JsonHelper.DeserializeFromString<SfJobInfo>(TelriTor.Common.WebUtil.GetResponseText(url, httpRequestInfo));
		}

		/// <summary>
		/// True when the column's external or default name is "Id", ignoring case.
		/// </summary>
		private bool IsIdColumn(IColumnInfo col)
		{
			return CommonUtil.SafeValue(col.GetExternalOrDefaultColumnName(), "").Equals(ID_FIELD, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True only when the external column has an ExternalIdFieldName property holding a
		/// non-empty string.
		/// </summary>
		private static bool IsExternalIdLookupColumn(IColumnInfo col)
		{
			if (col.ExternalColumn != null
				&& col.ExternalColumn.Properties != null
				&& col.ExternalColumn.Properties.Count > 0
				&& col.ExternalColumn.Properties.ContainsKey(PropExternalIdFieldName))
			{
				return !string.IsNullOrEmpty(col.ExternalColumn.Properties[PropExternalIdFieldName].Value as string);
			}
			return false;
		}

		/// <summary>
		/// Turns the records into CSV and uploads them to the job. v1 returns the batch info parsed
		/// from the XML reply, with the records attached. v2 returns an entry that carries only the
		/// job id.
		/// </summary>
		private SfBatchInfo CreateBatch(List<Record> records, CsvGenArgs csvGenArgs, SfJobInfo job, SalesforceDataRequest req)
		{
			string csvData = "";
			CancelIfRequested(req, job);

			// Delete uploads only the Id column, found in the first record of the whole request.
			if (req.WriteMode == CrmDataWriteMode.Delete)
			{
				int idColIndex = req.Records[0].Columns.FindIndex(c => IsIdColumn(c));
				csvData = DataHelper.GetCsvFromRows(records, csvGenArgs, "#N/A", idColIndex, null);
			}
			else
			{
				// Lookup columns get "Relationship.ExternalField" headers, for example
				// "Account.ExtId__c". Other columns use their external column name.
				Func<IColumnInfo, string> headerNameFunc = (c) =>
				{
					if (IsExternalIdLookupColumn(c))
						return c.ExternalColumn.Properties[PropRelationshipName].Value.ToString() + "." + c.ExternalColumn.Properties[PropExternalIdFieldName].Value?.ToString();
					return c.ExternalColumnName;
				};
				csvData = DataHelper.GetCsvFromRows(records, csvGenArgs, "#N/A", -1, headerNameFunc);
			}

			CancelIfRequested(req, job);

			string method = "POST";
			string url = GetSoapEndPoint("/services/async/{version}/job/" + job.id + "/batch");
			// v2 uploads with PUT to the job's batches resource. v1 posts a new batch to the job.
			if (req.BulkApiVersion == 2)
			{
				url = GetSoapEndPoint("/services/data/v{version}/jobs/ingest/" + job.id + "/batches");
				method = "PUT";
			}

			// The CSV body is sent compressed, with its content type set through the raw header
			// below.
			HttpRequestInfo httpRequestInfo = new HttpRequestInfo() { HttpConnection = this, OverrideConnectionUrl = true, RequestMethod = method, RequestData = csvData, EnableRequestCompression = true };
			httpRequestInfo.SetRequestHeadersRaw("Content-Type: text/csv; charset=UTF-8", "\r\n", false, false);

			string response = TelriTor.Common.WebUtil.GetResponseText(url, httpRequestInfo);

			// v2 returns no batch info, so polling later uses the job-level status.
			if (req.BulkApiVersion == 2)
				return new SfBatchInfo() { jobId = job.id };

			// The first batchInfo element in the reply is taken, and a reply without one throws
			// below.
			foreach (DataRow row in JsonHelper.GetXmlDataTableFromString(response, "//batchInfo", 0, false, "RowAsJson", false, true, false, null).Rows)
			{
				SfBatchInfo batch = JsonHelper.DeserializeFromString<SfBatchInfo>(row[0].ToString());
				batch.records = records;
				return batch;
			}

			throw new Exception("Unable to read batch information from response.");
		}

		/// <summary>
		/// Does nothing until the request is cancelled. After that, a given job is aborted on the
		/// server first, and then the cancellation is thrown.
		/// </summary>
		private void CancelIfRequested(CrmDataRequest req, SfJobInfo job = null)
		{
			if (req == null || !req.IsCancelled)
				return;

			// Aborting first stops the server from processing further batches.
			if (job != null)
				AbortJob((SalesforceDataRequest)req, job);

			req.ThrowIfCancelled();
		}

		/// <summary>
		/// Sets the job state to Aborted, using the same value for v1 and v2.
		/// </summary>
		private void AbortJob(SalesforceDataRequest req, SfJobInfo job)
		{
			UpdateJobState(req, job, "Aborted", "Aborted");
		}

		/// <summary>
		/// v1 closes the job, and v2 marks the upload complete, which lets processing start.
		/// </summary>
		private void CloseJob(SalesforceDataRequest req, SfJobInfo job)
		{
			UpdateJobState(req, job, "Closed", "UploadComplete");
		}

		/// <summary>
		/// v1 posts an XML jobInfo with the new state. v2 sends a JSON PATCH with the v2 state
		/// name. The response text is not examined.
		/// </summary>
		private void UpdateJobState(SalesforceDataRequest req, SfJobInfo job, string state = "Closed", string stateV2 = "UploadComplete")
		{
			string method = "POST";
			string url = GetSoapEndPoint("/services/async/{version}/job/" + job.id);
			string body = "";

			// v2 state names differ from v1, which is why the caller passes both.
			if (req.BulkApiVersion == 2)
			{
				url = GetSoapEndPoint("/services/data/v{version}/jobs/ingest/" + job.id);
				method = "PATCH";
				body = "{\"state\" : \"" + stateV2 + "\"}";
			}
			else
			{
				body = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><jobInfo xmlns=\"http://www.force.com/2009/06/asyncapi/dataload\"><state>" + state + "</state></jobInfo>";
			}

			HttpRequestInfo httpRequestInfo = new HttpRequestInfo() { HttpConnection = this, OverrideConnectionUrl = true, RequestMethod = method, RequestData = body };
			if (req.BulkApiVersion == 2)
				httpRequestInfo.RequestContentTypeCode = HttpRequestContentType.ApplicationJson;
			else
				httpRequestInfo.SetRequestHeadersRaw("Content-Type: application/xml; charset=UTF-8", "\r\n", false, false);

			// Errors surface only as exceptions from GetResponseText.
			string response = TelriTor.Common.WebUtil.GetResponseText(url, httpRequestInfo);
		}

		/// <summary>
		/// Returns the states to poll. Query jobs and all v2 jobs report one job-level status,
		/// which is wrapped as a single entry with the job id. v1 ingest jobs list every batch from
		/// the batchInfoList XML.
		/// </summary>
		private List<SfBatchInfo> GetJobBatches(SalesforceDataRequest req, SfJobInfo job, string jobType = "ingest")
		{
			bool isJobLevel;
			// Bulk v1 query jobs are also created through the data API, so they are polled at job
			// level too.
			if (req.BulkApiVersion != 2)
				isJobLevel = jobType == "query";
			else
				isJobLevel = true;

			string url;
			if (isJobLevel)
				url = GetSoapEndPoint("/services/data/v{version}/jobs/" + jobType + "/" + job.id);
			else
				url = GetSoapEndPoint("/services/async/{version}/job/" + job.id + "/batch");

			HttpRequestInfo httpRequestInfo = new HttpRequestInfo() { HttpConnection = this, OverrideConnectionUrl = true };
			string response = TelriTor.Common.WebUtil.GetResponseText(url, httpRequestInfo);

			List<SfBatchInfo> batches = new List<SfBatchInfo>();
			// The job-level status is parsed as JSON into one batch entry.
			if (isJobLevel)
			{
				SfBatchInfo batch = JsonHelper.DeserializeFromString<SfBatchInfo>(response);
				batch.jobId = job.id;
				batches.Add(batch);
			}
			else
			{
				// Each batchInfo element becomes one entry, in the order the service lists them.
				foreach (DataRow row in JsonHelper.GetXmlDataTableFromString(response, "//batchInfoList/batchInfo", 0, false, "RowAsJson", false, true, false, null).Rows)
				{
					SfBatchInfo batch = JsonHelper.DeserializeFromString<SfBatchInfo>(row[0].ToString());
					batches.Add(batch);
				}
			}

			return batches;
		}

		/// <summary>
		/// Maps the write mode to the Bulk API operation name. Any other mode throws.
		/// </summary>
		private string GetBulkOperation(CrmDataWriteMode writeMode)
		{
			switch (writeMode)
			{
				case CrmDataWriteMode.Insert:
					return "insert";
				case CrmDataWriteMode.Update:
					return "update";
				case CrmDataWriteMode.Delete:
					return "delete";
				case CrmDataWriteMode.UpdateOrInsert:
					return "upsert";
				default:
					throw new ArgumentOutOfRangeException("WriteMode " + writeMode.ToString());
			}
		}

		/// <summary>
		/// Maps the delimiter to its Bulk API name: "," gives "COMMA", and "\t", "{tab}" or "{TAB}"
		/// give "TAB". Anything else throws before the job is created.
		/// </summary>
		private string GetBulkColumnDelimiter(string delimiter)
		{
			switch (delimiter)
			{
				case "`":
					return "BACKQUOTE";
				case "^":
					return "CARET";
				case ",":
					return "COMMA";
				case "|":
					return "PIPE";
				case ";":
					return "SEMICOLON";
				case "{tab}":
				case "{TAB}":
				case "\t":
					return "TAB";
				default:
					throw new Exception("Unsupported column delimiter for bulk mode: " + delimiter);
			}
		}

		/// <summary>
		/// Returns the global object list. GetTables calls this through Act, so an expired session
		/// is retried once.
		/// </summary>
		private DescribeGlobalResult GetDescribeGlobalResult()
		{
			return _service.describeGlobal();
		}
	}
}
