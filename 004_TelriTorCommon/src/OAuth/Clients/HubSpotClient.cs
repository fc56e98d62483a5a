/*
 * Configures an OAuth 2 client for the HubSpot authorization and token endpoints, using bearer
 * tokens, a fixed local return address and scopes joined by an encoded space. Revoking is switched
 * off, and RevokeToken returns null without calling the server. GetApiScopes supplies a fixed
 * table from display name to scope entry.
 */
using System.Collections.Generic;
using Nemiro.OAuth;
using Nemiro.OAuth.LoginForms;
using TelriTor.Common.Util;

namespace TelriTor.Common.OAuth.Clients
{
    public class HubSpotClient : OAuth2Client
    {
        private string _userAgent;

        public HubSpotClient(string clientId, string clientSecret) : base("https://app.hubspot.com/oauth/authorize", "https://api.hubapi.com/oauth/v1/token", clientId, clientSecret)
        {
            // Scopes are joined with %20, the URL-encoded space, so content and files become
            // "content%20files".
            ScopeSeparator = "%20";
            SupportGrantType = false;
            SupportRevokeToken = false;
            DoNotIncludeTokenInUrl = true;
            TokenType = "bearer";
            DoNotSupportScopes = false;
            // The return address is fixed to a local port by the constructor and is not taken from
            // any argument.
            ReturnUrl = "http://localhost:45669";
        }

        /// <summary>
        /// Backed by a plain field, so it is null until assigned.
        /// </summary>
        public override string UserAgent { get { return _userAgent; } set { _userAgent = value; } }
        public override string ProviderName
        {
            get { return "HubSpot"; }
        }

        public override string GetUserInfoUrl()
        {
            return base.GetUserInfoUrl();
        }

        /// <summary>
        /// Returns null without sending any request, so callers must handle a null result.
        /// </summary>
        public override RequestResult RevokeToken(AccessToken accessToken = null)
        {
            return null;
        }

        //https://developers.hubspot.com/docs/api/oauth-quickstart-guide#scopes
        public override Dictionary<string, string> GetApiScopes()
        {
            // Each value has the form "scope=description", with the scope name before the first
            // '='; Quotes and Landing Pages/Alerts both carry the e-commerce scope.
            return new Dictionary<string, string>
            {
                { "Content", "content=Create and manage landing pages and blog posts. Pulling in modules and page templates?" },
                { "Content Staging", "content-staging=Use a staging domain to preview unpublished changes to published landing pages and blog posts." },
                { "Files", "files=Upload and manage files and images." },
                { "Business Intelligence", "business-intelligence=Create and manage custom reports." },
                { "Quotes", "e-commerce=Access your Quotes data through the Quotes API." },
                { "Landing Pages/Alerts", "e-commerce=Push built-in HubDB-driven alert components to individual landing pages that already have one installed." },
                { "HubDB", "hubdb=Create, edit, and delete HubDB tables and their rows." },
                { "App Market Management", "oauth=Manage applications that you have listed in the private app marketplace of your own HubSpot account." },
                { "Website Pages Management", "p13n=Manage website pages and page templates." },
                { "Blog Posts Management", "timeline=Create custom timeline events for certain actions or information to HubSpot." },
            };
        }
    }
}
