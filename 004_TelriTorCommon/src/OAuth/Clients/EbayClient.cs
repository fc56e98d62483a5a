/*
 * Provides OAuth 2 authorization-code clients for the sandbox and production environments. The two
 * differ only in label, authorization and token URLs, and API base address. EbayClientBase
 * requests a fixed space-separated scope list and turns on refresh-token support. It exchanges the
 * authorization code and refreshes tokens by posting form fields to the token URL, with HTTP Basic
 * credentials built from the client id and secret. An error in the code-exchange response becomes
 * an error token rather than an exception.
 */
using System;
using System.Collections.Specialized;
using Nemiro.OAuth;
using TelriTor.Common.Util;

namespace TelriTor.Common.OAuth.Clients
{
    public class EbaySandBoxClient : EbayClientBase
    {
        private string _apiEndpoint;
        public EbaySandBoxClient(string clientId, string clientSecret, string returnUrl) : base(clientId, clientSecret, "EBaySandBox", "https://auth.sandbox.ebay.com/oauth2/authorize", "https://api.sandbox.ebay.com/identity/v1/oauth2/token", returnUrl)
        {

        }


        /// <summary>
        /// Sets the sandbox base address on the first call and returns the cached value afterwards;
        /// the token argument plays no part.
        /// </summary>
        public override string GetApiEndpoint(AccessToken accessToken = null)
        {
            if (string.IsNullOrEmpty(_apiEndpoint))
            {
                _apiEndpoint = "https://api.sandbox.ebay.com";
            }

            return _apiEndpoint;
        }
    }

    public class EbayProductionClient : EbayClientBase
    {
        private string _apiEndpoint;
        public EbayProductionClient(string clientId, string clientSecret, string returnUrl) : base(clientId, clientSecret, "EbayProduction", "https://auth.ebay.com/oauth2/authorize", "https://api.ebay.com/identity/v1/oauth2/token", returnUrl)
        {

        }

        /// <summary>
        /// Same lazy caching as the sandbox client, but with the production base address.
        /// </summary>
        public override string GetApiEndpoint(AccessToken accessToken = null)
        {
            if (string.IsNullOrEmpty(_apiEndpoint))
            {
                _apiEndpoint = "https://api.ebay.com";
            }

            return _apiEndpoint;
        }
    }

    public abstract class EbayClientBase : OAuth2Client
    {
        private readonly string _label;

        protected EbayClientBase(string clientId, string clientSecret, string label, string authUrl, string tokenUrl, string returnUrl) : base(authUrl, tokenUrl, clientId, clientSecret)
        {
            DefaultScope = "https://api.ebay.com/oauth/api_scope/sell.account.readonly https://api.ebay.com/oauth/api_scope/buy.order.readonly https://api.ebay.com/oauth/api_scope/sell.account https://api.ebay.com/oauth/api_scope/sell.account.readonly https://api.ebay.com/oauth/api_scope/sell.finances https://api.ebay.com/oauth/api_scope/sell.payment.dispute https://api.ebay.com/oauth/api_scope/sell.reputation https://api.ebay.com/oauth/api_scope/sell.analytics.readonly";
            ScopeSeparator = " ";
            ReturnUrl = returnUrl;
            _label = label;
            SupportRefreshToken = true;
        }

        public override string ProviderName
        {
            get {
                return _label;
            }
        }

        public override string GetUserInfoUrl()
        {
            return base.GetUserInfoUrl();
        }

        /// <summary>
        /// Returns a UserInfo built from an empty string and an empty mapping; no request is sent.
        /// </summary>
        public override UserInfo GetUserInfo(AccessToken accessToken = null)
        {
            accessToken = GetSpecifiedTokenOrCurrent(accessToken);

            ApiDataMapping map = new ApiDataMapping();
            return new UserInfo("", map);
            
        }

        protected override void GetAccessToken()
        {
            // Throws ArgumentNullException before any request when no authorization code has been
            // received.
            if (string.IsNullOrEmpty(AuthorizationCode)) { throw new ArgumentNullException("Authorization Code Required"); }

            NameValueCollection col = new NameValueCollection();
            // redirect_uri is sent only when ReturnUrl is set; the form always carries the code
            // and the authorization_code grant type.
            if (!string.IsNullOrEmpty(ReturnUrl)) { col.Add("redirect_uri", ReturnUrl); }
            col.Add("code", AuthorizationCode);
            col.Add("grant_type",  "authorization_code");
            
            // Client credentials travel in a Basic Authorization header as base64 of "id:secret",
            // not in the form.
            RequestResult response = Post(AccessTokenUrl, col, new HttpAuthorization(AuthorizationType.Basic, OAuthUtility.ToBase64String("{0}:{1}", ApplicationId, ApplicationSecret)));
            
            // A response containing an error key yields an AccessToken wrapping ErrorResult
            // instead of throwing.
            if (response.ContainsKey("error"))
            {
                AccessToken = new AccessToken(new ErrorResult(response));
            }
            else
            {
                AccessToken = new OAuth2AccessToken(response);
            }
        }

        /// <summary>
        /// Refreshes without a redirect address by delegating to the two-argument overload.
        /// </summary>
        public override AccessToken RefreshToken(AccessToken accessToken = null)
        {
            return RefreshToken(accessToken, null);
        }

        public AccessToken RefreshToken(AccessToken accessToken, string returnUrl)
        {
            // The resolved token is cast to OAuth2AccessToken, so a token of any other type throws
            // InvalidCastException; its refresh token is sent with grant_type refresh_token.
            OAuth2AccessToken token = (OAuth2AccessToken)GetSpecifiedTokenOrCurrent(accessToken, true);

            // query parameters
            HttpParameterCollection parameters = new HttpParameterCollection();
            parameters.AddFormParameter("redirect_uri", returnUrl);
            parameters.AddFormParameter("grant_type", "refresh_token");
            parameters.AddFormParameter("refresh_token", token.RefreshToken);

            // make a POST request
            var response = Post(AccessTokenUrl, parameters, new HttpAuthorization(AuthorizationType.Basic, OAuthUtility.ToBase64String("{0}:{1}", ApplicationId, ApplicationSecret)));
            // The response becomes the new token as it is, and it is returned rather than stored
            // in AccessToken.
            return new OAuth2AccessToken(response);
        }

    }
}
