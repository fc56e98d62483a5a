/*
 * Configures an OAuth 2 client for the MailChimp login endpoints, with bearer tokens, no scopes
 * and no revocation. The account's API base address is not fixed. GetApiEndpoint fetches the
 * metadata document through GetUserInfo on first use, takes api_endpoint as Url, and caches it for
 * later calls.
 */
using Nemiro.OAuth;
using Nemiro.OAuth.LoginForms;

namespace TelriTor.Common.OAuth.Clients
{
    public class MailChimpClient : OAuth2Client
    {
        private string _apiEndpoint;

        public MailChimpClient(string clientId,string clientSecret)  : base("https://login.mailchimp.com/oauth2/authorize","https://login.mailchimp.com/oauth2/token",clientId,clientSecret)
        {
            SupportGrantType = true;
            SupportRevokeToken = false; 
            DoNotIncludeCredentialsInHeader = true;
            DoNotIncludeTokenInUrl = true;
            TokenType = "bearer";
            DoNotSupportScopes = true; 
        }

        public override string ProviderName
        {
            get {
                return "MailChimp";
            }
        }

        public override string GetUserInfoUrl()
        {
            return "https://login.mailchimp.com/oauth2/metadata";
        }

        public override UserInfo GetUserInfo(AccessToken accessToken = null)
        {
            accessToken = GetSpecifiedTokenOrCurrent(accessToken);

            // Sends a GET to the metadata URL with the resolved token.
            var response = Get(GetUserInfoUrl(), null, null, null, accessToken);

            ApiDataMapping map = new ApiDataMapping();

            // Maps user_id as a string Id, plus user_login, display_name and api_endpoint; the
            // endpoint lands in Url, which GetApiEndpoint reads.
            map.Add("Id", "user_id", typeof(string));
            map.Add("Username", "user_login");
            map.Add("DisplayName", "display_name");
            map.Add("Url", "api_endpoint");

            return new UserInfo(response, map);
        }

        protected override void GetAccessToken()
        {
            // A local return address is filled in only when none is set, and this happens before
            // the base class performs the exchange.
            if (string.IsNullOrEmpty(ReturnUrl))
            {
                ReturnUrl = "http://localhost:45642";
            }
            base.GetAccessToken();
        }

        public override string GetApiEndpoint(AccessToken accessToken = null)
        {
            if (string.IsNullOrEmpty(_apiEndpoint))
            {
                // Only a call made while the cache is empty sends a request; once cached, any
                // token passed later has no effect.
                _apiEndpoint = GetUserInfo(accessToken).Url;
            }
            return _apiEndpoint;
        }
        public override RequestResult RevokeToken(AccessToken accessToken = null)
        {
            return null;
        }

    }

    

}
