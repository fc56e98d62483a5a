namespace TelriTor.Crm
{
    /// <summary>
    /// Connection-string names shared by the CRM connections.
    /// </summary>
    public static class CommonProps
    {
        /// <summary>
        /// These values are the keys written into stored connection strings. Some differ from their
        /// constant names, such as AuthUrl and RedirectUrl. Changing a value stops older strings
        /// from being read.
        /// </summary>
        public const string AuthType = "AuthType";
        public const string SecurityToken = "SecurityToken";
        public const string ApiVersion = "ApiVersion";
        public const string InstanceUrl = "InstanceUrl";
        public const string OAuthAuthorizeEndpoint = "AuthUrl";
        public const string OAuthRedirectUrl = "RedirectUrl";
        public const string OAuthEnablePkceCode = "EnablePkceCodeVerifier";
        public const string OAuthScopes = "Scopes";
        public const string OAuthRefreshToken = "RefreshToken";
        public const string OAuthAccessToken = "AccessToken";
    }
}
