/*
 * Wraps the Nemiro.OAuth base clients so a connection can run OAuth 1.0 or 2.0 against any
 * provider from its URLs and keys alone. Each constructor passes its arguments unchanged to the
 * base class.
 */
using Nemiro.OAuth;

namespace TelriTor.OAuth
{
    public class OAuthCustomClient : OAuthClient
    {
        public OAuthCustomClient(string requestTokenUrl, string authorizeUrl, 
            string accessTokenUrl, string consumerKey, string consumerSecret, 
            string signatureMethod = "HMAC-SHA1", string callback = "") 
            : base(requestTokenUrl, authorizeUrl,accessTokenUrl, consumerKey, consumerSecret, signatureMethod, callback)
        {
        }

        /// <summary>
        /// The OAuth 1.0 client always reports the fixed name Custom, while the 2.0 client below
        /// reports whatever name its caller passed.
        /// </summary>
        public override string ProviderName { get { return "Custom"; } }
    }

    /// <summary>
    /// OAuth 2.0 client for any provider, driven only by the connection's URLs and settings.
    /// </summary>
    public class OAuth2CustomClient : OAuth2Client
    {
        private readonly string _providerName;

        public OAuth2CustomClient(string authorizeUrl, string accessTokenUrl, string clientId, string clientSecret, string grantType, string providerName = "Custom")
            : base(authorizeUrl, accessTokenUrl, clientId, clientSecret, grantType)
        {
            _providerName = providerName;
            // Set after the base constructor has run, so refresh tokens are enabled on every
            // instance, whatever the provider.
            SupportRefreshToken = true;
        }

        public override string ProviderName { get { return _providerName; } }
    }
}
