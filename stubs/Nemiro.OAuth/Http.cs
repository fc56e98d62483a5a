// Stand-in for the Nemiro.OAuth library (HTTP helpers and errors), which no registry serves here.
// Requests go through System.Net.WebRequest.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Nemiro.OAuth
{
    public enum AuthorizationType
    {
        Basic
    }

    /// <summary>
    /// The value of an Authorization header, e.g. "Basic xxx".
    /// </summary>
    public class HttpAuthorization
    {
        public HttpAuthorization(AuthorizationType type, string value)
        {
            AuthorizationType = type;
            Value = value;
        }

        public AuthorizationType AuthorizationType { get; private set; }
        public string Value { get; private set; }

        public override string ToString()
        {
            return AuthorizationType + " " + Value;
        }
    }

    /// <summary>
    /// Name/value pairs sent in a query string or a form body.
    /// </summary>
    public class HttpParameterCollection : List<KeyValuePair<string, string>>
    {
        public void AddFormParameter(string name, string value)
        {
            Add(new KeyValuePair<string, string>(name, value));
        }

        public static implicit operator HttpParameterCollection(NameValueCollection values)
        {
            if (values == null) return null;
            var result = new HttpParameterCollection();
            foreach (string key in values.AllKeys)
                result.AddFormParameter(key, values[key]);
            return result;
        }

        /// <summary>
        /// Pairs as "a=1&amp;b=2", both sides escaped; a null value is sent as empty.
        /// </summary>
        public string ToQueryString()
        {
            return string.Join("&", this.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        public string ToJson()
        {
            var obj = new JObject();
            foreach (var p in this) obj[p.Key] = p.Value;
            return obj.ToString(Newtonsoft.Json.Formatting.None);
        }
    }

    /// <summary>
    /// What a URL-modifying function gets: it may change Url and RequestData.
    /// </summary>
    public class ModifyUrlArgs
    {
        public OAuthAuthorization Authorization { get; set; }
        public string Method { get; set; }
        public string Url { get; set; }
        public string RequestData { get; set; }
        public AccessToken Token { get; set; }
    }

    /// <summary>
    /// A request failed; RequestResult holds the response.
    /// </summary>
    public class RequestException : Exception
    {
        public RequestException(RequestResult result)
            : base("The request failed with status " + result.StatusCode + ": " + result.Source)
        {
            RequestResult = result;
        }

        public RequestResult RequestResult { get; private set; }
    }

    /// <summary>
    /// The token endpoint answered without a token.
    /// </summary>
    public class AccessTokenException : Exception
    {
        public AccessTokenException(string message, string contentType) : base(message)
        {
            ContentType = contentType;
        }

        public string ContentType { get; private set; }
    }

    public static class OAuthUtility
    {
        /// <summary>
        /// Called after each response with the request, the response and the body sent. A stream
        /// it returns holds the response body, which it has read.
        /// </summary>
        public static Func<WebRequest, WebResponse, string, Stream> LogRequestResponse;

        /// <summary>
        /// When set, every OAuth 1.0 signature uses this timestamp instead of the current time.
        /// </summary>
        public static string TimeStampForTesting { get; set; }

        /// <summary>
        /// When set, every OAuth 1.0 signature uses this nonce instead of a random one.
        /// </summary>
        public static string RandomKeyForTesting { get; set; }

        public static string ToBase64String(string format, params object[] args)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format(format, args)));
        }

        /// <summary>
        /// Base64url text (no padding) of length random bytes.
        /// </summary>
        public static string RandomDataBase64url(int length)
        {
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            return Base64Url(bytes);
        }

        public static string GetRandomCodeVerifier(int length)
        {
            return RandomDataBase64url(length);
        }

        /// <summary>
        /// The PKCE S256 challenge: base64url of the SHA-256 of the verifier.
        /// </summary>
        public static string GetCodeChallange(string codeVerifier)
        {
            using (var sha = SHA256.Create())
                return Base64Url(sha.ComputeHash(Encoding.ASCII.GetBytes(codeVerifier)));
        }

        public static void AddUrlParamsToList(Uri uri, NameValueCollection list)
        {
            var values = UniValue.Parse(uri.Query.TrimStart('?')).Token as JObject;
            if (values == null) return;
            foreach (var p in values.Properties()) list.Add(p.Name, (string)p.Value);
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).Replace('+', '-').Replace('/', '_').TrimEnd('=');
        }

        /// <summary>
        /// Sends one request. GET sends the parameters in the query, other methods in the body (as
        /// JSON when contentType says so). A status of 400 or more throws RequestException.
        /// </summary>
        internal static RequestResult ExecuteRequest(OAuthBase client, string method, string endpoint, HttpParameterCollection parameters, HttpAuthorization authorization, NameValueCollection headers, string contentType, AccessToken accessToken)
        {
            string url = endpoint;
            string body = null;
            string authHeader = authorization == null ? null : authorization.ToString();
            var query = new HttpParameterCollection();
            var c2 = client as OAuth2Client;
            if (accessToken != (string)null && accessToken.HasValue && authHeader == null && !(client is OAuthClient))
            {
                if (c2 != null && !c2.DoNotIncludeTokenInUrl)
                    query.AddFormParameter("access_token", accessToken.Value);
                else
                    authHeader = (string.IsNullOrEmpty(client.TokenType) ? "Bearer" : client.TokenType) + " " + accessToken.Value;
            }
            if (method == "GET" && parameters != null) query.AddRange(parameters);
            if (query.Count > 0) url += (url.Contains("?") ? "&" : "?") + query.ToQueryString();
            if (method != "GET" && parameters != null)
            {
                if (string.IsNullOrEmpty(contentType)) contentType = "application/x-www-form-urlencoded";
                body = contentType.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0 ? parameters.ToJson() : parameters.ToQueryString();
            }

            var oauth1 = client as OAuthClient;
            if (oauth1 != null && accessToken != (string)null && accessToken.HasValue && authorization == null)
            {
                oauth1.Authorization.Token = accessToken.Value;
                oauth1.Authorization.UpdateStamp();
                authHeader = oauth1.Authorization.BuildAndGetAuthorization(method, url, contentType, method == "GET" ? null : parameters);
            }

            WebRequest request = client.CreateWebRequestFunction != null ? client.CreateWebRequestFunction(url) : WebRequest.Create(url);
            request.Method = method;
            var http = request as HttpWebRequest;
            if (http != null && !string.IsNullOrEmpty(client.UserAgent)) http.UserAgent = client.UserAgent;
            if (headers != null)
            {
                foreach (string key in headers.AllKeys)
                {
                    if (http != null && key.Equals("Accept", StringComparison.OrdinalIgnoreCase)) http.Accept = headers[key];
                    else if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = headers[key];
                    else request.Headers[key] = headers[key];
                }
            }
            if (authHeader != null) request.Headers["Authorization"] = authHeader;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = contentType;
                request.ContentLength = bytes.Length;
                using (var stm = request.GetRequestStream()) stm.Write(bytes, 0, bytes.Length);
            }

            WebResponse response;
            try
            {
                response = request.GetResponse();
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                response = ex.Response;
            }

            using (response)
            {
                Stream logged = LogRequestResponse == null ? null : LogRequestResponse(request, response, body);
                if (logged != null && logged.CanSeek) logged.Position = 0;
                string text;
                using (var reader = new StreamReader(logged ?? response.GetResponseStream()))
                    text = reader.ReadToEnd();
                var httpResponse = response as HttpWebResponse;
                int status = httpResponse == null ? 200 : (int)httpResponse.StatusCode;
                var result = new RequestResult(status, response.ContentType, text);
                if (status >= 400) throw new RequestException(result);
                return result;
            }
        }
    }
}
