using System.Security.Cryptography;

namespace TelriTor.Common.OAuth
{
    /// <summary>
    /// A function which creates the OAuth signature base
    /// </summary>
    /// <param name="method">The HTTP method of the request</param>
    /// <param name="normalizedUrl">The normalised url of the request</param>
    /// <param name="normalizedPara">The normalised list of Http pamarters</param>
    public delegate string GetSignatureBaseDelegate(string method, string normalizedUrl, string normalizedPara);
    /// <summary>
    /// Builds the signing key from the consumer secret and the token secret.
    /// </summary>
    public delegate string GetSignatureKeyDelegate(string consumerSecret, string tokenSecret);
    /// <summary>
    /// Takes the code, the code verifier and the redirect URI, and returns a string.
    /// </summary>
    public delegate string PerformCodeExchangeDelegate(string code, string codeVerifier, string redirectURI);
}
