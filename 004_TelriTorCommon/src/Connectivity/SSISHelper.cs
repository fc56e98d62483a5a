namespace TelriTor.Common.Ssis
{
    /// <summary>
    /// Defaults shared by the SSIS connections.
    /// </summary>
    public static class SSISHelper
    {
        /// <summary>
        /// Prefix of the Authorization header value when AuthScheme is not set (see
        /// HttpConnectionBase.PROP_AUTH_PREFIX_DESC).
        /// </summary>
        public const string DEFAULT_AUTH_SCHEME = "Bearer";

        /// <summary>
        /// The characters that make a path a pattern.
        /// </summary>
        public static class DirectoryPathInfo
        {
            public static readonly char[] WildcardChars = FileHelper.ANY_WILDCARD.ToCharArray();
        }
    }
}
