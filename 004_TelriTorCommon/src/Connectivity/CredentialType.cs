/*
 * Credential schemes, each with a Description for display. Notset (0) is the default.
 */
using System.ComponentModel;

namespace TelriTor.Common.Connectivity
{
    public enum CredentialType
    {
        [Description("Not set")]
        Notset,
        /// <summary>
        /// Only Windows uses the current user's credentials. Basic, NTLM, Kerberos, SoapWss and
        /// Digest take a user ID and password according to their descriptions, and NTLM and
        /// Kerberos also take a domain.
        /// </summary>
        [Description("Default Windows Credentials - Current User Credentials")]
        Windows,
        [Description("Basic - UserID/Password")]
        Basic,
        [Description("NTLM - UserID/Password/Domain")]
        NTLM,
        [Description("Kerberos - UserID/Password/Domain")]
        Kerberos,
        [Description("SOAP WSS - UserID/Password in SOAP Body")]
        SoapWss,
        [Description("Static Token / API Key")]
        Token,
        [Description("Dynamic Token - Two Step Auth (i.e. Login to get token)")]
        TokenDynamic,
        [Description("JWT Token (HS256 algo - RFC 7519)")]
        TokenJwt,
        [Description("HMAC / Hash Signature (i.e. Request Hashing using Key / Password)")]
        HashSignature,
        [Description("Digest - UserID/Password (WITHOUT PARAMETER in URL)")]
        Digest,
        /// <summary>
        /// Per its Description, the credentials go into the request body by replacing the
        /// [$password$] and [$userid$] placeholders.
        /// </summary>
        [Description("Credentials in Body (Replace [$password$] and [$userid$])")]
        PlaceholderAuth,
        [Description("Hawk Authentication")]
         Hawk
    }
}
