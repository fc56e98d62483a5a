using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Nemiro.OAuth.Clients;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace TelriTor.Common.OAuth.Clients
{
    /// <summary>
    /// Reads RSA private keys from PEM text and signs with them (service account and JWT keys).
    /// </summary>
    public static class GoogleClientHelper
    {
        /// <summary>
        /// Decodes the base64 body of a PEM text (the BEGIN/END lines are dropped). With pkcs8 true
        /// the body is a PKCS#8 key and the PKCS#1 RSA key inside it is returned.
        /// </summary>
        public static byte[] ConvertFromPem(string pem, bool pkcs8)
        {
            string body = Regex.Replace(pem, "-----[^-]*-----", string.Empty);
            body = Regex.Replace(body, "\\s", string.Empty);
            byte[] der = Convert.FromBase64String(body);
            if (!pkcs8) return der;
            return PrivateKeyInfo.GetInstance(Asn1Object.FromByteArray(der)).ParsePrivateKey().GetDerEncoded();
        }

        /// <summary>
        /// Signs data (UTF-8) with the PKCS#8 RSA key in the PEM text; algo as in
        /// JwtClient.GetAlgoForRSA (e.g. RS256 for SHA-256). Throws when the text is no PKCS#8 key.
        /// </summary>
        public static byte[] SignWithPrivateKey(string data, string pem, string algo)
        {
            var key = RsaPrivateKeyStructure.GetInstance(ConvertFromPem(pem, true));
            var keyParams = new RsaPrivateCrtKeyParameters(key.Modulus, key.PublicExponent, key.PrivateExponent,
                key.Prime1, key.Prime2, key.Exponent1, key.Exponent2, key.Coefficient);
            using (RSA rsa = DotNetUtilities.ToRSA(keyParams))
            {
                var hash = new HashAlgorithmName(JwtClient.GetAlgoForRSA(algo));
                return rsa.SignData(Encoding.UTF8.GetBytes(data), hash, RSASignaturePadding.Pkcs1);
            }
        }
    }
}
