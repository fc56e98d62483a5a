namespace TelriTor.OAuth
{
    /// <summary>
    /// A registered OAuth application: its id and secret, and optionally its authorize and return
    /// addresses (null leaves the connection's own).
    /// </summary>
    public class OAuthAppInfo
    {
        public OAuthAppInfo(string applicationId, string applicationSecret, string authorizeUrl, string returnUrl)
        {
            ApplicationId = applicationId;
            ApplicationSecret = applicationSecret;
            AuthorizeUrl = authorizeUrl;
            ReturnUrl = returnUrl;
        }

        public string ApplicationId { get; private set; }
        public string ApplicationSecret { get; private set; }
        public string AuthorizeUrl { get; private set; }
        public string ReturnUrl { get; private set; }
    }
}
