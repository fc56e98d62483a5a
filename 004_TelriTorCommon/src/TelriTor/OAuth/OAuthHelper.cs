using System;
using System.Net;
using Nemiro.OAuth;
using Nemiro.OAuth.Clients;
using TelriTor.Common.OAuth.Clients;
using TelriTor.Common.Web;

namespace TelriTor.OAuth
{
    /// <summary>
    /// Builds the OAuth client for a connection's service provider and settings.
    /// </summary>
    public static class OAuthHelper
    {
        /// <summary>
        /// Providers with their own client get it; any other provider gets an OAuth 1.0a client when
        /// the version is OAuth1 (or the provider is Twitter), else an OAuth 2.0 client on the given
        /// URLs. With the default app, its id, secret and addresses replace the connection's; its
        /// return address is not used when useLoopbackUrlForDefault is set. Empty settings keep the
        /// client's own values.
        /// </summary>
        public static OAuthBase CreateClient(bool useDefaultApp, OAuthServiceProvider provider, OAuthVersion version,
            string requestTokenUrl, string authUrl, string tokenUrl, string clientId, string clientSecret,
            Func<string, WebRequest> createWebRequest, string scopeSeparator, string returnUrl, OAuthGrantType grantType,
            string scope, string userName, string password, string extraTokenAttr, string extraAuthAttr,
            bool doNotIncludeCredentialsInHeader, bool doNotIncludeCredentialsInBody, ClientCertificateInfo certInfo,
            bool doNotIncludeEmptyParamsInSignature, string contentType, string accessTokenAttrName, string signatureMethod,
            bool enableCodeVerifier, bool useLoopbackUrlForDefault, string customWarningForFullMode,
            bool authorizeInFullBrowser, JwtSignMode jwtSignMode)
        {
            // Only the providers listed in GetDefaultApp have a default app; for any other
            // provider useDefaultApp changes nothing.
            OAuthAppInfo app = useDefaultApp ? GetDefaultApp(provider) : null;
            if (app != null)
            {
                clientId = app.ApplicationId;
                clientSecret = app.ApplicationSecret;
                if (app.AuthorizeUrl != null) authUrl = app.AuthorizeUrl;
                // With useLoopbackUrlForDefault set, the connection's own return address stays.
                if (app.ReturnUrl != null && !useLoopbackUrlForDefault) returnUrl = app.ReturnUrl;
            }

            // Worked out before the switch because OAuth2CustomClient takes the grant name at
            // construction; Default gives "authorization_code".
            string grant = GetGrantTypeName(grantType);
            OAuthBase client;
            switch (provider)
            {
                case OAuthServiceProvider.AmazonMWS:
                    client = new AmazonMWSClient(clientId, clientSecret);
                    break;
                case OAuthServiceProvider.AmazonAWS:
                    client = new AmazonAWSClient(clientId, clientSecret, extraTokenAttr);
                    break;
                case OAuthServiceProvider.EbaySandbox:
                    client = new EbaySandBoxClient(clientId, clientSecret, returnUrl);
                    break;
                case OAuthServiceProvider.EbayProduction:
                    client = new EbayProductionClient(clientId, clientSecret, returnUrl);
                    break;
                case OAuthServiceProvider.MailChimp:
                    client = new MailChimpClient(clientId, clientSecret);
                    break;
                case OAuthServiceProvider.HubSpot:
                    client = new HubSpotClient(clientId, clientSecret);
                    break;
                case OAuthServiceProvider.XeroPrivateApp:
                    string err;
                    // Without an enabled certificate, the client is built with a null certificate.
                    var cert = certInfo != null && certInfo.EnableCertificate ? certInfo.Load(out err) : null;
                    client = new XeroClientPrivateApp(clientId, clientSecret, cert);
                    break;
                case OAuthServiceProvider.GenericJwt:
                    client = new JwtClient(clientId, clientSecret, authUrl, tokenUrl, certInfo, scope, false,
                        jwtSignMode != JwtSignMode.SignWithClientSecret, jwtSignMode);
                    break;
                default:
                    // Twitter always gets an OAuth 1.0a client, whatever the version; an empty
                    // signature method becomes HMAC-SHA1.
                    if (version == OAuthVersion.OAuth1 || provider == OAuthServiceProvider.Twitter)
                        client = new OAuthCustomClient(requestTokenUrl, authUrl, tokenUrl, clientId, clientSecret,
                            string.IsNullOrEmpty(signatureMethod) ? "HMAC-SHA1" : signatureMethod, returnUrl);
                    else
                        client = new OAuth2CustomClient(authUrl, tokenUrl, clientId, clientSecret, grant, provider.ToString());
                    break;
            }

            // Set after construction so that the connection's settings reach the provider-specific
            // clients as well; an empty scope separator, return address or scope keeps the
            // constructor's value.
            client.CreateWebRequestFunction = createWebRequest;
            if (!string.IsNullOrEmpty(scopeSeparator)) client.ScopeSeparator = scopeSeparator;
            if (!string.IsNullOrEmpty(returnUrl)) client.ReturnUrl = returnUrl;
            if (!string.IsNullOrEmpty(scope)) client.Scope = scope;
            // These are assigned even when null or false, unlike the settings above.
            client.ExtraTokenAttr = extraTokenAttr;
            client.ExtraAuthAttr = extraAuthAttr;
            client.EnableCodeVerifier = enableCodeVerifier;
            client.AuthorizeInFullBrowser = authorizeInFullBrowser;
            client.CustomWarningForFullMode = customWarningForFullMode;

            // Only clients deriving from OAuth2Client get these settings; OAuth 1.0a clients get
            // the block below instead.
            var client2 = client as OAuth2Client;
            if (client2 != null)
            {
                // A Default grant leaves the client's own grant type, which matters for the
                // provider-specific clients.
                if (grantType != OAuthGrantType.Default) client2.GrantType = grant;
                client2.UserName = userName;
                client2.Password = password;
                // These flags are only ever turned on here; false leaves the client's default.
                if (doNotIncludeCredentialsInHeader) client2.DoNotIncludeCredentialsInHeader = true;
                if (doNotIncludeCredentialsInBody) client2.DoNotIncludeCredentialsInBody = true;
                if (!string.IsNullOrEmpty(contentType)) client2.ContentType = contentType;
                client2.AccessTokenAttrName = accessTokenAttrName;
            }

            var client1 = client as OAuthClient;
            if (client1 != null)
            {
                client1.Authorization.DoNotUseEmptyPairs = doNotIncludeEmptyParamsInSignature;
                if (!string.IsNullOrEmpty(signatureMethod)) client1.Authorization.SignatureMethod = signatureMethod;
            }

            return client;
        }

        /// <summary>
        /// Any grant type other than Password or ClientCredentials gives the authorization code
        /// flow.
        /// </summary>
        private static string GetGrantTypeName(OAuthGrantType grantType)
        {
            switch (grantType)
            {
                case OAuthGrantType.Password:
                    return "password";
                case OAuthGrantType.ClientCredentials:
                    return "client_credentials";
                default:
                    return "authorization_code";
            }
        }

        private static OAuthAppInfo GetDefaultApp(OAuthServiceProvider provider)
        {
            switch (provider)
            {
                case OAuthServiceProvider.Google: return OAuthDefaultApps.GoogleApp;
                case OAuthServiceProvider.GoogleAnalytics: return OAuthDefaultApps.GoogleAnalyticsApp;
                case OAuthServiceProvider.GoogleSheets: return OAuthDefaultApps.GoogleSheetsApp;
                case OAuthServiceProvider.GoogleBigQuery: return OAuthDefaultApps.GoogleBigQueryApp;
                case OAuthServiceProvider.GoogleAdWords: return OAuthDefaultApps.GoogleAdWordsApp;
                case OAuthServiceProvider.GoogleDrive: return OAuthDefaultApps.GoogleDriveApp;
                case OAuthServiceProvider.GoogleCalendar: return OAuthDefaultApps.GoogleCalendarApp;
                case OAuthServiceProvider.GoogleSearchConsole: return OAuthDefaultApps.GoogleSearchConsoleApp;
                case OAuthServiceProvider.GoogleYoutube: return OAuthDefaultApps.GoogleYoutubeApp;
                case OAuthServiceProvider.LinkedIn: return OAuthDefaultApps.LinkedInApp;
                case OAuthServiceProvider.Twitter: return OAuthDefaultApps.TwitterApp;
                case OAuthServiceProvider.Dropbox: return OAuthDefaultApps.DropboxApp;
                case OAuthServiceProvider.MailChimp: return OAuthDefaultApps.MailChimpApp;
                case OAuthServiceProvider.HubSpot: return OAuthDefaultApps.HubSpotApp;
                default: return null;
            }
        }
    }
}
