// SFTP session of an FtpStorageConnection; the protocol is SSH.NET's work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using TelriTor.Common.IO;

namespace TelriTor.IO.Ftp
{
    /// <summary>
    /// Wraps one connected SftpClient. The ConnectionInfo is kept so that Execute can open a second
    /// SSH session with the same logon, algorithms and proxy.
    /// </summary>
    public class SftpFileSystem : FtpFileSystem
    {
        private readonly SftpClient _client;
        private readonly ConnectionInfo _info;
        private readonly FtpStorageConnection _conn;

        private SftpFileSystem(SftpClient client, ConnectionInfo info, FtpStorageConnection conn)
        {
            _client = client;
            _info = info;
            _conn = conn;
        }

        /// <summary>
        /// Logs on as the connection's LogonType says (password, or key file plus password when
        /// one is set). The host key must match TrustedFingerprints and MinimumKeySize. With
        /// SkipLogin the refused logon after the key exchange gives null.
        /// </summary>
        internal static SftpFileSystem Open(FtpStorageConnection conn)
        {
            string user = conn.UserName ?? "";
            var auth = new List<AuthenticationMethod>();
            // Only the "none" method is offered here. The refusal that follows the key exchange is
            // what Open turns into null.
            if (conn.SkipLogin)
                auth.Add(new NoneAuthenticationMethod(user));
            else if (conn.LogonType == FtpLogonType.UserNameAndPassword)
                auth.Add(new PasswordAuthenticationMethod(user, conn.Password ?? ""));
            else if (conn.LogonType == FtpLogonType.KeyFile)
            {
                var key = string.IsNullOrEmpty(conn.PassPhrase) ? new PrivateKeyFile(conn.KeyFilePath) : new PrivateKeyFile(conn.KeyFilePath, conn.PassPhrase);
                auth.Add(new PrivateKeyAuthenticationMethod(user, key));
                // A set password is offered as a second method, after the key.
                if (!string.IsNullOrEmpty(conn.Password))
                    auth.Add(new PasswordAuthenticationMethod(user, conn.Password));
            }
            else
                throw new NotSupportedException("LogonType " + conn.LogonType + " is not available for SFTP here; use UserNameAndPassword or KeyFile.");

            // A port of 0 or less falls back to 22.
            int port = conn.Port > 0 ? conn.Port : 22;
            var proxy = conn.Proxy;
            // A proxy whose type is None counts as no proxy.
            ConnectionInfo info = proxy != null && proxy.ProxyType != SocketProxyType.None
                ? new ConnectionInfo(conn.ServerName, port, user, ToSshProxyType(proxy.ProxyType), proxy.ProxyHost, proxy.ProxyPort, proxy.ProxyUser, proxy.ProxyPassword, auth.ToArray())
                : new ConnectionInfo(conn.ServerName, port, user, auth.ToArray());
            // Timeout is in seconds. A value of 0 or less keeps SSH.NET's default, and the same
            // holds for OperationTimeout below.
            if (conn.Timeout > 0) info.Timeout = TimeSpan.FromSeconds(conn.Timeout);
            // These calls trim SSH.NET's algorithm sets in place on info, so they must run before
            // Connect negotiates from them.
            KeepOnly(info.KeyExchangeAlgorithms, conn.KeyExchangeAlgorithms);
            KeepOnly(info.HostKeyAlgorithms, conn.HostKeyAlgorithms);
            KeepOnly(info.Encryptions, conn.EncryptionAlgorithms);
            KeepOnly(info.HmacAlgorithms, conn.MacAlgorithms);

            var client = new SftpClient(info);
            if (conn.Timeout > 0) client.OperationTimeout = TimeSpan.FromSeconds(conn.Timeout);
            if (conn.KeepAliveDuringTransfer) client.KeepAliveInterval = TimeSpan.FromMinutes(10);
            // 64 KiB, i.e. 65536 bytes.
            if (conn.UseLargeBuffer) client.BufferSize = 64 * 1024;

            // This holds the reason the host key was turned down. The handler sets it and the
            // catch below rethrows with it.
            string refused = null;
            client.HostKeyReceived += (s, e) =>
            {
                // The fingerprint is recorded before the checks, so a refused key is still shown.
                // The SkipLogin catch also relies on it being set.
                conn.CurrentFingerprint = e.FingerPrintMD5;
                // Key size is checked first, so a short key is refused even when its fingerprint
                // is trusted. A MinimumKeySize of 0 skips this check.
                if (conn.MinimumKeySize > 0 && e.KeyLength < conn.MinimumKeySize)
                    refused = "Host key of " + conn.ServerName + " has " + e.KeyLength + " bits, less than MinimumKeySize " + conn.MinimumKeySize + ".";
                else if (!conn.IsTrustedFingerprint(e.FingerPrintMD5))
                    refused = "Host key fingerprint " + e.FingerPrintMD5 + " of " + conn.ServerName + " is not in TrustedFingerprints.";
                e.CanTrust = refused == null;
            };

            // Every failure path disposes the client, since it is never returned.
            try
            {
                client.Connect();
            }
            catch (SshAuthenticationException) when (conn.SkipLogin && conn.CurrentFingerprint != null)
            {
                // A refused logon with a recorded fingerprint means the key exchange finished.
                // Under SkipLogin that is the expected outcome, not an error.
                client.Dispose();
                return null;
            }
            catch (SshConnectionException) when (refused != null)
            {
                client.Dispose();
                // This replaces SSH.NET's generic message with the reason set in the handler.
                throw new SshConnectionException(refused);
            }
            catch
            {
                client.Dispose();
                throw;
            }

            // Later relative paths resolve against this directory.
            if (!string.IsNullOrEmpty(conn.DefaultDirectory))
                client.ChangeDirectory(conn.DefaultDirectory);
            return new SftpFileSystem(client, info, conn);
        }

        private static ProxyTypes ToSshProxyType(SocketProxyType type)
        {
            // Socks4a is sent as Socks4. Any other type becomes Http.
            switch (type)
            {
                case SocketProxyType.Socks4:
                case SocketProxyType.Socks4a:
                    return ProxyTypes.Socks4;
                case SocketProxyType.Socks5:
                    return ProxyTypes.Socks5;
                default:
                    return ProxyTypes.Http;
            }
        }

        /// <summary>
        /// Removes the algorithms the comma-separated list does not name; a blank list or "any"
        /// keeps all.
        /// </summary>
        private static void KeepOnly<T>(IDictionary<string, T> algorithms, string list)
        {
            if (string.IsNullOrWhiteSpace(list)) return;
            // Example: " [aes256-ctr], aes128-ctr ," gives aes256-ctr and aes128-ctr. Empty
            // entries are dropped and matching ignores case.
            var names = list.Split(',').Select(n => n.Trim().Trim('[', ']')).Where(n => n.Length > 0).ToList();
            if (names.Any(n => n.Equals("any", StringComparison.OrdinalIgnoreCase))) return;
            // The keys are copied first because the loop removes entries from the dictionary.
            foreach (var key in algorithms.Keys.ToList())
                if (!names.Contains(key, StringComparer.OrdinalIgnoreCase))
                    algorithms.Remove(key);
        }

        public override bool IsConnected
        {
            get { return _client.IsConnected; }
        }

        /// <summary>
        /// Links, devices and other items that are neither file nor folder are left out, unless
        /// TreatUnknownItemsAsFiles lists them as files.
        /// </summary>
        public override List<FtpItem> List(string folder)
        {
            // The server's "." and ".." entries are dropped.
            return _client.ListDirectory(folder)
                .Where(f => f.Name != "." && f.Name != "..")
                .Where(f => f.IsRegularFile || f.IsDirectory || _conn.TreatUnknownItemsAsFiles)
                .Select(ToItem).ToList();
        }

        public override FtpItem GetItem(string path)
        {
            // A missing path gives null instead of an exception.
            return _client.Exists(path) ? ToItem(_client.Get(path)) : null;
        }

        /// <summary>
        /// Directories report size 0. Owner is the numeric user id as text.
        /// </summary>
        private static FtpItem ToItem(ISftpFile f)
        {
            // The order is owner, group, others, each as read, write, execute, so i % 3 picks r, w
            // or x. Example: mode 644 gives "rw-r--r--".
            bool[] bits = { f.OwnerCanRead, f.OwnerCanWrite, f.OwnerCanExecute, f.GroupCanRead, f.GroupCanWrite, f.GroupCanExecute, f.OthersCanRead, f.OthersCanWrite, f.OthersCanExecute };
            return new FtpItem
            {
                Name = f.Name,
                FullPath = f.FullName,
                IsDirectory = f.IsDirectory,
                Size = f.IsDirectory ? 0 : f.Length,
                ModifiedUtc = f.LastWriteTimeUtc,
                Owner = f.UserId.ToString(),
                Permissions = new string(bits.Select((b, i) => b ? "rwx"[i % 3] : '-').ToArray())
            };
        }

        public override void Download(string path, Stream target)
        {
            using (var source = _client.OpenRead(path))
                Copy(source, target, _conn.MaxDownloadSpeedKbps);
        }

        public override void Upload(Stream source, string path, bool append)
        {
            // Without append, Create truncates an existing file or makes a new one.
            using (var target = _client.Open(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
                Copy(source, target, _conn.MaxUploadSpeedKbps);
        }

        public override void DeleteFile(string path)
        {
            _client.DeleteFile(path);
        }

        public override void CreateDirectory(string path)
        {
            _client.CreateDirectory(path);
        }

        public override void DeleteDirectory(string path)
        {
            _client.DeleteDirectory(path);
        }

        public override void Rename(string path, string newPath)
        {
            _client.RenameFile(path, newPath);
        }

        public override void SetModifiedTime(string path, DateTime utc)
        {
            // All attributes are read and sent back with only the write time changed.
            var attributes = _client.GetAttributes(path);
            attributes.LastWriteTimeUtc = utc;
            _client.SetAttributes(path, attributes);
        }

        /// <summary>
        /// Runs the command in an SSH session of its own; a non-zero exit status throws with the
        /// command's error output.
        /// </summary>
        public override string Execute(string command)
        {
            // This is a separate session, so the SFTP client is not touched.
            using (var ssh = new SshClient(_info))
            {
                // Here the host key is checked against TrustedFingerprints only.
                ssh.HostKeyReceived += (s, e) => e.CanTrust = _conn.IsTrustedFingerprint(e.FingerPrintMD5);
                ssh.Connect();
                var cmd = ssh.RunCommand(command);
                if (cmd.ExitStatus != 0)
                    throw new SshException("Command failed with exit status " + cmd.ExitStatus + ": " + cmd.Error);
                return cmd.Result;
            }
        }

        public override void Dispose()
        {
            // Disconnect happens only while connected; Dispose follows either way.
            if (_client.IsConnected) _client.Disconnect();
            _client.Dispose();
        }
    }
}
