using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TelriTor.Tests.Common
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 (ephemeral port) for the tests: each request gets the
    /// status and body that the answer function gives for it; a 401 carries the challenge, if given.
    /// </summary>
    sealed class LocalHttpServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Func<HttpListenerRequest, Tuple<int, string>> _answer;
        readonly string _challenge;
        public readonly string Url;

        public LocalHttpServer(Func<HttpListenerRequest, Tuple<int, string>> answer, string challenge = null)
        {
            _answer = answer;
            _challenge = challenge;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); } catch { return; }
                var answer = _answer(ctx.Request);
                ctx.Response.StatusCode = answer.Item1;
                if (answer.Item1 == 401 && _challenge != null)
                    ctx.Response.AddHeader("WWW-Authenticate", _challenge);
                byte[] body = Encoding.UTF8.GetBytes(answer.Item2);
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
