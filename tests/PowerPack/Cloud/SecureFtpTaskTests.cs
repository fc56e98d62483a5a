using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.IO.Ftp;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;
using TelriTor.PowerPack.Task.SecureFtpTask;
using Xunit;
using static TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness;

namespace TelriTor.Tests.PowerPack.Cloud
{
    /// <summary>
    /// The Secure FTP Task against Debian's sshd (127.0.0.1:2222) and vsftpd (127.0.0.1:2121),
    /// user telritorsftp, as .ci/run starts them, through a Secure FTP connection manager.
    /// </summary>
    public class SecureFtpTaskTests : IDisposable
    {
        /// <summary>
        /// The SFTP string has no Protocol key. The FTP string below adds Protocol=Ftp and
        /// EncryptionMode=None, so the same task and the same account also run over plain FTP.
        /// </summary>
        const string SftpConnStr = "Server=127.0.0.1;Port=2222;User=telritorsftp;Password=TelriTor-Sftp1";
        const string FtpConnStr = "Protocol=Ftp;EncryptionMode=None;Server=127.0.0.1;Port=2121;User=telritorsftp;Password=TelriTor-Sftp1";

        /// <summary>
        /// Every remote path in a test sits under this folder, which Dispose deletes recursively.
        /// </summary>
        readonly string _remote = "/home/telritorsftp/" + NewName("h22");
        /// <summary>
        /// Two of the three local files match *.txt, so tests can check that c.log is left out.
        /// </summary>
        readonly string _local = LocalFolder("a.txt", "b.txt", "c.log");
        /// <summary>
        /// The helper's own connection does setup, checks and cleanup independently of the task
        /// under test.
        /// </summary>
        readonly FtpStorageConnection _conn = new FtpStorageConnection { ConnectionString = SftpConnStr };
        readonly FtpStorageHelper _helper = new FtpStorageHelper();
        readonly Variables _vars = Variables();
        readonly Events _events = new Events();

        public void Dispose()
        {
            // The remote folder is removed while the helper is still connected. Only then does it
            // disconnect, and the local folder goes last.
            _helper.DeleteFolder(_conn, new FileSpecs(_remote + "/"), true);
            _conn.Disconnect();
            Directory.Delete(_local, true);
        }

        void Run(FtpStorageAction action, string source, string target = null, string connStr = SftpConnStr)
        {
            var task = new SecureFtpTask { StorageAction = action, SourcePathValue = source, TargetPathValue = target, ResultVariable = "User::Result" };
            // Source and target both name the single "Ftp" connection, so remote-to-remote actions
            // stay on one server.
            task.SourceStorageConnection = task.TargetStorageConnection = "Ftp";
            var conns = Connections(Connection("Ftp", new SecureFtpConnectionManager(), connStr));
            RunBehindCheck(task, "ExecuteCurrentUsingWorker", conns, _vars, _events);
        }

        /// <summary>
        /// Names are sorted so that assertions do not depend on the server's listing order.
        /// </summary>
        string[] RemoteFiles(string folder) => _helper.GetBlobInfoList(_conn, new FileSpecs(folder + "/*")).Select(f => f.Name).OrderBy(n => n).ToArray();

        /// <summary>
        /// CreateTargetFolder lets a test upload into a folder that does not exist yet. The
        /// trailing slash marks the target as a folder.
        /// </summary>
        void Upload(string pattern, string folder) => _helper.UploadLocalToCloudStorage(new FileSpecs(Path.Combine(_local, pattern)), _conn, new FileSpecs(folder + "/") { CreateTargetFolder = true }, false);

        [Theory]
        [InlineData(SftpConnStr)]
        [InlineData(FtpConnStr)]
        public void UploadThenDownload_MovesFilesBothWays(string connStr)
        {
            Run(FtpStorageAction.UploadFile, Path.Combine(_local, "*.txt"), _remote + "/up/", connStr);
            Assert.Equal(new[] { "a.txt", "b.txt" }, RemoteFiles(_remote + "/up"));

            string back = Path.Combine(_local, "back");
            // The trailing slash makes "back" a target folder. It does not exist before the
            // download.
            Run(FtpStorageAction.DownloadFile, _remote + "/up/b.txt", back + "/", connStr);
            Assert.Equal("content of b.txt", File.ReadAllText(Path.Combine(back, "b.txt")));
        }

        [Fact]
        public void FileList_PutsFileTableIntoResultVariable()
        {
            Upload("*.*", _remote + "/l");

            Run(FtpStorageAction.GetFileList, _remote + "/l/*.txt");

            var table = (DataTable)_vars["User::Result"].Value;
            // Rows are sorted because the table's row order is not fixed.
            Assert.Equal(new[] { "a.txt", "b.txt" }, table.Rows.Cast<DataRow>().Select(r => (string)r["ShortName"]).OrderBy(n => n));
        }

        [Fact]
        public void Delete_RemovesMatchingFilesOnly()
        {
            Upload("*.*", _remote + "/d");

            Run(FtpStorageAction.DeleteFile, _remote + "/d/*.txt");

            Assert.Equal(new[] { "c.log" }, RemoteFiles(_remote + "/d"));
        }

        [Fact]
        public void CopyFile_MovesTheFileIntoTargetFolder()
        {
            // The task hands CopyOrMove deleteSrcAfterCopy=true for this action, as 013's MoveFile.
            Upload("a.txt", _remote + "/src");

            // Both sides are asserted, because this action is expected to leave the source folder
            // empty.
            Run(FtpStorageAction.CopyFile, _remote + "/src/a.txt", _remote + "/dst/");

            Assert.Empty(RemoteFiles(_remote + "/src"));
            Assert.Equal(new[] { "a.txt" }, RemoteFiles(_remote + "/dst"));
        }

        /// <summary>
        /// The size arrives as a long, which is why 16L is used. Asking whether an absent file
        /// exists gives false, not an error.
        /// </summary>
        [Theory]
        [InlineData(FtpStorageAction.GetFileSize, "a.txt", 16L)]
        [InlineData(FtpStorageAction.DoesFileExists, "none.txt", false)]
        public void FileProperty_GoesIntoResultVariable(FtpStorageAction action, string file, object expected)
        {
            Upload("a.txt", _remote + "/p");

            Run(action, _remote + "/p/" + file);

            Assert.Equal(expected, _vars["User::Result"].Value);
        }

        [Fact]
        public void ConnectionManager_SavesSecretsApartFromConnectionString()
        {
            var doc = new XmlDocument();
            // ProxyPassword is set so the test covers a second secret besides the login password.
            new SecureFtpConnectionManager { ConnectionString = SftpConnStr, ProxyPassword = "pp" }.SaveToXML(doc, null);

            // The password must not appear in the saved ConnectionString attribute, yet
            // LoadFromXML must restore it.
            Assert.DoesNotContain("TelriTor-Sftp1", doc.DocumentElement.GetAttribute("ConnectionString"));
            var loaded = new SecureFtpConnectionManager();
            loaded.LoadFromXML(doc.DocumentElement, null);
            Assert.Equal("TelriTor-Sftp1", loaded.InnerConnection.Password);
            Assert.Equal("pp", loaded.InnerConnection.Proxy.ProxyPassword);
            Assert.Equal("127.0.0.1", loaded.ServerName);
        }
    }
}
