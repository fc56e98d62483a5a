using System;
using System.IO;
using System.Linq;
using FluentFTP.Exceptions;
using Renci.SshNet.Common;
using TelriTor.Common;
using TelriTor.IO;
using TelriTor.IO.Ftp;
using TelriTor.IO.Security;
using Xunit;

namespace TelriTor.Tests.IO
{
    /// <summary>
    /// Runs against Debian's sshd (127.0.0.1:2222) and vsftpd (127.0.0.1:2121) with user
    /// telritorsftp, as .ci/run starts them.
    /// </summary>
    public class SftpTests : IDisposable
    {
        const string ConnStr = "Server=127.0.0.1;Port=2222;User=telritorsftp;Password=TelriTor-Sftp1";
        const string FtpConnStr = "Protocol=Ftp;EncryptionMode=None;Server=127.0.0.1;Port=2121;User=telritorsftp;Password=TelriTor-Sftp1";
        /// <summary>
        /// Unique remote and local folders per test instance; Dispose removes both.
        /// </summary>
        readonly string _remote = "/home/telritorsftp/t" + Guid.NewGuid().ToString("N");
        readonly string _local = Path.Combine(Path.GetTempPath(), "h17sftp" + Guid.NewGuid().ToString("N"));
        readonly FtpStorageConnection _conn = new FtpStorageConnection { ConnectionString = ConnStr };
        readonly FtpStorageHelper _helper = new FtpStorageHelper();

        public SftpTests()
        {
            Directory.CreateDirectory(Path.Combine(_local, "src", "sub"));
            File.WriteAllText(Path.Combine(_local, "src", "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(_local, "src", "skip.log"), "log");
            File.WriteAllText(Path.Combine(_local, "src", "sub", "b.txt"), "beta");
        }

        public void Dispose()
        {
            // Cleanup runs while the connection is still open, before Disconnect.
            _helper.DeleteFolder(_conn, new FileSpecs(_remote + "/"), true);
            _conn.Disconnect();
            Directory.Delete(_local, true);
        }

        static FileSpecs Specs(string path, bool recursive = false, FileOverwriteAction action = FileOverwriteAction.OverwriteAll)
        {
            return new FtpFileSpecs(false, path) { Recursive = recursive, CreateTargetFolder = true, ActionOnExistingFiles = action };
        }

        FtpStorageConnection Connection(FtpProtocol protocol)
        {
            // The SFTP case reuses _conn, which Dispose then disconnects. The FTP case builds a
            // new connection on every call.
            return protocol == FtpProtocol.Sftp ? _conn : new FtpStorageConnection { ConnectionString = FtpConnStr };
        }

        void UploadSources(FtpProtocol protocol = FtpProtocol.Sftp)
        {
            var target = Specs(_remote + "/up/");
            // Keeps sub/ under up/, so b.txt lands at up/sub/b.txt.
            target.RetainFolderStructure = true;
            _helper.UploadLocalToCloudStorage(Specs(Path.Combine(_local, "src", "*.txt"), true), Connection(protocol), target, false);
        }

        [Theory]
        [InlineData(FtpProtocol.Sftp)]
        [InlineData(FtpProtocol.Ftp)]
        public void UploadedFilesDownloadWithTheirFolders(FtpProtocol protocol)
        {
            UploadSources(protocol);
            var back = Specs(Path.Combine(_local, "back") + "/");
            back.RetainFolderStructure = true;

            _helper.DownloadCloudStorageToLocal(Connection(protocol), Specs(_remote + "/up/*", true), back, false);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(_local, "back", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(_local, "back", "sub", "b.txt")));
            Assert.False(File.Exists(Path.Combine(_local, "back", "skip.log")));
        }

        [Theory]
        [InlineData(FtpProtocol.Sftp, true, "a.txt,sub/b.txt")]
        [InlineData(FtpProtocol.Sftp, false, "a.txt")]
        [InlineData(FtpProtocol.Ftp, true, "a.txt,sub/b.txt")]
        public void ListingFollowsPatternAndRecursion(FtpProtocol protocol, bool recursive, string expected)
        {
            // Files are always uploaded over SFTP. The FTP case lists them through the other
            // server under the same remote path.
            UploadSources();

            // Keys are cut to the part after "/up/", e.g. ".../up/sub/b.txt" becomes "sub/b.txt".
            var keys = _helper.GetBlobInfoList(Connection(protocol), Specs(_remote + "/up/*.txt", recursive)).Select(o => o.Key.Substring(o.Key.IndexOf("/up/") + 4));

            Assert.Equal(expected, string.Join(",", keys.OrderBy(k => k)));
        }

        [Fact]
        public void FileTableIsSortedBySize()
        {
            UploadSources();
            var specs = Specs(_remote + "/up/*", true);
            specs.EnableSort = true;
            specs.SortBy = FileProperty.Size;
            specs.SortDirection = SortDirection.Descending;

            var table = _helper.GetBlobListAsDataTable(_conn, specs);

            // "alpha" is 5 bytes and "beta" is 4, so descending size puts a.txt first.
            Assert.Equal(new[] { 5L, 4L }, table.Rows.Cast<System.Data.DataRow>().Select(r => (long)r["FileSize"]));
            Assert.Equal(_remote + "/up/a.txt", table.Rows[0]["FileName"]);
        }

        [Fact]
        public void DeleteRemovesOnlyTheMatchingFiles()
        {
            UploadSources();

            // The pattern is not recursive, so sub/b.txt survives even though the folder is
            // shared.
            _helper.DeleteFiles(_conn, Specs(_remote + "/up/a*"), false);

            Assert.False(_helper.Exists(_conn, _remote + "/up/a.txt"));
            Assert.True(_helper.Exists(_conn, _remote + "/up/sub/b.txt"));
        }

        [Theory]
        [InlineData(FileOverwriteAction.OverwriteAll, "alpha")]
        [InlineData(FileOverwriteAction.SkipAll, "old")]
        [InlineData(FileOverwriteAction.ThrowException, null)]
        public void ExistingTargetFollowsTheOverwriteAction(FileOverwriteAction action, string expected)
        {
            // Seeds the target with "old"; the ThrowException row then expects IOException.
            _helper.CreateNewFile(_conn, Specs(_remote + "/a.txt"), "old");
            Action upload = () => _helper.UploadLocalToCloudStorage(Specs(Path.Combine(_local, "src", "a.txt")), _conn, Specs(_remote + "/a.txt", action: action), false);

            if (expected == null)
                Assert.Throws<IOException>(upload);
            else
            {
                upload();
                using (var reader = new StreamReader(_helper.GetReadStream(_conn, Specs(_remote + "/a.txt"), false)))
                    Assert.Equal(expected, reader.ReadToEnd());
            }
        }

        [Fact]
        public void StreamWriterUploadsWhenClosed()
        {
            // The content reaches the server only once the writer is disposed.
            using (var writer = _conn.GetStreamWriter(Specs(_remote + "/out/rows.csv")))
                writer.Write("id,name");

            using (var reader = _conn.GetStreamReader(Specs(_remote + "/out/rows.csv")))
                Assert.Equal("id,name", reader.ReadToEnd());
        }

        [Fact]
        public void AppendedContentStartsOnANewLine()
        {
            _helper.CreateNewFile(_conn, Specs(_remote + "/log.txt"), "one");
            _helper.CreateNewFile(_conn, Specs(_remote + "/log.txt"), "two", false, true, false);

            // The expected size is 3 + the length of Environment.NewLine + 3, e.g. 7 where NewLine
            // is one character.
            Assert.Equal((long)("one" + Environment.NewLine + "two").Length, _helper.GetCloudFileProperty(_conn, Specs(_remote + "/log.txt"), "Size", false));
        }

        [Fact]
        public void MissingRemoteFileIsReported()
        {
            var missing = _remote + "/none.txt";

            // The exception's FileName carries the remote path.
            var ex = Assert.Throws<FileNotFoundException>(() => _helper.DownloadCloudStorageToLocal(_conn, Specs(missing), Specs(Path.Combine(_local, "none.txt")), false));

            Assert.Equal(missing, ex.FileName);
            // With its last argument true, a missing file yields null rather than an exception.
            Assert.Null(_helper.GetCloudFileProperty(_conn, Specs(missing), "Size", true));
        }

        [Theory]
        [InlineData(ConnStr, typeof(SshAuthenticationException))]
        [InlineData(FtpConnStr, typeof(FtpAuthenticationException))]
        public void WrongPasswordIsRefused(string connStr, Type expected)
        {
            // Only the password differs from a working connection string.
            var conn = new FtpStorageConnection { ConnectionString = connStr.Replace("TelriTor-Sftp1", "wrong") };

            Assert.Throws(expected, () => conn.Connect());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlyATrustedHostKeyIsAccepted(bool trustProbed)
        {
            // SkipLogin makes Connect return null but still record the host key fingerprint: 16
            // colon-separated lowercase hex pairs.
            var probe = new FtpStorageConnection { ConnectionString = ConnStr, SkipLogin = true };
            Assert.Null(probe.Connect());
            Assert.Matches("^([0-9a-f]{2}:){15}[0-9a-f]{2}$", probe.CurrentFingerprint);

            // TrustedFingerprints is a comma-separated list. An uppercased copy is still accepted,
            // and an unrelated entry beside it does not block the match.
            var conn = new FtpStorageConnection { ConnectionString = ConnStr, TrustedFingerprints = trustProbed ? "00:11," + probe.CurrentFingerprint.ToUpperInvariant() : "00:11:22" };

            if (trustProbed)
                Assert.NotNull(conn.Connect());
            else
                Assert.Contains("not in TrustedFingerprints", Assert.Throws<SshConnectionException>(() => conn.Connect()).Message);
            // Reached in both branches, because the expected throw is caught by Assert.Throws.
            conn.Disconnect();
        }

        [Fact]
        public void GeneratedKeyLogsOnOnceAuthorized()
        {
            string key = Path.Combine(_local, "id_rsa");
            // The public key overwrites authorized_keys. The finally block deletes that file so
            // later tests are not affected.
            SecurityHelper.CreateKey(2048, "s3cret", key, key + ".pub");
            _helper.UploadLocalToCloudStorage(Specs(key + ".pub"), _conn, Specs("/home/telritorsftp/.ssh/authorized_keys"), false);

            var conn = new FtpStorageConnection { ConnectionString = "Server=127.0.0.1;Port=2222;User=telritorsftp;LogonType=KeyFile;PassPhrase=s3cret;KeyFilePath=" + key };
            try
            {
                Assert.NotNull(conn.Connect());
            }
            finally
            {
                conn.Disconnect();
                _helper.DeleteFiles(_conn, Specs("/home/telritorsftp/.ssh/authorized_keys"), true);
            }
        }

        [Fact]
        public void ConnectionStringHidesTheSecrets()
        {
            // ConnectionString hides the password. ConnectionStringFull round-trips it along with
            // the passphrase, protocol, mode and port 2222.
            var conn = new FtpStorageConnection { ConnectionString = ConnStr + ";PassPhrase=pp;Protocol=Ftp;EncryptionMode=Implicit" };

            Assert.DoesNotContain("TelriTor-Sftp1", conn.ConnectionString);
            var copy = new FtpStorageConnection { ConnectionString = conn.ConnectionStringFull };
            Assert.Equal(new object[] { "TelriTor-Sftp1", "pp", FtpProtocol.Ftp, FtpEncryptionMode.Implicit, 2222 },
                new object[] { copy.Password, copy.PassPhrase, copy.Protocol, copy.EncryptionMode, copy.Port });
        }
    }
}
