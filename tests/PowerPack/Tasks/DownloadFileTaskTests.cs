using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.SqlServer.Dts.Runtime;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class DownloadFileTaskTests : IDisposable
    {
        const string Report = "id,total\n1001,99.25\n";
        readonly HttpListener _server = new HttpListener();
        readonly string _url;

        // A small HTTP server on 127.0.0.1: /files/* gives the report; /strict/* answers
        // 400 Bad Request to a request without a User-Agent; anything else is 404.
        public DownloadFileTaskTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _url = "http://127.0.0.1:" + port + "/";
            _server.Prefixes.Add(_url);
            _server.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (_server.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _server.GetContext(); } catch { return; }
                string path = ctx.Request.Url.AbsolutePath;
                bool ok = path.StartsWith("/files/") || (path.StartsWith("/strict/") && !string.IsNullOrEmpty(ctx.Request.UserAgent));
                ctx.Response.StatusCode = ok ? 200 : path.StartsWith("/strict/") ? 400 : 404;
                byte[] body = Encoding.UTF8.GetBytes(ok ? Report : "no");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            _server.Close();
        }

        static TelriTor.PowerPack.Common.DtsBaseTask NewTask(string urlMode, string url, string target, string overwrite)
        {
            return Load("TelriTor.PowerPack.Task.DownloadFileTask.DownloadFileTask", TaskXml("DownloadFileTask",
                "UrlAccessMode", urlMode, "Url", url, "Connection", "Web", "TargetFileAccessMode", "DirectValue", "TargetFilePath", target, "OverwriteTarget", overwrite));
        }

        [Fact]
        public void Execute_BehindLicenceCheck_DownloadsIntoTheTargetFolder()
        {
            string dir = NewFolder();
            var task = NewTask("DirectValue", _url + "files/report.csv", dir + Path.DirectorySeparatorChar, "False");

            RunBehindCheck(task, "DownloadFile", null, NewVariables(), new Events());

            Assert.Equal(Report, File.ReadAllText(Path.Combine(dir, "report.csv")));
            Directory.Delete(dir, true);
        }

        // Through an HTTP connection: its server URL is downloaded; an existing file is replaced only
        // with OverwriteTarget; a 400 Bad Request falls back to the plain download (which sends a
        // User-Agent) with a warning.
        [Theory]
        [InlineData("files", "True", true, false)]
        [InlineData("files", "False", false, false)]
        [InlineData("strict", "True", true, true)]
        public void HttpConnection_DownloadsTheServerUrl(string folder, string overwrite, bool downloads, bool warns)
        {
            string file = Path.Combine(NewFolder(), "report.csv");
            File.WriteAllText(file, "old");
            var task = NewTask("DirectValueFromConnection", "", file, overwrite);
            var conns = new Connections();
            conns.Add(new ConnectionManager("HTTP") { Name = "Web", ConnectionString = _url + folder + "/report.csv" });
            var events = new Events();

            var ex = Record.Exception(() => RunBehindCheck(task, "DownloadFile", conns, NewVariables(), events));

            Assert.Equal(downloads ? Report : "old", File.ReadAllText(file));
            Assert.Equal(downloads, ex == null);
            Assert.Equal(warns ? 1 : 0, events.Warnings.Count);
        }

        [Fact]
        public void MissingUrl_FailsWithTheServersAnswer()
        {
            string dir = NewFolder();
            var task = NewTask("DirectValue", _url + "gone/report.csv", Path.Combine(dir, "r.csv"), "True");

            var ex = Assert.Throws<WebException>(() => RunBehindCheck(task, "DownloadFile", null, NewVariables(), new Events()));

            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
        }
    }
}
