using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;

namespace TelriTor.Common
{
    /// <summary>
    /// HTTP helpers: building and sending requests from an HttpRequestInfo, headers, query strings,
    /// cookies, retries and error text.
    /// </summary>
    public static class WebUtil
    {

        /// <summary>
        /// Sends the request described by info to info.RequestUrl and returns the response text.
        /// </summary>
        public static string GetResponseText(HttpRequestInfo info)
        {
            return GetResponseText(FileValueAccessMode.DirectPath, info.RequestUrl, "", "", null, null, info);
        }

        /// <summary>
        /// Sends the request described by info to url (always as a web request) and returns the
        /// response text.
        /// </summary>
        public static string GetResponseText(string url, HttpRequestInfo info)
        {
            using (TextReader reader = GetWebResponseTextStream(null, null, info, null, url))
                return reader.ReadToEnd();
        }

        #region Dates

        /// <summary>
        /// Seconds (or milliseconds) since 1970-01-01 UTC; local times are converted to UTC first.
        /// </summary>
        public static long DateTimeToUnixEpochTimestamp(DateTime dt, bool milliseconds = false)
        {
            if (dt.Kind == DateTimeKind.Local) dt = dt.ToUniversalTime();
            TimeSpan span = dt - new DateTime(1970, 1, 1);
            return milliseconds ? (long)span.TotalMilliseconds : (long)span.TotalSeconds;
        }

        /// <summary>
        /// { expiry, issued } as epoch seconds, issued being now.
        /// </summary>
        public static int[] GetExpiryAndIssueDate(int expiresInSec)
        {
            int issued = (int)DateTimeToUnixEpochTimestamp(DateTime.UtcNow);
            return new[] { issued + expiresInSec, issued };
        }

        /// <summary>
        /// The HTTP status of a response; 0 for a response that is not HTTP.
        /// </summary>
        public static HttpStatusCode GetResponseStatusCode(WebResponse response)
        {
            return (response as HttpWebResponse)?.StatusCode ?? 0;
        }

        /// <summary>
        /// Epoch values past the year 9999 in seconds (more than 11 digits) are taken as milliseconds.
        /// </summary>
        public static bool IsUnixTimestampInMilliseconds(long timestamp)
        {
            return Math.Abs(timestamp) > 253402300799L;
        }

        /// <summary>
        /// The UTC time of an epoch value in seconds.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long timestamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp);
        }

        /// <summary>
        /// The UTC time of an epoch value in milliseconds.
        /// </summary>
        public static DateTime UnixTimeStampToDateTimeMilliSec(long timestamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(timestamp);
        }

        #endregion

        #region Encoding and URLs

        public static string HtmlEncode(string value)
        {
            return WebUtility.HtmlEncode(value);
        }

        /// <summary>
        /// Form encoding (space as '+') by default; otherwise RFC 3986 (space as %20).
        /// </summary>
        public static string UrlEncode(string value, bool usePlusForSpace = true)
        {
            if (value == null) return null;
            return usePlusForSpace ? HttpUtility.UrlEncode(value) : Uri.EscapeDataString(value);
        }

        public static string UrlDecode(string value)
        {
            return HttpUtility.UrlDecode(value);
        }

        /// <summary>
        /// Form-encodes each name and value of a body such as "a=x y&amp;b=1" (gives "a=x+y&amp;b=1").
        /// </summary>
        public static string EncodePostData(string data)
        {
            return string.Join("&", data.Split('&').Select(pair =>
            {
                int i = pair.IndexOf('=');
                return i < 0 ? HttpUtility.UrlEncode(pair) : HttpUtility.UrlEncode(pair.Substring(0, i)) + "=" + HttpUtility.UrlEncode(pair.Substring(i + 1));
            }).ToArray());
        }

        /// <summary>
        /// The text with its HTML character references decoded; with nbspAsSpace a non-breaking
        /// space (&amp;nbsp;) becomes a plain space.
        /// </summary>
        public static string HtmlDecode(string text, bool nbspAsSpace)
        {
            string decoded = WebUtility.HtmlDecode(text);
            return nbspAsSpace && decoded != null ? decoded.Replace('\u00A0', ' ') : decoded;
        }

        /// <summary>
        /// True for an absolute http, https or ftp address.
        /// </summary>
        public static bool IsUri(string path)
        {
            Uri uri;
            if (string.IsNullOrEmpty(path) || !Uri.TryCreate(path.Trim(), UriKind.Absolute, out uri)) return false;
            return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp;
        }

        /// <summary>
        /// True when the text (without a leading '@' and surrounding quotes) names an existing file.
        /// </summary>
        public static bool IsFilePath(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            string p = path.Trim().TrimStart('@').Trim('"');
            if (p.Length == 0 || p.Length > 259 || p.IndexOfAny(Path.GetInvalidPathChars()) >= 0) return false;
            try
            {
                return Path.IsPathRooted(p) && File.Exists(p);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null for an invalid address unless throwIfInvalid.
        /// </summary>
        public static Uri GetUri(string url, bool throwIfInvalid)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri)) return uri;
            if (throwIfInvalid) throw new UriFormatException("Invalid URL: " + url);
            return null;
        }

        /// <summary>
        /// Joins a base address and a relative one; an absolute url is returned as is.
        /// </summary>
        public static string Combine(string endpoint, string url)
        {
            if (string.IsNullOrEmpty(endpoint) || IsUri(url)) return url;
            if (string.IsNullOrEmpty(url)) return endpoint;
            return endpoint.TrimEnd('/') + "/" + url.TrimStart('/');
        }

        /// <summary>
        /// The scheme, host and port of url, e.g. "https://host:8080" for "https://host:8080/a/b?c=1".
        /// </summary>
        public static string GetUrlProtocolAndHost(string url)
        {
            return new Uri(url).GetLeftPart(UriPartial.Authority);
        }

        /// <summary>
        /// Joins relativeUrl to baseUrl, or with fromHostRoot to the scheme and host of baseUrl only.
        /// </summary>
        public static string CombineWithBaseUrl(string baseUrl, string relativeUrl, bool fromHostRoot)
        {
            return Combine(fromHostRoot ? GetUrlProtocolAndHost(baseUrl) : baseUrl, relativeUrl);
        }

        public static string AbsoluteUriExcludingQuery(Uri uri)
        {
            return uri.GetLeftPart(UriPartial.Path);
        }

        /// <summary>
        /// The query without its leading '?' (or with it unless excludeQuestionMark).
        /// </summary>
        public static string GetUrlQueryString(Uri uri, bool excludeQuestionMark)
        {
            return excludeQuestionMark ? uri.Query.TrimStart('?') : uri.Query;
        }

        /// <summary>
        /// Name/value pairs of the text after '?' (or of the whole text when it has none), decoded.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetQueryPairs(string url)
        {
            var list = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(url)) return list;
            int q = url.IndexOf('?');
            string query = q >= 0 ? url.Substring(q + 1) : url;
            int hash = query.IndexOf('#');
            if (hash >= 0) query = query.Substring(0, hash);
            foreach (string pair in query.Split('&'))
            {
                if (pair.Length == 0) continue;
                int i = pair.IndexOf('=');
                list.Add(new KeyValuePair<string, string>(HttpUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i)), i < 0 ? "" : HttpUtility.UrlDecode(pair.Substring(i + 1))));
            }
            return list;
        }

        /// <summary>
        /// The value of a query parameter (name compared without case), converted to T; the default
        /// when missing.
        /// </summary>
        public static T GetQueryStringValue<T>(string url, string key, T defaultValue)
        {
            foreach (var p in GetQueryPairs(url))
            {
                if (string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase))
                    return (T)Convert.ChangeType(p.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            return defaultValue;
        }

        /// <summary>
        /// Parameters as RFC 3986 "name=value" pairs joined by '&amp;', names in lower case, sorted
        /// by name then value (ordinal) when sort is set.
        /// </summary>
        public static string GetQueryStringParamsCanonical(string url, bool sort)
        {
            var pairs = GetQueryPairs(new Uri(url).Query).Select(p => Uri.EscapeDataString(p.Key.ToLowerInvariant()) + "=" + Uri.EscapeDataString(p.Value));
            if (sort) pairs = pairs.OrderBy(s => s, StringComparer.Ordinal);
            return string.Join("&", pairs.ToArray());
        }

        /// <summary>
        /// Appends query text with '?' or '&amp;' as needed.
        /// </summary>
        public static string AppendQueryString(string url, string query)
        {
            if (string.IsNullOrEmpty(query)) return url;
            query = query.TrimStart('?', '&');
            return url + (url.Contains("?") ? (url.EndsWith("?") || url.EndsWith("&") ? "" : "&") : "?") + query;
        }

        /// <summary>
        /// Removes every parameter with that name (compared without case), keeping the others in order.
        /// </summary>
        public static string RemoveQueryStringByKey(string url, string key)
        {
            int q = url.IndexOf('?');
            if (q < 0) return url;
            var kept = url.Substring(q + 1).Split('&').Where(pair =>
            {
                int i = pair.IndexOf('=');
                string name = HttpUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                return pair.Length > 0 && !string.Equals(name, key, StringComparison.OrdinalIgnoreCase);
            }).ToArray();
            return url.Substring(0, q) + (kept.Length > 0 ? "?" + string.Join("&", kept) : "");
        }

        /// <summary>
        /// Sets (or adds) one query parameter; the value is escaped when encodeValue is set.
        /// </summary>
        public static Uri AppendParameterToSingleUri(string url, string name, string value, bool encodeValue)
        {
            string v = encodeValue ? Uri.EscapeDataString(value ?? "") : value;
            return new Uri(AppendQueryString(RemoveQueryStringByKey(url, name), Uri.EscapeDataString(name) + "=" + v));
        }

        #endregion

        #region Headers

        public static bool HeaderExists(NameValueCollection headers, string name)
        {
            return headers != null && headers.AllKeys.Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
        }

        public static void AddHeader(NameValueCollection headers, string name, string value)
        {
            headers.Add(name, value);
        }

        /// <summary>
        /// Reads "Name: value" lines into headers. The lines are split at sep: as one string when
        /// treatSepAsString, else at any of its characters. Empty lines and lines without ':' are
        /// skipped. Existing names are replaced when updateIfExists, else the value is added.
        /// </summary>
        public static void SetRequestHeadersRaw(NameValueCollection headers, string rawHeaders, string sep, bool treatSepAsString, bool updateIfExists)
        {
            if (string.IsNullOrEmpty(rawHeaders)) return;
            string[] lines = treatSepAsString
                ? rawHeaders.Split(new[] { sep }, StringSplitOptions.RemoveEmptyEntries)
                : rawHeaders.Split(sep.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                int i = line.IndexOf(':');
                if (i <= 0) continue;
                string name = line.Substring(0, i).Trim();
                string value = line.Substring(i + 1).Trim();
                if (name.Length == 0) continue;
                if (updateIfExists) headers[name] = value;
                else headers.Add(name, value);
            }
        }

        /// <summary>
        /// Headers from the XML form written by HttpRequestInfo.GetRequestHeadersAsXml, or from raw
        /// "Name: value" lines (split at "||" when present, else at line breaks).
        /// </summary>
        public static NameValueCollection ParseHeadersAsNameValue(this string headersXmlOrRaw)
        {
            var headers = new NameValueCollection();
            if (string.IsNullOrEmpty(headersXmlOrRaw)) return headers;
            string text = headersXmlOrRaw.Trim();
            if (text.StartsWith("<"))
            {
                var doc = new XmlDocument();
                doc.LoadXml(text);
                foreach (XmlNode node in doc.SelectNodes("//headers"))
                {
                    var key = node.SelectSingleNode("key");
                    var value = node.SelectSingleNode("value");
                    if (key != null) headers.Add(key.InnerText, value == null ? "" : value.InnerText);
                }
                return headers;
            }
            if (text.Contains("||"))
                SetRequestHeadersRaw(headers, text, "||", true, false);
            else
                SetRequestHeadersRaw(headers, text, "\r\n", false, false);
            return headers;
        }

        /// <summary>
        /// Copies headers onto a request, with placeholders in values filled by readVariable.
        /// Headers that a request keeps in properties (Content-Type, Accept, User-Agent, ...) go
        /// there; headers that cannot be set are skipped (skipped turns true).
        /// </summary>
        public static void SetHeadersAll(Func<string, object> readVariable, Action<string> fireInformation, ref bool skipped, WebRequest request, NameValueCollection headers, ref bool headersChanged)
        {
            if (headers == null) return;
            var http = request as HttpWebRequest;
            foreach (string name in headers.AllKeys)
            {
                string value = headers[name];
                if (readVariable != null && value != null && value.Contains("{{"))
                    value = StringHelper.ReplacePlaceHolders(readVariable, fireInformation, value);
                try
                {
                    switch (name.ToLowerInvariant())
                    {
                        case "content-type": request.ContentType = value; break;
                        case "content-length": request.ContentLength = Convert.ToInt64(value); break;
                        case "accept": if (http != null) http.Accept = value; else request.Headers[name] = value; break;
                        case "user-agent": if (http != null) http.UserAgent = value; else request.Headers[name] = value; break;
                        case "referer": if (http != null) http.Referer = value; else request.Headers[name] = value; break;
                        case "expect": if (http != null) http.Expect = value; else request.Headers[name] = value; break;
                        case "host": if (http != null) http.Host = value; else request.Headers[name] = value; break;
                        case "if-modified-since": if (http != null) http.IfModifiedSince = DateTime.Parse(value); else request.Headers[name] = value; break;
                        case "date": if (http != null) http.Date = DateTime.Parse(value); else request.Headers[name] = value; break;
                        default: request.Headers[name] = value; break;
                    }
                    headersChanged = true;
                }
                catch (Exception ex)
                {
                    skipped = true;
                    if (fireInformation != null) fireInformation("Header " + name + " skipped: " + ex.Message);
                }
            }
        }

        public static string ToContentType(HttpRequestContentType contentType)
        {
            switch (contentType)
            {
                case HttpRequestContentType.TextPlain: return "text/plain";
                case HttpRequestContentType.ApplicationJson: return "application/json";
                case HttpRequestContentType.ApplicationXml: return "application/xml";
                case HttpRequestContentType.TextXml: return "text/xml";
                case HttpRequestContentType.TextXmlUtf8: return "text/xml;charset=UTF-8";
                case HttpRequestContentType.TextHtml: return "text/html";
                case HttpRequestContentType.ApplicationOctetStream: return "application/octet-stream";
                case HttpRequestContentType.MultiPartMixed: return "multipart/mixed";
                case HttpRequestContentType.ApplicationGraphql: return "application/graphql";
                case HttpRequestContentType.Raw: return null;
                default: return "application/x-www-form-urlencoded";
            }
        }

        public static string GetUserAgent()
        {
            return "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
        }

        #endregion

        #region Security, proxy, cookies

        public static void EnableSslAll()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        public static void SetHigestTlsSecurityProtocol()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// Lets the framework accept responses with malformed headers; false when it cannot be set.
        /// </summary>
        public static bool SetAllowUnsafeHeaderParsing(bool enable)
        {
            Type type = typeof(System.Net.Configuration.SettingsSection).Assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            if (type == null) return false;
            object instance = type.InvokeMember("Section", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[] { });
            FieldInfo field = type.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
            if (instance == null || field == null) return false;
            field.SetValue(instance, enable);
            return true;
        }

        /// <summary>
        /// Marks the request body as gzip (a GzipWebRequest wrapper compresses it) and lets
        /// gzip/deflate replies be decompressed.
        /// </summary>
        public static void EnableCompression(WebRequest request)
        {
            var http = request as HttpWebRequest;
            if (http != null) http.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Headers["Content-Encoding"] = "gzip";
        }

        /// <summary>
        /// A request for url with the request settings applied: SSL protocol, certificate checks,
        /// redirects, timeouts, compression, user agent and the request's own creator.
        /// </summary>
        public static WebRequest CreateSecureWebRequest(string url, HttpRequestInfo info)
        {
            EnableSslAll();
            if (info != null && info.SecurityProtocolSetter != null) info.SecurityProtocolSetter();
            var uri = new Uri(url);
            WebRequest request = info != null && info.RequestCreator != null ? info.RequestCreator.Create(uri) : WebRequest.Create(uri);
            var http = request as HttpWebRequest;
            if (http != null && info != null)
            {
                if (info.IgnoreSSLCertificateErrors) http.ServerCertificateValidationCallback = (s, c, ch, e) => true;
                http.AllowAutoRedirect = !info.PreventAutoRedirect;
                if (info.RequestTimeoutMs > 0) http.Timeout = info.RequestTimeoutMs;
                if (info.StreamReadWriteTimeoutMs > 0) http.ReadWriteTimeout = info.StreamReadWriteTimeoutMs;
                if (info.SupportCompression) http.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                if (info.DisableExpect100Continue) http.ServicePoint.Expect100Continue = false;
                http.UserAgent = string.IsNullOrEmpty(info.UserAgent) ? GetUserAgent() : info.UserAgent;
            }
            return request;
        }

        /// <summary>
        /// Loads the client certificate (when enabled) onto the request; load errors go to log.
        /// </summary>
        public static void AttachClientCertificate(Action<string> log, ClientCertificateInfo certInfo, WebRequest request)
        {
            var http = request as HttpWebRequest;
            if (certInfo == null || !certInfo.EnableCertificate || http == null) return;
            string err;
            var cert = certInfo.Load(out err);
            if (cert != null) http.ClientCertificates.Add(cert);
            else if (log != null) log("Client certificate not loaded from " + certInfo.DisplayPath + ". " + err);
            if (certInfo.IgnoreValidationErrors) http.ServerCertificateValidationCallback = (s, c, ch, e) => true;
        }

        /// <summary>
        /// Uses proxy, else the request's proxy settings; with neither the request is unchanged.
        /// </summary>
        public static void SetRequestProxy(ProxyInfo proxy, Action<string> fireInformation, WebRequest request, HttpRequestInfo info)
        {
            ProxyInfo p = proxy ?? (info == null ? null : info.Proxy);
            if (p != null) request.Proxy = p.ToWebProxy(fireInformation);
        }

        /// <summary>
        /// Gives the request a container that keeps cookies between calls.
        /// </summary>
        public static void SetCookieContainer(WebRequest request, ref CookieContainer container)
        {
            var http = request as HttpWebRequest;
            if (http == null) return;
            if (container == null) container = new CookieContainer();
            http.CookieContainer = container;
        }

        #endregion

        #region Response mappings

        /// <summary>
        /// A mapping list of one entry (response key to target) in the form the Process methods read.
        /// </summary>
        public static string SerializeKeyValue(string key, string target, bool required)
        {
            return XmlHelper.SerializeObject(new List<KeyValueMapping> { new KeyValueMapping { Key = key, Target = target, Required = required } });
        }

        private static List<KeyValueMapping> ReadMappings(string mappings)
        {
            if (string.IsNullOrEmpty(mappings)) return new List<KeyValueMapping>();
            return XmlHelper.DeserializeFromString<List<KeyValueMapping>>(mappings);
        }

        /// <summary>
        /// The name/value mappings (header or cookie to variable) saved as XML; none for no text.
        /// </summary>
        public static List<KeyValueMapping> ParseNaveValueList(this string mappings)
        {
            return ReadMappings(mappings);
        }

        /// <summary>
        /// For each mapping, hands the response header's value to setValue(target, value). A
        /// missing required header throws.
        /// </summary>
        public static void ProcessResponseHeaders(HttpRequestInfo info, string mappings, ILogger logger, Action<string, object> setValue)
        {
            foreach (var m in ReadMappings(mappings))
            {
                string value = info.ResponseHeaders == null ? null : info.ResponseHeaders[m.Key];
                if (value == null)
                {
                    if (m.Required) throw new Exception("Response header '" + m.Key + "' not found.");
                    continue;
                }
                if (logger != null) logger.FireInfo("Response header " + m.Key + " read into " + m.Target);
                setValue(m.Target, value);
            }
        }

        /// <summary>
        /// For each mapping, hands the response cookie of that name (a Cookie) to setValue(target,
        /// cookie). A missing required cookie throws.
        /// </summary>
        public static void ProcessResponseCookies(HttpRequestInfo info, string mappings, ILogger logger, Action<string, object> setValue)
        {
            var cookies = GetResponseCookies(info);
            foreach (var m in ReadMappings(mappings))
            {
                Cookie cookie = cookies.FirstOrDefault(c => string.Equals(c.Name, m.Key, StringComparison.OrdinalIgnoreCase));
                if (cookie == null)
                {
                    if (m.Required) throw new Exception("Response cookie '" + m.Key + "' not found.");
                    continue;
                }
                if (logger != null) logger.FireInfo("Response cookie " + m.Key + " read into " + m.Target);
                setValue(m.Target, cookie);
            }
        }

        private static List<Cookie> GetResponseCookies(HttpRequestInfo info)
        {
            var list = new List<Cookie>();
            var http = info.ResponseObject as HttpWebResponse;
            if (http != null && http.Cookies != null) list.AddRange(http.Cookies.Cast<Cookie>());
            if (info.ResponseHeaders == null) return list;
            for (int i = 0; i < info.ResponseHeaders.Count; i++)
            {
                List<HttpCookie> parsed;
                if (info.ResponseHeaders.GetHttpCookies(i, out parsed))
                    list.AddRange(parsed.Where(c => !list.Any(x => x.Name == c.Name)).Select(c => new Cookie(c.Name, c.Value, c.Path ?? "/", c.Domain ?? "")));
            }
            return list;
        }

        #endregion

        #region Requests

        public static string DownloadString(string url)
        {
            using (var client = new MyWebClient()) return client.DownloadString(url);
        }

        /// <summary>
        /// The URL without its query string (scheme, host, port and path).
        /// </summary>
        public static string UrlWithoutQuery(Uri url)
        {
            return url.GetLeftPart(UriPartial.Path);
        }

        public static void DownloadFile(string url, string path)
        {
            using (var client = new MyWebClient()) client.DownloadFile(url, path);
        }

        /// <summary>
        /// Copies a stream into memory (position 0) and closes it.
        /// </summary>
        public static Stream CopyAndClose(Stream stream)
        {
            var ms = new MemoryStream();
            using (stream) stream.CopyTo(ms);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Reads text the way FileHelper.GetTextStream does and returns all of it, except that a
        /// web URL (the path given or read from pathVariable, or the request connection's own URL
        /// unless the request overrides it) is requested here with the request settings and its
        /// response goes through the request's convert function. The request's filter function
        /// then picks ResponseContentFilter out of the text.
        /// </summary>
        public static string GetResponseText(FileValueAccessMode accessMode, string directPath, string pathVariable, string directValue,
            Action<string> fireInformation, Func<string, object> readVariable, HttpRequestInfo httpRequestInfo, Action<string, object> writeVariable = null)
        {
            string url = directPath;
            if (accessMode == FileValueAccessMode.PathFromVariable && string.IsNullOrEmpty(url) && readVariable != null)
                url = (string)readVariable(pathVariable);
            var conn = httpRequestInfo == null ? null : httpRequestInfo.HttpConnection as ISupportUrl;
            if (conn != null && !httpRequestInfo.OverrideConnectionUrl)
                url = conn.Url;

            string text;
            if (httpRequestInfo != null && (accessMode == FileValueAccessMode.DirectPath || accessMode == FileValueAccessMode.PathFromVariable) && IsUri(url))
            {
                using (TextReader reader = GetWebResponseTextStream(fireInformation, readVariable, httpRequestInfo, writeVariable, url))
                    text = reader.ReadToEnd();
                if (httpRequestInfo.ConvertFunction != null)
                    text = httpRequestInfo.ConvertFunction(text, httpRequestInfo.ExtraAttributes);
            }
            else
            {
                using (TextReader reader = FileHelper.GetTextStream(accessMode, directPath, directValue, pathVariable, null, fireInformation, readVariable, httpRequestInfo, writeVariable))
                    text = reader.ReadToEnd();
            }

            if (httpRequestInfo != null && httpRequestInfo.FilterFunc != null && !string.IsNullOrEmpty(httpRequestInfo.ResponseContentFilter))
            {
                try
                {
                    text = httpRequestInfo.FilterFunc(text, httpRequestInfo.ResponseContentFilter);
                }
                catch (Exception) when (httpRequestInfo.ContinueOnResponseFilterError)
                {
                    text = string.Empty;
                }
            }
            return text;
        }

        /// <summary>
        /// Runs action until it succeeds or the retries run out. A WebException, thrown or returned
        /// in Exception, is retried; the wait grows with each attempt when multiplyWaitTime. -1
        /// takes the RetryInfo defaults (3 retries, 2000 ms); maxWaitTimeMs caps one wait.
        /// </summary>
        public static RetryReturnInfo ExecuteWebActionWithRetry(Func<RetryReturnInfo> action, int maxRetryCount = -1, int waitTimeMs = -1, int maxWaitTimeMs = -1,
            Func<RetryReturnInfo, bool> shouldRetry = null, bool multiplyWaitTime = true, ILogger logger = null)
        {
            var defaults = new RetryInfo();
            if (maxRetryCount < 0) maxRetryCount = defaults.MaxRetryCount;
            if (waitTimeMs < 0) waitTimeMs = defaults.WaitTimeMs;
            for (int attempt = 0; ; attempt++)
            {
                RetryReturnInfo result;
                try
                {
                    result = action();
                }
                catch (WebException ex)
                {
                    if (attempt >= maxRetryCount) throw;
                    result = new RetryReturnInfo { Exception = ex };
                }
                bool retry = shouldRetry != null ? shouldRetry(result) : result.WebException != null;
                if (!retry || attempt >= maxRetryCount) return result;
                int wait = multiplyWaitTime ? waitTimeMs * (attempt + 1) : waitTimeMs;
                if (maxWaitTimeMs > 0 && wait > maxWaitTimeMs) wait = maxWaitTimeMs;
                if (logger != null) logger.FireInfo("Web call failed (" + (result.Exception == null ? result.CustomError : result.Exception.Message) + "). Retry " + (attempt + 1) + " of " + maxRetryCount + " after " + wait + " ms");
                Thread.Sleep(wait);
            }
        }

        /// <summary>
        /// Runs action, and again up to MaxRetryCount times while it fails with a web, io, timeout
        /// or channel error (not a fault the service sent) that retryInfo's mode retries.
        /// </summary>
        public static T GetResponseWithRetry<T>(Func<T> action, RetryInfo retryInfo, ILogger logger)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return action();
                }
                catch (Exception ex)
                {
                    var http = (ex as WebException)?.Response as HttpWebResponse;
                    bool transient = ex is WebException || ex is IOException || ex is TimeoutException
                        || (ex is System.ServiceModel.CommunicationException && !(ex is System.ServiceModel.FaultException));
                    if (retryInfo == null || attempt >= retryInfo.MaxRetryCount || !transient
                        || !ShouldRetry(retryInfo, ex as WebException ?? new WebException(ex.Message, ex), http == null ? 0 : (int)http.StatusCode))
                        throw;
                    int wait = retryInfo.MultiplyWaitTimeForEachAttempt ? retryInfo.WaitTimeMs * (attempt + 1) : retryInfo.WaitTimeMs;
                    if (logger != null) logger.FireInfo("Call failed (" + ex.Message + "). Retry " + (attempt + 1) + " of " + retryInfo.MaxRetryCount + " after " + wait + " ms");
                    Thread.Sleep(wait);
                }
            }
        }

        /// <summary>
        /// Sends the request described by info to url and returns the response body as text.
        /// The request comes from the connection when there is one. The method, headers and body
        /// (placeholders filled) are set; GET sends no body unless the method is GET-WITH-BODY.
        /// Errors are retried as RetryInfo says. A failed status is kept (ErrorIgnored) when the
        /// error options allow it, else thrown. Status, headers and cookie/header mappings are
        /// stored on info; with ResponseDataFile the body is saved there too.
        /// </summary>
        public static TextReader GetWebResponseTextStream(Action<string> fireInformation, Func<string, object> readVariable,
            HttpRequestInfo info, Action<string, object> writeVariable, string url)
        {
            info.ResetResponse();
            RetryInfo retry = info.RetryInfo;
            int maxRetry = retry == null || retry.RetryMode == RetryMode.None ? 0 : retry.MaxRetryCount;
            for (int attempt = 0; ; attempt++)
            {
                info.ThrowIfCancelled();
                WebRequest request = CreateRequest(fireInformation, readVariable, info, url);
                try
                {
                    WebResponse response = request.GetResponse();
                    return ReadResponse(info, response, writeVariable);
                }
                catch (WebException ex)
                {
                    var http = ex.Response as HttpWebResponse;
                    int status = http == null ? 0 : (int)http.StatusCode;
                    if (attempt < maxRetry && ShouldRetry(retry, ex, status))
                    {
                        int wait = retry.MultiplyWaitTimeForEachAttempt ? retry.WaitTimeMs * (attempt + 1) : retry.WaitTimeMs;
                        info.LogInfo("Request failed (" + ex.Message + "). Retry " + (attempt + 1) + " of " + maxRetry + " after " + wait + " ms", fireInformation);
                        Thread.Sleep(wait);
                        continue;
                    }
                    if (http == null) throw;
                    if (status == 404) info.UrlNotFoundFlag = true;
                    if (!CanIgnoreError(info, ex, status)) throw;
                    info.ErrorIgnored = true;
                    if (info.SaveErrorFlag && writeVariable != null && !string.IsNullOrEmpty(info.ErrorFlagVariableName))
                        writeVariable(info.ErrorFlagVariableName, true);
                    return ReadResponse(info, http, writeVariable);
                }
            }
        }

        private static WebRequest CreateRequest(Action<string> fireInformation, Func<string, object> readVariable, HttpRequestInfo info, string url)
        {
            WebRequest request = info.HttpConnection != null ? info.HttpConnection.CreateWebRequest(url, info) : CreateSecureWebRequest(url, info);
            if (info.HttpConnection == null) SetRequestProxy(null, fireInformation, request, info);
            info.RequestObject = request;

            string method = string.IsNullOrEmpty(info.RequestMethod) ? "GET" : info.RequestMethod.ToUpperInvariant();
            bool withBody = method != "GET" && method != "HEAD";
            if (method == HttpRequestInfo.GET_WITH_BODY) method = "GET";
            request.Method = method;

            var http = request as HttpWebRequest;
            if (http != null && !string.IsNullOrEmpty(info.CookieContainer) && readVariable != null)
            {
                var container = readVariable(info.CookieContainer) as CookieContainer;
                if (container != null) http.CookieContainer = container;
            }
            if (http != null && info.AlwaysUseCookies && http.CookieContainer == null) http.CookieContainer = new CookieContainer();

            bool skipped = false, changed = false;
            SetHeadersAll(readVariable, fireInformation, ref skipped, request, info.RequestHeaders, ref changed);
            if (info.RequestContentType == string.Empty || (withBody && request.ContentType == null))
            {
                string contentType = ToContentType(info.RequestContentTypeCode);
                if (contentType != null && withBody) request.ContentType = contentType;
            }

            string body = null;
            if (withBody)
            {
                body = info.GetRequestDataWithoutPlaceholders(readVariable, fireInformation, url, request);
                if (body != null) body = info.GetBodyFromFile(body);
            }
            if (info.EnableRequestCompression && body != null)
            {
                request.Headers["Content-Encoding"] = "gzip";
                request = new GzipWebRequest(request);
            }
            if (info.HttpConnection != null) info.HttpConnection.BeforeResponse(request);
            if (info.LogRequestData) info.LastRequestData = body;

            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                if (!(request is GzipWebRequest)) request.ContentLength = bytes.Length;
                using (Stream stm = request.GetRequestStream()) stm.Write(bytes, 0, bytes.Length);
            }
            return request;
        }

        private static bool ShouldRetry(RetryInfo retry, WebException ex, int status)
        {
            switch (retry.RetryMode)
            {
                case RetryMode.RetryAny: return true;
                case RetryMode.RetryWhenStatusCodeMatch: return status > 0 && retry.GetRetryForWebExceptionStatusCodeLookup().Contains(status);
                case RetryMode.RetryWhenMessageMatch: return retry.GetRetryForWebExceptionErrMsgList().Any(m => ex.Message.IndexOf(m, StringComparison.OrdinalIgnoreCase) >= 0);
                default: return false;
            }
        }

        private static bool CanIgnoreError(HttpRequestInfo info, WebException ex, int status)
        {
            var opt = info.ErrorHandlingOptions;
            if (opt == null) return false;
            if (opt.ContineOnAnyError) return true;
            if (opt.ContineOn404Error && status == 404) return true;
            if (opt.ContineOnErrorForStatusCode)
            {
                bool match = string.IsNullOrEmpty(opt.ErrorStatusCodeToMatchRegex)
                    ? status == opt.ErrorStatusCodeToMatch
                    : Regex.IsMatch(status.ToString(), opt.ErrorStatusCodeToMatchRegex);
                if (match == opt.MatchForEqual) return true;
            }
            if (opt.ContineOnErrorForMessage && !string.IsNullOrEmpty(opt.ErrorSubstringToMatch))
            {
                bool match = ex.Message.IndexOf(opt.ErrorSubstringToMatch, StringComparison.OrdinalIgnoreCase) >= 0;
                if (match == opt.MatchForEqual) return true;
            }
            return false;
        }

        private static TextReader ReadResponse(HttpRequestInfo info, WebResponse response, Action<string, object> writeVariable)
        {
            info.ResponseObject = response;
            info.ResponseUri = response.ResponseUri;
            info.ResponseHeaders = response.Headers;
            info.ResponseContentLength = response.ContentLength;
            var http = response as HttpWebResponse;
            info.ResponseStatusCode = http == null ? 200 : (int)http.StatusCode;
            if (info.HttpConnection != null) info.HttpConnection.AfterResponse(response);

            if (writeVariable != null)
            {
                if (info.ResponseHeaderMappings != null)
                    ProcessResponseHeaders(info, XmlHelper.SerializeObject(info.ResponseHeaderMappings.Where(m => m.Target != KeyValueMapping.TARGET_EXTERNAL_FUNC).ToList()), info.Logger, writeVariable);
                if (info.ResponseCookieMappings != null)
                    ProcessResponseCookies(info, XmlHelper.SerializeObject(info.ResponseCookieMappings), info.Logger, (k, v) => writeVariable(k, ((Cookie)v).Value));
            }

            Stream stm = CopyAndClose(response.GetResponseStream());
            if (info.LogRequestData)
            {
                info.LastResponseData = new StreamReader(stm).ReadToEnd();
                stm.Position = 0;
            }
            if (!string.IsNullOrEmpty(info.ResponseDataFile))
            {
                File.WriteAllBytes(info.ResponseDataFile, ((MemoryStream)stm).ToArray());
            }

            Encoding enc = Encoding.UTF8;
            string charset = !string.IsNullOrEmpty(info.ResponseCharset) ? info.ResponseCharset : (http == null ? null : http.CharacterSet);
            if (!string.IsNullOrEmpty(charset))
            {
                try { enc = Encoding.GetEncoding(charset.Trim('"')); } catch (ArgumentException) { }
            }
            return new StreamReader(stm, enc);
        }

        /// <summary>
        /// True when the response is to be read as multipart: asked for, or a multipart content type
        /// not already converted and not turned off.
        /// </summary>
        public static bool IsMultiPartResponse(HttpRequestInfo info)
        {
            if (info == null) return false;
            if (info.GetMultiPartStreamFlag()) return false;
            if (info.TreatResponseAsMultiPart) return true;
            if (info.DisableAutoConvertMultiPartStream || info.ResponseObject == null) return false;
            string contentType = info.ResponseObject.ContentType;
            return contentType != null && contentType.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The body of the first part of a multipart response. The boundary comes from the content
        /// type, else from the first "--" line. markConverted records that the stream was converted.
        /// </summary>
        public static TextReader GetMultiPartReader(TextReader reader, HttpRequestInfo info, bool markConverted)
        {
            string text = reader.ReadToEnd();
            reader.Close();
            string boundary = null;
            string contentType = info.ResponseObject == null ? null : info.ResponseObject.ContentType;
            var m = contentType == null ? Match.Empty : Regex.Match(contentType, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            if (m.Success) boundary = "--" + m.Groups[1].Value;
            else
            {
                var first = Regex.Match(text, "^(--[^\\r\\n]+)", RegexOptions.Multiline);
                if (first.Success) boundary = first.Groups[1].Value.TrimEnd('-') ;
            }
            if (markConverted) info.SetMultiPartStreamFlag(true);
            if (boundary == null) return new StringReader(text);

            int start = text.IndexOf(boundary, StringComparison.Ordinal);
            if (start < 0) return new StringReader(text);
            start += boundary.Length;
            int bodyStart = text.IndexOf("\r\n\r\n", start, StringComparison.Ordinal);
            int sepLen = 4;
            if (bodyStart < 0) { bodyStart = text.IndexOf("\n\n", start, StringComparison.Ordinal); sepLen = 2; }
            if (bodyStart < 0) return new StringReader(string.Empty);
            bodyStart += sepLen;
            int end = text.IndexOf(boundary, bodyStart, StringComparison.Ordinal);
            string part = end < 0 ? text.Substring(bodyStart) : text.Substring(bodyStart, end - bodyStart);
            return new StringReader(part.TrimEnd('\r', '\n'));
        }

        #endregion

        #region Logging and errors

        /// <summary>
        /// Writes the request (method, URL, headers, body) and, when logResponse, the response
        /// (status, headers, body from responseCopy) to the request's logger or the console.
        /// </summary>
        public static void LogRequestResponse(HttpRequestInfo info, bool enableHttpLogging, bool logResponse, WebRequest request, WebResponse response, Stream responseCopy, string status = null)
        {
            if (!enableHttpLogging) return;
            var sb = new StringBuilder();
            if (request != null)
            {
                sb.AppendLine("Request: " + request.Method + " " + request.RequestUri);
                sb.AppendLine(HttpRequestInfo.GetHeadersRaw(request.Headers));
                if (info != null && !string.IsNullOrEmpty(info.LastRequestData)) sb.AppendLine(info.LastRequestData);
            }
            if (logResponse && response != null)
            {
                var http = response as HttpWebResponse;
                sb.AppendLine("Response: " + (http == null ? "" : ((int)http.StatusCode).ToString()) + (string.IsNullOrEmpty(status) ? "" : " " + status));
                sb.AppendLine(HttpRequestInfo.GetHeadersRaw(response.Headers));
                if (responseCopy != null && responseCopy.CanSeek)
                {
                    long pos = responseCopy.Position;
                    sb.AppendLine(new StreamReader(responseCopy).ReadToEnd());
                    responseCopy.Position = pos;
                }
            }
            if (info != null && info.Logger != null) info.Logger.FireInfo(sb.ToString());
            else Console.WriteLine(sb.ToString());
        }

        public static void AppendExtraIfWebException(Exception ex, StringBuilder sb, bool getWebResponse, bool getRawResponse)
        {
            string responseText = null;
            AppendExtraIfWebException(ex, ref responseText, sb, getWebResponse, getRawResponse);
        }

        /// <summary>
        /// For a WebException with a response, appends its status and (when getWebResponse) its
        /// body, which also goes to responseText; with getRawResponse the response headers too.
        /// </summary>
        public static void AppendExtraIfWebException(Exception ex, ref string responseText, StringBuilder sb, bool getWebResponse, bool getRawResponse)
        {
            var webEx = ex as WebException;
            if (webEx == null || webEx.Response == null) return;
            var http = webEx.Response as HttpWebResponse;
            if (http != null) sb.Append("\r\nStatus Code: " + (int)http.StatusCode + " (" + http.StatusDescription + ")");
            if (getRawResponse) sb.Append("\r\n" + HttpRequestInfo.GetHeadersRaw(webEx.Response.Headers));
            if (!getWebResponse) return;
            try
            {
                Stream stm = webEx.Response.GetResponseStream();
                if (stm == null) return;
                if (stm.CanSeek) stm.Position = 0;
                string text = new StreamReader(stm).ReadToEnd();
                if (stm.CanSeek) stm.Position = 0;
                if (!string.IsNullOrEmpty(text)) responseText = text;
            }
            catch (Exception)
            {
                // The body may already have been read and closed.
            }
            if (!string.IsNullOrEmpty(responseText)) sb.Append("\r\nResponse: " + responseText);
        }

        #endregion

        #region Paging and responses (used by TelriTor.Json)

        /// <summary>
        /// True when the URL carries the "--dont-escape--" marker at its end.
        /// </summary>
        public static bool HasDontEscapeFlag(string url)
        {
            return url != null && url.EndsWith("--dont-escape--");
        }

        /// <summary>
        /// Appends "name=value" text to the query as it is, without encoding.
        /// </summary>
        public static string AppendRawQueryToUrl(string url, string rawQuery)
        {
            return AppendQueryString(url, rawQuery);
        }

        /// <summary>
        /// Sets a query parameter (name compared without case) to the value, adding it when missing.
        /// </summary>
        public static string SetUrlParameter(string url, string name, string value)
        {
            string encoded = Uri.EscapeDataString(value ?? "");
            var regex = new Regex("([?&])" + Regex.Escape(name) + "=[^&#]*", RegexOptions.IgnoreCase);
            if (regex.IsMatch(url))
                return regex.Replace(url, m => m.Groups[1].Value + name + "=" + encoded, 1);
            return AppendQueryString(url, name + "=" + encoded);
        }

        /// <summary>
        /// As GetQueryStringValue, telling whether the parameter was in the URL.
        /// </summary>
        public static T GetQueryStringValue<T>(string url, string key, T defaultValue, out bool isFound)
        {
            isFound = GetQueryPairs(url).Any(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));
            return GetQueryStringValue(url, key, defaultValue);
        }

        /// <summary>
        /// Closes the response the request info holds, if any, and forgets it.
        /// </summary>
        public static void CloseResponse(HttpRequestInfo info)
        {
            if (info == null || info.ResponseObject == null) return;
            info.ResponseObject.Close();
            info.ResponseObject = null;
        }

        /// <summary>
        /// The error text with the request's URL after it; maxLength above 0 cuts the text.
        /// </summary>
        public static string GetCustomError(string message, HttpRequestInfo info, int maxLength)
        {
            string text = message ?? "";
            if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            if (info != null && !string.IsNullOrEmpty(info.RequestUrl)) text += " URL: " + info.RequestUrl;
            return text;
        }

        /// <summary>
        /// Splits a header paging setting: RESPONSE_HEADER, NEXT_PARAM=RESPONSE_HEADER or
        /// NEXT_PARAM=RESPONSE_HEADER(regex). replaceWith is NEXT_PARAM (null when absent), saveAs the
        /// response header, replaceHeaderKey the regex that picks the value out of it.
        /// </summary>
        public static void ParseHeaderPaginationProps(string setting, out string replaceWith, out string saveAs, out string replaceHeaderKey, out bool captureFromNestedTag)
        {
            replaceWith = null;
            replaceHeaderKey = null;
            captureFromNestedTag = false;
            string rest = setting ?? "";
            int eq = rest.IndexOf('=');
            int paren = rest.IndexOf('(');
            if (eq > 0 && (paren < 0 || eq < paren))
            {
                replaceWith = rest.Substring(0, eq).Trim();
                rest = rest.Substring(eq + 1);
            }
            paren = rest.IndexOf('(');
            if (paren > 0 && rest.EndsWith(")"))
            {
                replaceHeaderKey = rest.Substring(paren + 1, rest.Length - paren - 2);
                rest = rest.Substring(0, paren);
                captureFromNestedTag = true;
            }
            saveAs = rest.Trim();
        }

        /// <summary>
        /// A response header's value; with a regex, its first group (or whole match) in that value,
        /// null when it does not match.
        /// </summary>
        public static string GetHeaderValue(WebHeaderCollection headers, string name, string regex)
        {
            string value = headers?[name];
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(regex)) return value;
            Match m = Regex.Match(value, regex);
            if (!m.Success) return null;
            return m.Groups.Count > 1 ? m.Groups[1].Value : m.Value;
        }

        #endregion
    }
}
