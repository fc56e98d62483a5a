using System;
using System.IO;
using System.Net;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Tests.Common;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class DownloadFileTaskTests : IDisposable
    {
        const string Report = "id,total\n1001,99.25\n";
        /// <summary>
        /// Answer is static so that the field initializer can use it.
        /// </summary>
        readonly LocalHttpServer _server = new LocalHttpServer(Answer);
        readonly string _url;

        public DownloadFileTaskTests()
        {
            _url = _server.Url;
        }

        // /files/* gives the report; /strict/* answers 400 Bad Request to a request without a
        // User-Agent; anything else is 404.
        static Tuple<int, string> Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            // /strict/ with a User-Agent gives 200, /strict/ without one gives 400, and any path
            // outside /files/ and /strict/ gives 404.
            bool ok = path.StartsWith("/files/") || (path.StartsWith("/strict/") && !string.IsNullOrEmpty(request.UserAgent));
            return Tuple.Create(ok ? 200 : path.StartsWith("/strict/") ? 400 : 404, ok ? Report : "no");
        }

        public void Dispose()
        {
            _server.Dispose();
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
            // The trailing separator marks the target as a folder, so the file takes its name from
            // the URL: report.csv.
            var task = NewTask("DirectValue", _url + "files/report.csv", dir + Path.DirectorySeparatorChar, "False");

            RunBehindCheck(task, "DownloadFile", null, NewVariables(), new Events());

            Assert.Equal(Report, File.ReadAllText(Path.Combine(dir, "report.csv")));
            Directory.Delete(dir, true);
        }

        // A direct URL replaces an existing file only with OverwriteTarget, as a connection does.
        [Fact]
        public void DirectUrl_KeepsAnExistingFileWithoutOverwriteTarget()
        {
            string file = Path.Combine(NewFolder(), "report.csv");
            File.WriteAllText(file, "old");

            // The existing file must make the download throw, and its content must stay "old".
            Assert.ThrowsAny<Exception>(() => RunBehindCheck(NewTask("DirectValue", _url + "files/report.csv", file, "False"), "DownloadFile", null, NewVariables(), new Events()));

            Assert.Equal("old", File.ReadAllText(file));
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
            // The URL is empty here and comes from the "Web" connection named in NewTask.
            var task = NewTask("DirectValueFromConnection", "", file, overwrite);
            var conns = new Connections();
            // This is a plain HTTP connection manager whose connection string is the server URL.
            conns.Add(new ConnectionManager("HTTP") { Name = "Web", ConnectionString = _url + folder + "/report.csv" });
            var events = new Events();

            // The exception is recorded rather than asserted, because only the rows with
            // downloads=false expect one.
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

            // Assert.Throws needs exactly WebException, whose response carries the 404.
            var ex = Assert.Throws<WebException>(() => RunBehindCheck(task, "DownloadFile", null, NewVariables(), new Events()));

            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
        }
    }
}
