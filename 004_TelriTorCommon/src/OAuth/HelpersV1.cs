/*
 * Builds an OAuth 1.0 signed URL. GetOAuthUrl reads the URL's query into QueryParameter pairs and
 * adds the oauth_* parameters, or lets AddRequiredParametersFunction add them. It then sorts the
 * pairs and encodes them with UrlEncode, builds the signature base and the key, and signs them
 * with Sign. The result is the normalised URL followed by the sorted query and the signature.
 * Every property is read during each call, so set them before calling GetOAuthUrl.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Web;
using Nemiro.OAuth.LoginForms;
using Nemiro.OAuth;

namespace TelriTor.Common.OAuth
{
    /// <summary>
    /// One name/value pair of a request's parameters.
    /// </summary>
    public class QueryParameter
    {
        /// <summary>
        /// Stores name and value as given; a null value later encodes as an empty string through
        /// UrlEncode.
        /// </summary>
        public QueryParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>
    /// Signs a URL the OAuth 1.0 way: the query parameters and the oauth_* parameters are sorted,
    /// signed, and returned as the URL's query with the signature added. Every oauth_* key name can
    /// be replaced (an empty name leaves that parameter out), and the signature base, the key and
    /// the added parameters can be replaced by functions.
    /// </summary>
    public class OAuthSignatureHelper
    {
        /// <summary>
        /// A null custom name keeps the standard oauth_* name through KeyName; oauth_token has no
        /// such property and keeps its standard name.
        /// </summary>
        public string OAuthVersionKeyCustom { get; set; }
        public string OAuthNonceKeyCustom { get; set; }
        public string OAuthTimestampKeyCustom { get; set; }
        public string OAuthSignatureMethodKeyCustom { get; set; }
        public string OAuthConsumerKeyKeyCustom { get; set; }
        public string OAuthCallbackKeyCustom { get; set; }
        public string OAuthSignatureKeyCustom { get; set; }

        /// <summary>
        /// Sort parameter names and values by ordinal (byte) order instead of culture order.
        /// </summary>
        public bool EnableBinarySort { get; set; }

        /// <summary>
        /// Escape the UTF-8 bytes of each character instead of the character code.
        /// </summary>
        public bool UseUtf8 { get; set; }

        /// <summary>
        /// When null, each default step runs; GetSignatureBaseFunction receives the method already
        /// upper-cased.
        /// </summary>
        public GetSignatureBaseDelegate GetSignatureBaseFunction { get; set; }
        public GetSignatureKeyDelegate GetSignatureKeyFunction { get; set; }
        public Action<List<QueryParameter>> AddRequiredParametersFunction { get; set; }

        /// <summary>
        /// Every character outside this set is percent-encoded.
        /// </summary>
        private const string UnreservedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~";

        /// <summary>
        /// Only null falls back to the standard name; an empty string is returned as is.
        /// </summary>
        private static string KeyName(string custom, string standard)
        {
            return custom ?? standard;
        }

        /// <summary>
        /// RFC 3986 escaping with upper-case hex, e.g. "a b/c" gives "a%20b%2Fc".
        /// </summary>
        public string UrlEncode(string value)
        {
            // A null secret or value becomes an empty string here, so a null token secret yields a
            // key ending in '&'.
            if (value == null) return string.Empty;
            var sb = new StringBuilder();
            foreach (char c in value)
            {
                // With UseUtf8 off, 'é' (code 233) is written as %E9; with it on, its UTF-8 bytes
                // give %C3%A9.
                if (UnreservedChars.IndexOf(c) != -1)
                    sb.Append(c);
                else if (UseUtf8)
                    foreach (byte b in Encoding.UTF8.GetBytes(c.ToString())) sb.AppendFormat("%{0:X2}", b);
                else
                    sb.AppendFormat("%{0:X2}", (int)c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the URL (without its query) followed by the sorted parameters and the signature.
        /// The token and callback are added only when not empty.
        /// </summary>
        public string GetOAuthUrl(string url, string consumerKey, string consumerSecret, string method, string token, string tokenSecret, SignatureTypes signatureType, string callback)
        {
            // new Uri throws for a relative or malformed URL, so url must be absolute.
            var uri = new Uri(url);
            var parameters = new List<QueryParameter>();
            // A URL without a query, or a doubled '&', gives empty pieces, which are skipped; a
            // piece without '=' gets an empty value, so "?a=1&&b" gives (a,1) and (b,"").
            foreach (string pair in uri.Query.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0) continue;
                int i = pair.IndexOf('=');
                string name = i < 0 ? pair : pair.Substring(0, i);
                string val = i < 0 ? string.Empty : pair.Substring(i + 1);
                // '+' is read as a space before unescaping, so "x=a+b" gives the value "a b",
                // which UrlEncode later writes as a%20b.
                parameters.Add(new QueryParameter(Uri.UnescapeDataString(name), Uri.UnescapeDataString(val.Replace("+", "%20"))));
            }

            // A custom function gets the list already holding the query's pairs and must add every
            // oauth_* parameter itself, since none of the defaults below are added.
            if (AddRequiredParametersFunction != null)
            {
                AddRequiredParametersFunction(parameters);
            }
            else
            {
                AddParameter(parameters, KeyName(OAuthVersionKeyCustom, "oauth_version"), "1.0");
                // The nonce is 32 hex digits of a new GUID, without dashes, and is new on every
                // call.
                AddParameter(parameters, KeyName(OAuthNonceKeyCustom, "oauth_nonce"), Guid.NewGuid().ToString("N"));
                // Whole seconds since the Unix epoch in UTC; the cast drops the fraction.
                AddParameter(parameters, KeyName(OAuthTimestampKeyCustom, "oauth_timestamp"), ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture));
                AddParameter(parameters, KeyName(OAuthSignatureMethodKeyCustom, "oauth_signature_method"), GetSignatureMethodName(signatureType));
                AddParameter(parameters, KeyName(OAuthConsumerKeyKeyCustom, "oauth_consumer_key"), consumerKey);
                if (!string.IsNullOrEmpty(token)) AddParameter(parameters, "oauth_token", token);
                if (!string.IsNullOrEmpty(callback)) AddParameter(parameters, KeyName(OAuthCallbackKeyCustom, "oauth_callback"), callback);
            }

            // Pairs sort by name, then by value for equal names, so a=2&a=1 becomes a=1&a=2;
            // ordinal order puts 'Z' before 'a', which culture order may not.
            StringComparison cmp = EnableBinarySort ? StringComparison.Ordinal : StringComparison.CurrentCulture;
            parameters.Sort((a, b) => a.Name == b.Name ? string.Compare(a.Value, b.Value, cmp) : string.Compare(a.Name, b.Name, cmp));
            // Sorting is on the unescaped names and values; with no pairs this string is empty.
            string normalizedParams = string.Join("&", parameters.Select(p => UrlEncode(p.Name) + "=" + UrlEncode(p.Value)).ToArray());

            string normalizedUrl = uri.Scheme + "://" + uri.Host + (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;

            // The default base encodes the already-encoded params once more, so a space that
            // became %20 appears as %2520.
            string signatureBase = GetSignatureBaseFunction != null
                ? GetSignatureBaseFunction(method.ToUpperInvariant(), normalizedUrl, normalizedParams)
                : method.ToUpperInvariant() + "&" + UrlEncode(normalizedUrl) + "&" + UrlEncode(normalizedParams);
            // The default key is the encoded consumer secret, '&', and the encoded token secret.
            string key = GetSignatureKeyFunction != null
                ? GetSignatureKeyFunction(consumerSecret, tokenSecret)
                : UrlEncode(consumerSecret) + "&" + UrlEncode(tokenSecret);

            // Sign throws NotSupportedException for the RSA types, so those fail only here, after
            // the parameters are built.
            string signature = Sign(signatureBase, key, signatureType);
            // The Base64 signature is encoded again for the query, so '+' and '/' become %2B and
            // %2F; the '&' before it is added only when other parameters exist.
            return normalizedUrl + "?" + normalizedParams + (normalizedParams.Length > 0 ? "&" : "") + KeyName(OAuthSignatureKeyCustom, "oauth_signature") + "=" + UrlEncode(signature);
        }

        /// <summary>
        /// Skips null or empty names, so an empty custom key name leaves that parameter out.
        /// </summary>
        private static void AddParameter(List<QueryParameter> parameters, string name, string value)
        {
            if (!string.IsNullOrEmpty(name)) parameters.Add(new QueryParameter(name, value));
        }

        /// <summary>
        /// HMACSHA1 and any value not listed fall to "HMAC-SHA1".
        /// </summary>
        private static string GetSignatureMethodName(SignatureTypes signatureType)
        {
            switch (signatureType)
            {
                case SignatureTypes.HMACSHA256: return "HMAC-SHA256";
                case SignatureTypes.HMACSHA512: return "HMAC-SHA512";
                case SignatureTypes.PLAINTEXT: return "PLAINTEXT";
                case SignatureTypes.RSASHA1: return "RSA-SHA1";
                case SignatureTypes.RSASHA256: return "RSA-SHA256";
                case SignatureTypes.RSASHA512: return "RSA-SHA512";
                default: return "HMAC-SHA1";
            }
        }

        /// <summary>
        /// PLAINTEXT returns the key itself; the HMAC types hash the UTF-8 base with the UTF-8 key
        /// and return Base64.
        /// </summary>
        private static string Sign(string signatureBase, string key, SignatureTypes signatureType)
        {
            byte[] data = Encoding.UTF8.GetBytes(signatureBase);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            switch (signatureType)
            {
                case SignatureTypes.PLAINTEXT:
                    return key;
                case SignatureTypes.HMACSHA1:
                    using (var h = new HMACSHA1(keyBytes)) return Convert.ToBase64String(h.ComputeHash(data));
                case SignatureTypes.HMACSHA256:
                    using (var h = new HMACSHA256(keyBytes)) return Convert.ToBase64String(h.ComputeHash(data));
                case SignatureTypes.HMACSHA512:
                    using (var h = new HMACSHA512(keyBytes)) return Convert.ToBase64String(h.ComputeHash(data));
                default:
                    throw new NotSupportedException("Signature type " + signatureType + " needs a private key and is not supported for URL signing.");
            }
        }
    }
}
