/*
 * Holds the enums for OAuth settings: grant type, protocol version, service provider, token
 * refresh mode, token UI mode and JWT signing mode. It also declares an interface through which an
 * implementer can change the HttpRequestInfo for a URL. Every enum here starts with a zero member
 * named Default or Custom, so an unset field takes that member.
 */
using System;
using System.ComponentModel;
using TelriTor.Common.Util;
using TelriTor.Common.Ssis;
using TelriTor.Common.Log;
using TelriTor.Common.Web;

namespace TelriTor.OAuth
{
    /// <summary>
    /// Members after Default count up from 0, so AuthorizationCode is 1, Password 2 and
    /// ClientCredentials 3; stored numbers depend on this order.
    /// </summary>
    public enum OAuthGrantType
    {
        /// <summary>
        /// Default Behavior
        /// </summary>
        Default = 0,

        /// <summary>
        /// Exchange an authorization code to a temporary OAuth Token (Authorization Code Grant)
        /// </summary>
        [Description("Authorization Code Grant (i.e. 3-Legged Auth)")]
        AuthorizationCode,

        /// <summary>
        /// Exchange User and Password to a temporary OAuth Token (Resource Owner / Password Grant)
        /// </summary>
        [Description("Password Grant")]
        Password,

        /// <summary>
        /// Exchange Client ID and Client Secret to a temporary OAuth Token
        /// </summary>
        [Description("Client Credentials Grant")]
        ClientCredentials
    }

    /// <summary>
    /// Default (0) and OAuth2 (1) are separate values, so a check for OAuth2 alone does not match
    /// Default.
    /// </summary>
    public enum OAuthVersion
    {
        /// <summary>
        /// Default Behavior (OAuth 2.0)
        /// </summary>
        Default,

        /// <summary>
        /// OAuth 2.0 Protocol
        /// </summary>
        OAuth2,

        /// <summary>
        /// OAuth 1.0 Protocol (https://oauth.net/core/1.0/)
        /// </summary>
        OAuth1,
    }

    /// <summary>
    /// Values follow declaration order from Custom = 0, so inserting a member in the middle
    /// renumbers every member after it; only some members carry a Description text.
    /// </summary>
    public enum OAuthServiceProvider
    {
        Custom,

        [Description("Google API (Generic - Other than below)")]
        Google,

        [Description("Google Analytics")]
        GoogleAnalytics,

        [Description("Google Sheets + Drive")]
        GoogleSheets,

        [Description("Google BigQuery")]
        GoogleBigQuery,

        [Description("Google Ads (AdWords)")]
        GoogleAdWords,

        [Description("Google Drive")]
        GoogleDrive,

        Facebook,
        Twitter,
        LinkedIn,
        Dropbox,
        Yahoo,
        Amazon,

        [Description("Amazon Marketplace Web Service (MWS)")]
        AmazonMWS,

        [Description("Amazon AWS API v4 (Amazon Web Services)")]
        AmazonAWS,

        [Description("eBay - Sandbox API")]
        EbaySandbox,
        [Description("eBay - Production API")]
        EbayProduction,

        Tumblr,
        MicrosoftLive,
        Assembla,
        CodeProject,
        Foursquare,
        GitHub,
        Instagram,
        MailRu,
        SoundCloud,
        SourceForge,
        Vkontakte,
        Yandex,

        MailChimp,
        HubSpot,

        [Description("Xero (Private App)")]
        XeroPrivateApp,

        [Description("VSTS (Visual Studio Team Services - TFS Online")]
        Vsts,

        /// <summary>
        /// Its two signing choices line up with the SignWithClientSecret and SignWithPrivateKey
        /// members of JwtSignMode.
        /// </summary>
        [Description("Generic JWT Auth - Sign with Client Secret OR Private Key (*.pem, *.pfx)")]
        GenericJwt,

        [Description("Google Calendar")]
        GoogleCalendar,
        [Description("Google Search Console")]
        GoogleSearchConsole,
        [Description("Google Youtube")]
        GoogleYoutube
    }

    /// <summary>
    /// Default is zero and is a separate value from both AutoRefresh and NoRefresh.
    /// </summary>
    public enum OAuthTokenRefreshMode
    {
        Default,

        AutoRefresh,

        NoRefresh
    }

    public enum OAuthTokenUIMode
    {
        Default,

        None,

        OnlyRefreshToken
    }

    /// <summary>
    /// The private key file may be .p12, .pfx or .pem, as its Description lists.
    /// </summary>
    public enum JwtSignMode
    {
        Default,

        [Description("Sign JWT with Private Key file (*.p12 or *.pfx or *.pem")]
        SignWithPrivateKey,

        SignWithClientSecret,
    }

    /// <summary>
    /// ModifyRequest returns nothing, so any change has to be made through the request info passed
    /// in.
    /// </summary>
    public interface ISupportModifyRequestHeader
    {
        void ModifyRequest(string url, HttpRequestInfo requestinfo);
    }
}
