// FTP and FTPS session of an FtpStorageConnection; the protocol is FluentFTP's work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using FluentFTP;
using FluentFTP.Exceptions;
using FluentFTP.Proxy.SyncProxy;
using TelriTor.Common;
using TelriTor.Common.IO;

namespace TelriTor.IO.Ftp
{
    public class ClassicFtpFileSystem : FtpFileSystem
    {
        private readonly FtpClient _client;
        private readonly FtpStorageConnection _conn;

        /// <summary>
        /// Instances come only from Open, after Connect succeeded.
        /// </summary>
        private ClassicFtpFileSystem(FtpClient client, FtpStorageConnection conn)
        {
            _client = client;
            _conn = conn;
        }

        /// <summary>
        /// Connects with the connection's encryption, TLS versions, data connection mode, rate
        /// limits and proxy. A server certificate is accepted when its thumbprint is in
        /// TrustedFingerprints, or (with none listed) when it is valid or IgnoreCertificateErrors is
        /// set. With SkipLogin a refused logon gives null.
        /// </summary>
        internal static ClassicFtpFileSystem Open(FtpStorageConnection conn)
        {
            var config = new FtpConfig
            {
                EncryptionMode = EnumHelper.ConvertEnumTypeByName<Ftp.FtpEncryptionMode, FluentFTP.FtpEncryptionMode>(conn.EncryptionMode),
                SslProtocols = ToSslProtocols(conn.MinSslTlsVersion, conn.MaxSslTlsVersion),
                DataConnectionType = conn.UseActiveMode ? FtpDataConnectionType.AutoActive : FtpDataConnectionType.AutoPassive,
                DownloadDataType = conn.TransferMode == FtpDataTransferMode.Ascii ? FtpDataType.ASCII : FtpDataType.Binary,
                UploadDataType = conn.TransferMode == FtpDataTransferMode.Ascii ? FtpDataType.ASCII : FtpDataType.Binary,
                DownloadRateLimit = (uint)Math.Max(0, conn.MaxDownloadSpeedKbps),
                UploadRateLimit = (uint)Math.Max(0, conn.MaxUploadSpeedKbps),
                Noop = conn.KeepAliveDuringTransfer,
                NoopInterval = 10 * 60 * 1000,
                TimeConversion = FtpDate.UTC
            };
            // Timeout is in seconds: 30 gives 30000 ms for all four timeouts; 0 or less keeps
            // FluentFTP's defaults.
            if (conn.Timeout > 0)
                config.ConnectTimeout = config.ReadTimeout = config.DataConnectionConnectTimeout = config.DataConnectionReadTimeout = conn.Timeout * 1000;
            if (!string.IsNullOrEmpty(conn.ClientCertificateFilePath))
                config.ClientCertificates.Add(new X509Certificate2(conn.ClientCertificateFilePath, conn.PassPhrase));

            // A port of 0 or less picks 990 for Implicit TLS and 21 otherwise.
            int port = conn.Port > 0 ? conn.Port : (conn.EncryptionMode == Ftp.FtpEncryptionMode.Implicit ? 990 : 21);
            // Null fields become empty strings.
            var credentials = new NetworkCredential(conn.UserName ?? "", conn.Password ?? "", conn.Account ?? "");
            FtpClient client;
            var proxy = conn.Proxy;
            // Any proxy type other than the three Socks kinds goes through an HTTP 1.1 proxy.
            if (proxy != null && proxy.ProxyType != SocketProxyType.None)
            {
                var profile = new FtpProxyProfile
                {
                    ProxyHost = proxy.ProxyHost, ProxyPort = proxy.ProxyPort,
                    ProxyCredentials = string.IsNullOrEmpty(proxy.ProxyUser) ? null : new NetworkCredential(proxy.ProxyUser, proxy.ProxyPassword, proxy.ProxyDomain),
                    FtpHost = conn.ServerName, FtpPort = port, FtpCredentials = credentials
                };
                if (proxy.ProxyType == SocketProxyType.Socks4) client = new FtpClientSocks4Proxy(profile);
                else if (proxy.ProxyType == SocketProxyType.Socks4a) client = new FtpClientSocks4aProxy(profile);
                else if (proxy.ProxyType == SocketProxyType.Socks5) client = new FtpClientSocks5Proxy(profile);
                else client = new FtpClientHttp11Proxy(profile);
                // The proxy clients are built from the profile alone, so the config is assigned
                // afterwards.
                client.Config = config;
            }
            else
                client = new FtpClient(conn.ServerName, credentials, port, config);

            // Registered before Connect, because the certificate is checked during it.
            client.ValidateCertificate += (c, e) =>
            {
                // The fingerprint is stored even for a rejected certificate, so callers can show
                // what the server sent.
                conn.CurrentFingerprint = e.Certificate.GetCertHashString();
                // Once fingerprints are listed, policy errors and IgnoreCertificateErrors no
                // longer count.
                e.Accept = string.IsNullOrWhiteSpace(conn.TrustedFingerprints)
                    ? conn.IgnoreCertificateErrors || e.PolicyErrors == SslPolicyErrors.None
                    : conn.IsTrustedFingerprint(conn.CurrentFingerprint);
            };

            try
            {
                client.Connect();
            }
            catch (FtpAuthenticationException) when (conn.SkipLogin)
            {
                // The client is disposed on every failed connect, so no socket stays open.
                client.Dispose();
                return null;
            }
            catch
            {
                client.Dispose();
                throw;
            }

            if (!string.IsNullOrEmpty(conn.DefaultDirectory))
                client.SetWorkingDirectory(conn.DefaultDirectory);
            return new ClassicFtpFileSystem(client, conn);
        }

        /// <summary>
        /// The TLS versions from min to max; None, Any and Auto leave that end open, and both open
        /// leaves the choice to the system.
        /// </summary>
        private static SslProtocols ToSslProtocols(FtpSslTlsVersion min, FtpSslTlsVersion max)
        {
            // protocols[i] is used for versions[i]; both arrays must keep the same length and
            // order.
            var versions = new[] { FtpSslTlsVersion.Tls10, FtpSslTlsVersion.Tls11, FtpSslTlsVersion.Tls12, FtpSslTlsVersion.Tls13 };
            var protocols = new[] { SslProtocols.Tls, SslProtocols.Tls11, SslProtocols.Tls12, (SslProtocols)12288 };
            // Both ends open gives None, which leaves the choice to the system.
            if (min < FtpSslTlsVersion.Tls10 && max < FtpSslTlsVersion.Tls10) return SslProtocols.None;
            var ret = SslProtocols.None;
            // With min Tls11 and max Any, the last three entries are combined.
            for (int i = 0; i < versions.Length; i++)
                if ((min < FtpSslTlsVersion.Tls10 || versions[i] >= min) && (max < FtpSslTlsVersion.Tls10 || versions[i] <= max))
                    ret |= protocols[i];
            return ret;
        }

        public override bool IsConnected
        {
            get { return _client.IsConnected; }
        }

        /// <summary>
        /// Links and other items that are neither file nor folder are left out, unless
        /// TreatUnknownItemsAsFiles lists them as files.
        /// </summary>
        public override List<FtpItem> List(string folder)
        {
            return _client.GetListing(folder)
                .Where(f => f.Name != "." && f.Name != "..")
                .Where(f => f.Type == FtpObjectType.File || f.Type == FtpObjectType.Directory || _conn.TreatUnknownItemsAsFiles)
                .Select(f => new FtpItem
                {
                    Name = f.Name,
                    FullPath = f.FullName,
                    IsDirectory = f.Type == FtpObjectType.Directory,
                    Size = f.Type == FtpObjectType.Directory ? 0 : Math.Max(0, f.Size),
                    ModifiedUtc = f.Modified == DateTime.MinValue ? (DateTime?)null : f.Modified,
                    Owner = f.RawOwner,
                    Permissions = f.RawPermissions
                }).ToList();
        }

        public override FtpItem GetItem(string path)
        {
            // The last path segment: "/a/b/" gives "b".
            string name = path.TrimEnd('/').Split('/').Last();
            // A file is checked before a folder of the same path.
            if (_client.FileExists(path))
            {
                DateTime modified = _client.GetModifiedTime(path);
                // Owner and permissions come from the listing and stay null when it shows no file
                // entry.
                var listed = _client.GetListing(path).FirstOrDefault(f => f.Type == FtpObjectType.File);
                return new FtpItem
                {
                    Name = name, FullPath = path, Size = _client.GetFileSize(path),
                    ModifiedUtc = modified == DateTime.MinValue ? (DateTime?)null : modified,
                    Owner = listed?.RawOwner, Permissions = listed?.RawPermissions
                };
            }
            if (_client.DirectoryExists(path))
                return new FtpItem { Name = name, FullPath = path, IsDirectory = true };
            return null;
        }

        public override void Download(string path, Stream target)
        {
            // A false result becomes an exception, so callers never get a silent partial download.
            if (!_client.DownloadStream(target, path))
                throw new IOException("Download of " + path + " failed.");
        }

        public override void Upload(Stream source, string path, bool append)
        {
            if (_client.UploadStream(source, path, append ? FtpRemoteExists.AddToEnd : FtpRemoteExists.Overwrite) == FtpStatus.Failed)
                throw new IOException("Upload to " + path + " failed.");
        }

        public override void DeleteFile(string path)
        {
            _client.DeleteFile(path);
        }

        public override void CreateDirectory(string path)
        {
            _client.CreateDirectory(path, false);
        }

        public override void DeleteDirectory(string path)
        {
            _client.DeleteDirectory(path);
        }

        public override void Rename(string path, string newPath)
        {
            _client.Rename(path, newPath);
        }

        public override void SetModifiedTime(string path, DateTime utc)
        {
            _client.SetModifiedTime(path, utc);
        }

        /// <summary>
        /// Sends the command on the control connection; a failure reply throws.
        /// </summary>
        public override string Execute(string command)
        {
            var reply = _client.Execute(command);
            if (!reply.Success)
                throw new FtpCommandException(reply);
            // Info lines, when present, come before the final reply message.
            return string.IsNullOrEmpty(reply.InfoMessages) ? reply.Message : reply.InfoMessages + reply.Message;
        }

        public override void Dispose()
        {
            _client.Dispose();
        }
    }
}
