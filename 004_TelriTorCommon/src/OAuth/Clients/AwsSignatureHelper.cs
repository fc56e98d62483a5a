using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TelriTor.Common.OAuth.Clients
{
    /// <summary>
    /// AWS Signature Version 4 for one request.
    /// </summary>
    public static class AwsSignatureHelper
    {
        /// <summary>
        /// Adds x-amz-date (and for s3 x-amz-content-sha256, with a session token
        /// x-amz-security-token) to headers, signs the host and all headers, and returns the
        /// Authorization value. Service and region left empty are read from a host such as
        /// "s3.us-west-2.amazonaws.com" (default region us-east-1). With createBodyAsParams the form
        /// body is signed as query parameters; a multipart or unsigned body is signed as
        /// UNSIGNED-PAYLOAD. uriParams gets the canonical query string.
        /// </summary>
        public static string GetAwsAuthV4(string accessKey, string secretKey, string url, string method, out string uriParams,
            NameValueCollection headers, string body, string sessionToken, bool createBodyAsParams, string service,
            string payloadHash, bool unsignedPayload, bool isMultiPart, string region)
        {
            // Service and region are filled in before anything else, because the scope and the
            // signing key both depend on them.
            var uri = new Uri(url);
            // Example: host "s3.us-west-2.amazonaws.com" gives service "s3" and region
            // "us-west-2".
            ReadServiceAndRegion(uri.Host, ref service, ref region);

            var query = ParsePairs(uri.Query.TrimStart('?'));
            // The form body moves into the query. It is cleared, so the payload hash below is the
            // hash of an empty string.
            if (createBodyAsParams && !string.IsNullOrEmpty(body))
            {
                query.AddRange(ParsePairs(body));
                body = string.Empty;
            }
            // Pairs are sorted by their escaped "name=value" text, ordinally. Example: "b=2&a=1"
            // gives "a=1&b=2". Duplicate names are kept.
            uriParams = string.Join("&", query.Select(p => Escape(p.Key) + "=" + Escape(p.Value))
                .OrderBy(s => s, StringComparer.Ordinal));

            // A payloadHash the caller passes is used as it is, unless the payload is unsigned or
            // multipart.
            if (unsignedPayload || isMultiPart)
                payloadHash = "UNSIGNED-PAYLOAD";
            else if (string.IsNullOrEmpty(payloadHash))
                payloadHash = Hex(Sha256(Encoding.UTF8.GetBytes(body ?? string.Empty)));

            // Both stamps come from one reading of the clock, so the date and the scope agree even
            // across midnight.
            DateTime now = DateTime.UtcNow;
            string amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            string dateStamp = now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            headers["x-amz-date"] = amzDate;
            // The headers are added before the signed set is built, so they get signed too.
            if (service == "s3") headers["x-amz-content-sha256"] = payloadHash;
            if (!string.IsNullOrEmpty(sessionToken)) headers["x-amz-security-token"] = sessionToken;

            var signed = new SortedDictionary<string, string>(StringComparer.Ordinal);
            // The host is added first, so a header named "host" in headers replaces it.
            signed["host"] = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
            // Names are lowercased, so of two names that differ only in case, the later one wins.
            // Values are trimmed and runs of spaces are collapsed: "a  b " gives "a b".
            foreach (string key in headers.AllKeys)
                signed[key.ToLowerInvariant()] = string.Join(" ", (headers[key] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            string signedHeaders = string.Join(";", signed.Keys);
            string canonicalHeaders = string.Concat(signed.Select(h => h.Key + ":" + h.Value + "\n"));

            string path = string.IsNullOrEmpty(uri.AbsolutePath) ? "/" : uri.AbsolutePath;
            // AbsolutePath is already escaped, so non-s3 path segments get escaped a second time.
            // The s3 path is used as it is.
            if (service != "s3")
                path = string.Join("/", path.Split('/').Select(Uri.EscapeDataString));

            string canonicalRequest = method.ToUpperInvariant() + "\n" + path + "\n" + uriParams + "\n" + canonicalHeaders + "\n" + signedHeaders + "\n" + payloadHash;
            string scope = dateStamp + "/" + region + "/" + service + "/aws4_request";
            string stringToSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n" + Hex(Sha256(Encoding.UTF8.GetBytes(canonicalRequest)));

            // The key is derived in the order date, region, service, "aws4_request". Any other
            // order gives a different signature.
            byte[] key2 = Hmac(Encoding.UTF8.GetBytes("AWS4" + secretKey), dateStamp);
            key2 = Hmac(key2, region);
            key2 = Hmac(key2, service);
            key2 = Hmac(key2, "aws4_request");
            string signature = Hex(Hmac(key2, stringToSign));

            return "AWS4-HMAC-SHA256 Credential=" + accessKey + "/" + scope + ", SignedHeaders=" + signedHeaders + ", Signature=" + signature;
        }

        private static void ReadServiceAndRegion(string host, ref string service, ref string region)
        {
            string[] parts = host.ToLowerInvariant().Split('.');
            int aws = Array.IndexOf(parts, "amazonaws");
            // Matches region labels such as "us-west-2" or "us-gov-west-1".
            int regionAt = Array.FindIndex(parts, p => System.Text.RegularExpressions.Regex.IsMatch(p, "^[a-z]{2}(-gov)?-[a-z]+-[0-9]$"));
            if (string.IsNullOrEmpty(service))
            {
                // The service is the label just before the region, or else the label before
                // "amazonaws". If neither is found, it stays empty.
                if (regionAt >= 1) service = parts[regionAt - 1];
                else if (aws >= 1) service = parts[aws - 1];
            }
            if (string.IsNullOrEmpty(region))
                region = regionAt >= 0 ? parts[regionAt] : "us-east-1";
        }

        /// <summary>
        /// Empty pairs are skipped, and a pair without "=" gets an empty value. "+" is read as a
        /// space before unescaping: "a+b=1" gives ("a b", "1").
        /// </summary>
        private static List<KeyValuePair<string, string>> ParsePairs(string text)
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int i = pair.IndexOf('=');
                string name = i < 0 ? pair : pair.Substring(0, i);
                string value = i < 0 ? string.Empty : pair.Substring(i + 1);
                list.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(name.Replace("+", "%20")), Uri.UnescapeDataString(value.Replace("+", "%20"))));
            }
            return list;
        }

        private static string Escape(string value)
        {
            return Uri.EscapeDataString(value);
        }

        private static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create()) return sha.ComputeHash(data);
        }

        private static byte[] Hmac(byte[] key, string data)
        {
            using (var h = new HMACSHA256(key)) return h.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        private static string Hex(byte[] data)
        {
            return string.Concat(data.Select(b => b.ToString("x2")));
        }
    }
}
