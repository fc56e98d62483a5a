/*
 * Lists OAuth signature methods; OAuthSignatureHelper signs only the HMAC ones and PLAINTEXT.
 */
using System.Security.Cryptography;

namespace TelriTor.Common.OAuth
{
    public enum SignatureTypes
    {
        HMACSHA1,
        HMACSHA256,
        PLAINTEXT,
        RSASHA1,
		RSASHA256,
        HMACSHA512,
		RSASHA512
    }
}
