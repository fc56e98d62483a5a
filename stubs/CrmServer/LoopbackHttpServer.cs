// Stand-in plumbing for the local service stand-ins (Dynamics CRM, Salesforce, Google Analytics):
// a small HTTP/1.1 server on 127.0.0.1 with an ephemeral port. A connection that opens with a TLS
// handshake is served over https with a self-signed certificate made at start (BouncyCastle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace TelriTor.Stubs.Servers
{
    public class LoopbackRequest
    {
        public string Method;
        public string Path;
        public string Query;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body;

        public string Header(string name)
        {
            string v;
            return Headers.TryGetValue(name, out v) ? v : null;
        }
    }

    public class LoopbackResponse
    {
        public int Status = 200;
        public string ContentType = "text/plain";
        public string Body = "";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public LoopbackResponse(int status, string contentType, string body)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
        }
    }

    public abstract class LoopbackHttpServer : IDisposable
    {
        private TcpListener _listener;
        private X509Certificate2 _certificate;
        private volatile bool _stopped;

        public int Port { get; private set; }
        public string HttpBaseUrl { get { return "http://127.0.0.1:" + Port; } }
        public string HttpsBaseUrl { get { return "https://127.0.0.1:" + Port; } }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        protected abstract LoopbackResponse Handle(LoopbackRequest request);

        public void Dispose()
        {
            _stopped = true;
            if (_listener != null) _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    byte[] first = new byte[1];
                    if (stream.Read(first, 0, 1) != 1) return;
                    stream = new PrefixedStream(first[0], stream);
                    if (first[0] == 0x16)
                    {
                        SslStream ssl = new SslStream(stream, false);
                        // Only TLS 1.2 is accepted and no client certificate is asked for.
                        ssl.AuthenticateAsServer(GetCertificate(), false, System.Security.Authentication.SslProtocols.Tls12, false);
                        stream = ssl;
                    }
                    while (!_stopped && ServeOne(stream)) { }
                }
                catch (Exception) { }
            }
        }

        private bool ServeOne(Stream stream)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line)) return false;
            string[] parts = line.Split(' ');
            LoopbackRequest req = new LoopbackRequest() { Method = parts[0] };
            string target = parts.Length > 1 ? parts[1] : "/";
            int q = target.IndexOf('?');
            req.Path = q < 0 ? target : target.Substring(0, q);
            req.Query = q < 0 ? "" : target.Substring(q + 1);
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int c = line.IndexOf(':');
                if (c > 0) req.Headers[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
            }
            if ("100-continue".Equals(req.Header("Expect"), StringComparison.OrdinalIgnoreCase))
                Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            // Only Content-Length sizes a body. A chunked request body is not decoded, unlike a
            // full HTTP/1.1 server, and a request without the header has an empty body.
            int length = int.Parse(req.Header("Content-Length") ?? "0");
            byte[] body = new byte[length];
            int got = 0;
            while (got < length)
            {
                int n = stream.Read(body, got, length - got);
                if (n <= 0) return false;
                got += n;
            }
            if ("gzip".Equals(req.Header("Content-Encoding"), StringComparison.OrdinalIgnoreCase))
            {
                using (var unzip = new System.IO.Compression.GZipStream(new MemoryStream(body), System.IO.Compression.CompressionMode.Decompress))
                using (var plain = new MemoryStream())
                {
                    unzip.CopyTo(plain);
                    body = plain.ToArray();
                }
            }
            req.Body = Encoding.UTF8.GetString(body);

            LoopbackResponse res;
            try { res = Handle(req); }
            catch (Exception ex) { res = new LoopbackResponse(500, "text/plain", ex.Message); }

            byte[] resBody = Encoding.UTF8.GetBytes(res.Body ?? "");
            StringBuilder head = new StringBuilder();
            // The reason phrase is OK below 400 and Error from 400 up, not the standard phrase for
            // each code.
            head.Append("HTTP/1.1 ").Append(res.Status).Append(' ').Append(res.Status < 400 ? "OK" : "Error").Append("\r\n");
            head.Append("Content-Type: ").Append(res.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(resBody.Length).Append("\r\n");
            foreach (KeyValuePair<string, string> h in res.Headers)
                head.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            head.Append("\r\n");
            Write(stream, Encoding.ASCII.GetBytes(head.ToString()));
            Write(stream, resBody);
            return true;
        }

        private static void Write(Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == '\n') return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        private X509Certificate2 GetCertificate()
        {
            lock (this)
            {
                if (_certificate != null) return _certificate;
                var gen = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
                gen.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), 2048));
                var keys = gen.GenerateKeyPair();
                var certGen = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
                var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=127.0.0.1");
                certGen.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One);
                certGen.SetIssuerDN(name);
                certGen.SetSubjectDN(name);
                certGen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                certGen.SetNotAfter(DateTime.UtcNow.AddDays(1));
                certGen.SetPublicKey(keys.Public);
                var cert = certGen.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", keys.Private));
                var store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
                store.SetKeyEntry("key", new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(keys.Private), new[] { new Org.BouncyCastle.Pkcs.X509CertificateEntry(cert) });
                MemoryStream pfx = new MemoryStream();
                store.Save(pfx, "pwd".ToCharArray(), new Org.BouncyCastle.Security.SecureRandom());
                _certificate = new X509Certificate2(pfx.ToArray(), "pwd", X509KeyStorageFlags.Exportable);
                return _certificate;
            }
        }

        /// <summary>
        /// Gives back the byte read to tell TLS from plain HTTP before the rest of the stream.
        /// </summary>
        private class PrefixedStream : Stream
        {
            private readonly Stream _inner;
            private int _prefix;

            public PrefixedStream(byte prefix, Stream inner) { _prefix = prefix; _inner = inner; }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (count == 0) return 0;
                if (_prefix >= 0) { buffer[offset] = (byte)_prefix; _prefix = -1; return 1; }
                return _inner.Read(buffer, offset, count);
            }

            public override void Write(byte[] buffer, int offset, int count) { _inner.Write(buffer, offset, count); }
            public override void Flush() { _inner.Flush(); }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }
    }
}
