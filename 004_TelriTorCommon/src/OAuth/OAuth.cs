/*
 * Runs an OAuth authorization-code sign-in through a loopback redirect. OAuthLoopbackParams
 * carries the client settings, endpoints, timeout and callbacks, and OAuthLoopbackProcessor
 * consumes them. The processor's constructor fixes the local port and the state value. Execute
 * starts an HttpListener on the loopback URL, opens the authorization URL with Process.Start and
 * waits for one browser request, which it answers with an HTML page. It then checks the error,
 * code and state query values and exchanges the code through PerformCodeExchangeHandler or through
 * CodeTokenExchange, which posts a form to the token endpoint and returns the raw response body. A
 * one-second timer counts down SigninTimeout and reports to ProgressCallback.
 */
using System;
using System.Text;
using Nemiro.OAuth;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using System.Web.Script.Serialization;
using Parsing.Gold;

namespace TelriTor.Common.OAuth
{
    /// <summary>
    /// OAuth parameters
    /// </summary>
    public class OAuthLoopbackParams
    {
        /// <summary>
        /// Defaults come from lookup strings; the public properties below replace them.
        /// </summary>
        private string authorizationEndpoint = StringLookup.aew(355845);
        private string tokenEndpoint = StringLookup.aew(355934);
        private string codeChallengeMethod = StringLookup.aew(356019);

        public string ExtraAuthAttr { get; set; }
        public string ExtraTokenAttr { get; set; }
        public bool EnableCodeVerifier { get; set; } //PKCE
        /// <summary>
        /// Execute passes this value to the code exchange even when EnableCodeVerifier is false, so
        /// a non-empty value still reaches the token request. When PKCE is enabled and this is null
        /// or empty, Execute generates a random 32-length verifier instead.
        /// </summary>
        public string CodeVerifier { get; set; }
        /// <summary>
        /// When null or empty, the processor generates a random state; the redirect must return
        /// exactly the state in use.
        /// </summary>
        public string State { get; set; }
        public string ClientID { get; set; }
        public string ClientSecret { get; set; }
        public string Scopes { get; set; }
        /// <summary>
        /// Only its port is read. If IsLoopbackUrl accepts it and it has a non-default port, that
        /// port is reused. The redirect actually sent to the server is the processor's
        /// LoopbackReturnUrl.
        /// </summary>
        public string RedirectUrl { get; set; }

        public string AuthorizationEndpoint { get => authorizationEndpoint; set => authorizationEndpoint = value; }
        public string TokenEndpoint { get => tokenEndpoint; set => tokenEndpoint = value; }
        public string CodeChallengeMethod { get => codeChallengeMethod; set => codeChallengeMethod = value; }

        /// <summary>
        /// Seconds, decremented once per timer tick; reaching zero stops the listener, and Execute
        /// then reports a TimeoutException through ProgressCallback.
        /// </summary>
        public int SigninTimeout { get; set; } = 60;
        /// <summary>
        /// Set by Execute to the redirect's code query value before error and state are checked, so
        /// it can hold a rejected or null code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Called each tick with the remaining seconds and a null exception, then with 0 at the
        /// end: null on success, or the exception that ended Execute.
        /// </summary>
        public Action<int, Exception> ProgressCallback { get; set; }
        /// <summary>
        /// When set, replaces CodeTokenExchange. It receives the code, the verifier (possibly null)
        /// and the loopback return URL, and its result becomes Execute's return value.
        /// </summary>
        public PerformCodeExchangeDelegate PerformCodeExchangeHandler { get; set; }
    }

    /// <summary>
    /// Loopback process
    /// </summary>
    public class OAuthLoopbackProcessor : IDisposable
    {
        private const string UrlEncodedContentType = "application/x-www-form-urlencoded";
        private const string AcceptTextPlain = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";

        private OAuthLoopbackParams _param;
        /// <summary>
        /// State value put into the authorization URL and compared with the state returned on the
        /// redirect.
        /// </summary>
        private string _state;

        private readonly string _loopbackReturnUrl;
        private readonly int _port;
        private bool _disposedValue;

        /// <summary>
        /// Created in Execute and shared with the local tick callback, which stops it on timeout.
        /// </summary>
        System.Threading.Timer tmrTimeout;
        /// <summary>
        /// Created by StartLoopbackWebServer and stopped on timeout, after the single response, or
        /// by Dispose.
        /// </summary>
        HttpListener _http;

        /// <summary>
        /// Port choice: a loopback RedirectUrl with an explicit port, e.g. one ending in :8080,
        /// gives _port 8080. A default-port or non-loopback URL leaves _port at 0, so a free port
        /// is picked below.
        /// </summary>
        public OAuthLoopbackProcessor(OAuthLoopbackParams parameters)
        {
            _param = parameters;

            if (IsLoopbackUrl(parameters.RedirectUrl))
            {
                var uri = WebUtil.GetUri(parameters.RedirectUrl, false);
                if (!uri.IsDefaultPort)
                    _port = uri.Port;
            }

            if (_port == 0)
                _port = CryptoUtils.GetRandomUnusedPort();

            // This one URL is both the listener prefix and the redirect parameter, so both always
            // agree on address and port.
            _loopbackReturnUrl = string.Format(StringLookup.aew(358191), IPAddress.Loopback, _port);

            if (string.IsNullOrEmpty(_param.State))
                _state = OAuthUtility.RandomDataBase64url(32);
            else
                _state = _param.State;
        }

        public string LoopbackReturnUrl
        {
            get
            {
                return _loopbackReturnUrl;
            }
        }

        public int Port
        {
            get
            {
                return _port;
            }
        }

        /// <summary>
        /// Plain prefix test against two lookup strings: null gives false, and StartsWith is
        /// case-sensitive, so no URL parsing takes place.
        /// </summary>
        public static bool IsLoopbackUrl(string url)
        {
            return url != null && (url.StartsWith(StringLookup.aew(356028)) || url.StartsWith(StringLookup.aew(356061)));
        }

        /// <summary>
        /// Chooses the separator for appending query parameters: if the URL lacks the first lookup
        /// string, that string is appended; otherwise the second one is.
        /// </summary>
        private String AppendQuestionMarkOrAmperSent(string url)
        {
            if (!url.Contains(StringLookup.aew(3279)))
                return url + StringLookup.aew(3279);

            return url + StringLookup.aew(4056);
        }

        /// <summary>
        /// Returns the token response, or null on any failure. Exceptions are not thrown to the
        /// caller; they go to ProgressCallback together with 0.
        /// </summary>
        public string Execute()
        {
            try
            {
                var verifier = _param.CodeVerifier;
                string code_challenge = "";

                EventLogTrace(StringLookup.aew(356094) + _loopbackReturnUrl);

                // The listener is started before the browser opens, so the redirect cannot arrive
                // before anything is listening.
                StartLoopbackWebServer(_loopbackReturnUrl);

                EventLogTrace(string.Format(StringLookup.aew(356123), _port));

                String url;

                if (_param.EnableCodeVerifier)
                {
                    if (String.IsNullOrEmpty(verifier))
                        verifier = OAuthUtility.GetRandomCodeVerifier(32);

                    // In the PKCE branch the URL also carries the derived challenge and
                    // CodeChallengeMethod; the verifier itself is kept for the token request.
                    code_challenge = OAuthUtility.GetCodeChallange(verifier);

                    url = string.Format(
                          StringLookup.aew(356170), AppendQuestionMarkOrAmperSent(_param.AuthorizationEndpoint), Uri.EscapeDataString(_loopbackReturnUrl), _param.ClientID, _state, code_challenge
                        , _param.CodeChallengeMethod
                        , _param.Scopes
                        );
                }
                else
                {
                    url = string.Format(
                        StringLookup.aew(356406), AppendQuestionMarkOrAmperSent(_param.AuthorizationEndpoint), Uri.EscapeDataString(_loopbackReturnUrl), _param.ClientID, _state, _param.Scopes);
                }

                // Hands the URL to the shell, which opens it in the default handler, normally the
                // browser.
                Process.Start(url);

                // Captured by the local callback and read again in the catch below, so the timer
                // thread and this thread share it.
                var TimeOutSec = _param.SigninTimeout;

                // Trace with SigninTimeout 60: after about 60 ticks the value reaches 0, the timer
                // halts and the listener stops. GetContext then throws HttpListenerException,
                // which the catch turns into TimeoutException.
                void tmrTimeoutCallback(object timerState)
                {
                    TimeOutSec--;

                    if (TimeOutSec <= 0)
                    {
                        tmrTimeout.Change(Timeout.Infinite, Timeout.Infinite);
                        _http.Stop();
                    }

                    if (_param.ProgressCallback != null)
                    {
                        _param.ProgressCallback(TimeOutSec, null);
                    }
                }
                // First tick after 1000 ms, then every 1000 ms.
                tmrTimeout = new System.Threading.Timer(tmrTimeoutCallback, null, 1000, 1000);

                HttpListenerContext context = null;
                try
                {
                    // Blocks until one request arrives; only this first request is served, because
                    // the listener is stopped after the reply.
                    context = _http.GetContext();
                }
                catch (HttpListenerException err)
                {
                    // Separates a stop caused by the countdown from any other listener failure,
                    // which is rethrown unchanged.
                    if (TimeOutSec <= 0)
                        throw new TimeoutException(string.Format(StringLookup.aew(356552), _param.SigninTimeout), err);
                    throw;
                }

                var httpRes = context.Response;

                string accessCode = context.Request.QueryString.Get(StringLookup.aew(356665));
                string error = context.Request.QueryString.Get(StringLookup.aew(29754));
                string state = context.Request.QueryString.Get(StringLookup.aew(356674));

                _param.Code = accessCode;

                // Query values are HTML-encoded before going into the page; the error block
                // appears only when error is non-empty.
                var responseString = StringLookup.aew(356685) + WebUtility.HtmlEncode(accessCode) + StringLookup.aew(357021) + WebUtility.HtmlEncode(state) + StringLookup.aew(357084)
                    + (string.IsNullOrEmpty(error) ? "" : StringLookup.aew(357109) + WebUtility.HtmlEncode(error) + StringLookup.aew(357192))
                    + StringLookup.aew(357231);
                var buffer = System.Text.Encoding.UTF8.GetBytes(responseString);

                httpRes.ContentLength64 = buffer.Length;
                // Disposing the output stream completes the response to the browser.
                using (var responseOutput = httpRes.OutputStream)
                {
                    responseOutput.Write(buffer, 0, buffer.Length);
                }

                _http.Stop();

                EventLogTrace(StringLookup.aew(357260));

                // The error is checked before code and state. An empty error parameter adds no
                // error section to the page but still throws here, because only null passes.
                if (error != null)
                {
                    var msg = string.Format(StringLookup.aew(357305), error);
                    EventLogTrace(msg);
                    throw new InvalidOperationException(msg);
                }

                if (accessCode == null || state == null)
                {
                    var msg = StringLookup.aew(357368) + context.Request.QueryString?.ToString();
                    EventLogTrace(msg);
                    throw new InvalidOperationException(msg);
                }

                // Exact, case-sensitive string comparison against the state this processor sent.
                if (state != _state)
                {
                    var msg = string.Format(StringLookup.aew(357437), state);
                    EventLogTrace(msg);
                    throw new InvalidOperationException(msg);
                }

                EventLogTrace(StringLookup.aew(357520) + accessCode);

                try
                {
                    if (_param.PerformCodeExchangeHandler != null)
                        return _param.PerformCodeExchangeHandler(accessCode, verifier, _loopbackReturnUrl);

                    return CodeTokenExchange(accessCode, verifier, _loopbackReturnUrl);
                }
                finally
                {
                    var timeoutSet = tmrTimeout.Change(Timeout.Infinite, Timeout.Infinite);
                    _param.ProgressCallback?.Invoke(0, null);
                }
            }
            catch (Exception ex)
            {
                // tmrTimeout is null when the failure happens before the timer exists, for example
                // when the listener cannot start.
                var timeoutSet = tmrTimeout?.Change(Timeout.Infinite, Timeout.Infinite);
                _param.ProgressCallback?.Invoke(0, ex);
            }

            return null;
        }

        /// <summary>
        /// Registers the URL as the only prefix. Start throws if the prefix is rejected or the port
        /// is taken, and Execute's catch handles that.
        /// </summary>
        private void StartLoopbackWebServer(string url)
        {
            _http = new HttpListener();
            _http.Prefixes.Add(url);
            _http.Start();
        }

        /// <summary>
        /// Posts a form-encoded body to TokenEndpoint and returns the response text unparsed. A
        /// null ClientSecret is sent as empty, and the verifier is included only when non-empty.
        /// </summary>
        private string CodeTokenExchange(string code, string verifier, string redirectUrl)
        {
            EventLogTrace(StringLookup.aew(357561));

            string tokenRequestUri = _param.TokenEndpoint;

            string tokenRequestBody;

            if (string.IsNullOrEmpty(verifier))
            {
                tokenRequestBody = string.Format(
                    StringLookup.aew(357620)
                    , Uri.EscapeDataString(code), Uri.EscapeDataString(redirectUrl), _param.ClientID, Uri.EscapeDataString(_param.ClientSecret ?? "")
                );
            }
            else
            {
                tokenRequestBody = string.Format(
                    StringLookup.aew(357810)
                    , Uri.EscapeDataString(code), Uri.EscapeDataString(redirectUrl), _param.ClientID, verifier, Uri.EscapeDataString(_param.ClientSecret ?? "")
                );
            }

            WebUtil.EnableSslAll();

            HttpWebRequest tokenRequest = (HttpWebRequest)WebRequest.Create(tokenRequestUri);
            tokenRequest.Method = StringLookup.aew(171768);
            tokenRequest.ContentType = StringLookup.aew(160638);
            tokenRequest.Accept = StringLookup.aew(358036);

            var _byteVersion = System.Text.Encoding.ASCII.GetBytes(tokenRequestBody);
            // ContentLength must be set before GetRequestStream is called.
            tokenRequest.ContentLength = _byteVersion.Length;

            using (Stream stream = tokenRequest.GetRequestStream())
            {
                stream.Write(_byteVersion, 0, _byteVersion.Length);
                stream.Close();
            }

            string resStr = null;
            try
            {
                using (WebResponse tokenResponse = tokenRequest.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(tokenResponse.GetResponseStream()))
                    {
                        var buf = reader.ReadToEnd();

                        EventLogTrace(buf);

                        resStr = buf;
                    }
                }
            }
            catch (WebException ex)
            {
                // ProtocolError means the server replied with a non-success status. Its body
                // becomes the message of a new WebException that wraps the original; other
                // statuses are rethrown as they are.
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    var errResponse = ex.Response as HttpWebResponse;
                    if (errResponse != null)
                    {
                        SessionTokenLogTrace(StringLookup.aew(358178) + errResponse.StatusCode.ToString());
                        using (StreamReader reader = new StreamReader(errResponse.GetResponseStream()))
                        {
                            var buf = reader.ReadToEnd();
                            EventLogTrace(buf);
                            throw new WebException(buf, ex);
                        }
                    }

                    throw;
                }

                throw;
            }

            return resStr;
        }

        public static T DeserializeFromString<T>(string data)
        {
            var serializer = new JavaScriptSerializer();
            // Raised to int.MaxValue so large payloads are not rejected by the serializer's
            // default length limit.
            serializer.MaxJsonLength = int.MaxValue;
            T deserializedResult = serializer.Deserialize<T>(data);
            return deserializedResult;
        }

        private void EventLogTrace(string msg)
        {
        }

        private void SessionTokenLogTrace(string msg)
        {
        }

        /// <summary>
        /// Only the first call acts; it stops the listener if Execute left it running.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _http?.Stop();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }

    public class CryptoUtils
    {
        public CryptoUtils()
        {

        }

        /// <summary>
        /// Binding to port 0 lets the OS choose a free loopback port, which is read and released.
        /// It is known to be free only while this listener holds it.
        /// </summary>
        public static int GetRandomUnusedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
