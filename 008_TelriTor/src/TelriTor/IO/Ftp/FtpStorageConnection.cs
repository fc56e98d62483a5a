// Settings and session of an SFTP, FTP or FTPS server, written from their callers: the
// connection control (008 IO/UI), the Secure FTP connection manager and task (PowerPack) and
// the cloud storage adapters. The session is an FtpFileSystem (SSH.NET for SFTP, FluentFTP for
// FTP/FTPS); the file work is FtpStorageHelper's.
using System;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.IO;
using TelriTor.Common.Web;

namespace TelriTor.IO.Ftp
{
    /// <summary>
    /// Settings and one open session of an SFTP, FTP or FTPS server. The settings round-trip
    /// through the connection string, so a new setting needs its key both in
    /// LoadPropertiesFromConnectionString and in CreateConnectionStringFromProperties.
    /// </summary>
    public class FtpStorageConnection : CloudConnectionBase, ICloudStorageConnection, IStreamConnection, ISupportConnect, ISupportRetainConnection, IProxySupport
    {
        private FtpFileSystem _fileSystem;

        /// <summary>
        /// The base gets no connection string; the two delegates connect this class's key list to
        /// the base's connection string handling.
        /// </summary>
        public FtpStorageConnection() : base(null, null)
        {
            FuncConnStringToProps = LoadPropertiesFromConnectionString;
            FuncPropsToConnString = CreateConnectionStringFromProperties;
            // Proxy must exist before any connection string is loaded, because the loader writes
            // the proxy keys straight into it.
            Proxy = new ProxyInfo();
            // These defaults stay in place when a connection string lacks their keys, because each
            // key read falls back to the current value.
            EncryptionMode = FtpEncryptionMode.Auto;
            MinSslTlsVersion = FtpSslTlsVersion.Auto;
            MaxSslTlsVersion = FtpSslTlsVersion.Auto;
        }

        #region Settings
        /// <summary>
        /// Only FtpProtocol.Ftp opens ClassicFtpFileSystem; any other value opens SftpFileSystem
        /// (see Connect).
        /// </summary>
        public FtpProtocol Protocol { get; set; }
        public string ServerName { get; set; }

        /// <summary>
        /// 0 means the protocol's port: 22 for SFTP, 990 for implicit FTPS, 21 otherwise.
        /// </summary>
        public int Port { get; set; }
        public string Domain { get; set; }
        public FtpLogonType LogonType { get; set; }
        public FtpEncryptionMode EncryptionMode { get; set; }
        public string KeyFilePath { get; set; }

        /// <summary>
        /// Decrypts KeyFilePath or ClientCertificateFilePath.
        /// </summary>
        public string PassPhrase { get; set; }
        public string ClientCertificateFilePath { get; set; }

        /// <summary>
        /// FTP account, sent with ACCT when the server asks for one after the password.
        /// </summary>
        public string Account { get; set; }
        public bool VerifyChecksumAfterTransfer { get; set; }
        public bool IgnoreCertificateErrors { get; set; }
        public FtpSslTlsVersion MinSslTlsVersion { get; set; }
        public FtpSslTlsVersion MaxSslTlsVersion { get; set; }
        public bool DoNotReuseControlConnectionSession { get; set; }
        public bool DoNotReuseSslSessions { get; set; }
        public FtpDataTransferMode TransferMode { get; set; }

        /// <summary>
        /// Comma-separated fingerprints (SFTP host key, MD5 as "aa:bb:...") or certificate
        /// thumbprints (FTPS) to trust; blank trusts any SFTP host and leaves certificates to the
        /// usual checks. Colons, dashes, blanks and case are ignored when comparing.
        /// </summary>
        public string TrustedFingerprints { get; set; }

        /// <summary>
        /// KB per second; 0 means no limit.
        /// </summary>
        public int MaxDownloadSpeedKbps { get; set; }
        /// <summary>
        /// Same unit and the same 0 rule as MaxDownloadSpeedKbps.
        /// </summary>
        public int MaxUploadSpeedKbps { get; set; }
        public bool UseActiveMode { get; set; }
        public bool EnableCompression { get; set; }
        /// <summary>
        /// With this setting, or the target specs' KeepLastModifiedDateSameAsSource, downloads and
        /// uploads copy the source's modified time onto the target.
        /// </summary>
        public bool EnableRestoreDateTime { get; set; }
        public DateTimeItemsForRestore DateTimeItemsForRestore { get; set; }

        /// <summary>
        /// Folder that relative remote paths start from, and the working folder after logon;
        /// blank means the root ("/").
        /// </summary>
        public string DefaultDirectory { get; set; }
        public bool TreatUnknownItemsAsFiles { get; set; }
        public bool DisableSftp4 { get; set; }
        public bool DisableTransferQueue { get; set; }
        public bool UseSmallPackets { get; set; }
        public bool WaitForServerWelcomeMessage { get; set; }

        /// <summary>
        /// A host key shorter than this many bits is refused; 0 accepts any.
        /// </summary>
        public int MinimumKeySize { get; set; }
        public string PreferredHostKeyAlgorithm { get; set; }

        /// <summary>
        /// Comma-separated SSH algorithm names the client may offer; blank or "any" offers all
        /// that the client knows.
        /// </summary>
        public string KeyExchangeAlgorithms { get; set; }
        public string HostKeyAlgorithms { get; set; }
        public string MacAlgorithms { get; set; }
        public string EncryptionAlgorithms { get; set; }

        /// <summary>
        /// Keeps an idle session open during long transfers (every 10 minutes).
        /// </summary>
        public bool KeepAliveDuringTransfer { get; set; }
        public bool PauseBeforeUploadClose { get; set; }
        public bool SslDoNotInsertEmptyFragment { get; set; }
        public bool UseLargeBuffer { get; set; }
        public FtpLegacyGroupExchangeMode LegacyGroupExchangeMode { get; set; }
        public bool DoNotSendSignals { get; set; }
        public bool DoNotSendAbort { get; set; }
        public string OtherOptions { get; set; }

        /// <summary>
        /// Connect only identifies the server (CurrentFingerprint): SFTP offers no credentials,
        /// and a refused logon is not an error. Used to read a fingerprint before any is trusted.
        /// </summary>
        public bool SkipLogin { get; set; }

        /// <summary>
        /// Fingerprint or certificate thumbprint the server showed on the last Connect.
        /// </summary>
        public string CurrentFingerprint { get; internal set; }
        #endregion

        #region Session
        /// <summary>
        /// Opens a new session (closing any earlier one) and returns it; with SkipLogin it returns
        /// null once the server is identified.
        /// </summary>
        public object Connect()
        {
            // Disconnect comes first so the old session is disposed before _fileSystem is
            // replaced. Clearing CurrentFingerprint keeps a failed open from showing the previous
            // server's value.
            Disconnect();
            CurrentFingerprint = null;
            // With SkipLogin, Open may return null; in that case no session is kept and nothing is
            // logged.
            _fileSystem = Protocol == FtpProtocol.Ftp ? ClassicFtpFileSystem.Open(this) : (FtpFileSystem)SftpFileSystem.Open(this);
            if (_fileSystem != null)
                Logger?.FireInfo("Connected to " + ServerName + " (" + Protocol + ")", true);
            return _fileSystem;
        }

        /// <summary>
        /// With no session this only sets the field to null again, so it can be called any number
        /// of times.
        /// </summary>
        public void Disconnect()
        {
            if (_fileSystem != null)
                _fileSystem.Dispose();
            _fileSystem = null;
        }

        /// <summary>
        /// The open session, connecting first when there is none.
        /// </summary>
        public FtpFileSystem GetFileSystem()
        {
            // A dropped session is replaced by a whole new Connect, not resumed. With SkipLogin
            // that Connect keeps no session, and the next check throws.
            if (_fileSystem == null || !_fileSystem.IsConnected)
                Connect();
            if (_fileSystem == null)
                throw new InvalidOperationException("Not logged on to " + ServerName + " (SkipLogin is set).");
            return _fileSystem;
        }

        /// <summary>
        /// Connects with a copy of these settings, so an open session of this object is left as it
        /// is.
        /// </summary>
        public TestConnectionResult TestConnection(TestConnectionArgs args)
        {
            // The copy gets only what the connection string carries. SkipLogin is not among this
            // class's keys, so the copy always logs on. The copy gets no Logger here.
            var copy = new FtpStorageConnection { ConnectionString = ConnectionStringFull };
            try
            {
                return new TestConnectionResult(copy.Connect() != null);
            }
            finally
            {
                // Runs even when Connect throws, so the copy never keeps a session open.
                copy.Disconnect();
            }
        }

        /// <summary>
        /// Each call returns a new helper without a logger, so Open keeps this connection's own
        /// Logger.
        /// </summary>
        public ICloudStorageHelper CreateHelper()
        {
            return new FtpStorageHelper();
        }

        /// <summary>
        /// A path starting with '/' is absolute; any other starts from DefaultDirectory (or "/").
        /// </summary>
        public string ResolvePath(string path)
        {
            // Backslashes become '/', and null becomes "". An empty path resolves to
            // DefaultDirectory with a trailing '/', or to "/".
            path = (path ?? "").Replace('\\', '/');
            if (path.StartsWith("/")) return path;
            string root = string.IsNullOrEmpty(DefaultDirectory) ? "/" : DefaultDirectory.Replace('\\', '/');
            // Example: DefaultDirectory "/home/u/" and path "in\\a.txt" give "/home/u/in/a.txt";
            // with a blank DefaultDirectory, "a.txt" gives "/a.txt".
            return root.TrimEnd('/') + "/" + path;
        }

        internal bool IsTrustedFingerprint(string fingerprint)
        {
            // A blank list trusts any fingerprint, so a first connect can read CurrentFingerprint
            // before any fingerprint is stored.
            if (string.IsNullOrWhiteSpace(TrustedFingerprints)) return true;
            // Each entry is compared after Normalize, so "AA:bb-CC" and "aabbcc" count as the same
            // fingerprint.
            return TrustedFingerprints.Split(',').Any(f => Normalize(f) == Normalize(fingerprint));
        }

        private static string Normalize(string fingerprint)
        {
            // Drops ':', '-' and whitespace, then upper-cases with the invariant culture; null
            // gives "".
            return new string((fingerprint ?? "").Where(c => c != ':' && c != '-' && !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
        }
        #endregion

        #region Connection string
        /// <summary>
        /// Every key falls back to the property's current value, so a key missing from the string
        /// leaves its setting as it is instead of resetting it.
        /// </summary>
        private void LoadPropertiesFromConnectionString(string connStr)
        {
            // LoadProps reads the base's own keys before the FTP keys below.
            LoadProps(connStr);
            var lookup = CommonUtil.GetConnectionStringLookup(connStr);
            Protocol = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "Protocol", Protocol), Protocol);
            ServerName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "Server", ServerName));
            // 0 keeps the protocol's default port (see Port).
            Port = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, "Port", Port));
            UserName = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "User", UserName));
            Password = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "Password", Password));
            Domain = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "Domain", Domain));
            LogonType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "LogonType", LogonType), LogonType);
            EncryptionMode = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "EncryptionMode", EncryptionMode), EncryptionMode);
            KeyFilePath = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "KeyFilePath", KeyFilePath));
            PassPhrase = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "PassPhrase", PassPhrase));
            ClientCertificateFilePath = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "ClientCertificateFilePath", ClientCertificateFilePath));
            Account = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "Account", Account));
            VerifyChecksumAfterTransfer = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "VerifyChecksumAfterTransfer", VerifyChecksumAfterTransfer));
            IgnoreCertificateErrors = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "IgnoreCertificateErrors", IgnoreCertificateErrors));
            MinSslTlsVersion = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "MinSslTlsVersion", MinSslTlsVersion), MinSslTlsVersion);
            MaxSslTlsVersion = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "MaxSslTlsVersion", MaxSslTlsVersion), MaxSslTlsVersion);
            DoNotReuseControlConnectionSession = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "DoNotReuseControlConnectionSession", DoNotReuseControlConnectionSession));
            DoNotReuseSslSessions = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "DoNotReuseSslSessions", DoNotReuseSslSessions));
            TransferMode = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "TransferMode", TransferMode), TransferMode);
            TrustedFingerprints = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "TrustedFingerprints", TrustedFingerprints));
            MaxDownloadSpeedKbps = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, "MaxDownloadSpeedKbps", MaxDownloadSpeedKbps));
            MaxUploadSpeedKbps = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, "MaxUploadSpeedKbps", MaxUploadSpeedKbps));
            UseActiveMode = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "UseActiveMode", UseActiveMode));
            EnableCompression = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "EnableCompression", EnableCompression));
            EnableRestoreDateTime = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "EnableRestoreDateTime", EnableRestoreDateTime));
            DateTimeItemsForRestore = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "DateTimeItemsForRestore", DateTimeItemsForRestore), DateTimeItemsForRestore);
            DefaultDirectory = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "DefaultDirectory", DefaultDirectory));
            TreatUnknownItemsAsFiles = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "TreatUnknownItemsAsFiles", TreatUnknownItemsAsFiles));
            DisableSftp4 = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "DisableSftp4", DisableSftp4));
            DisableTransferQueue = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "DisableTransferQueue", DisableTransferQueue));
            UseSmallPackets = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "UseSmallPackets", UseSmallPackets));
            WaitForServerWelcomeMessage = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "WaitForServerWelcomeMessage", WaitForServerWelcomeMessage));
            MinimumKeySize = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, "MinimumKeySize", MinimumKeySize));
            PreferredHostKeyAlgorithm = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "PreferredHostKeyAlgorithm", PreferredHostKeyAlgorithm));
            KeyExchangeAlgorithms = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "KeyExchangeAlgorithms", KeyExchangeAlgorithms));
            HostKeyAlgorithms = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "HostKeyAlgorithms", HostKeyAlgorithms));
            MacAlgorithms = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "MacAlgorithms", MacAlgorithms));
            EncryptionAlgorithms = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "EncryptionAlgorithms", EncryptionAlgorithms));
            KeepAliveDuringTransfer = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "KeepAliveDuringTransfer", KeepAliveDuringTransfer));
            PauseBeforeUploadClose = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "PauseBeforeUploadClose", PauseBeforeUploadClose));
            SslDoNotInsertEmptyFragment = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "SslDoNotInsertEmptyFragment", SslDoNotInsertEmptyFragment));
            UseLargeBuffer = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "UseLargeBuffer", UseLargeBuffer));
            LegacyGroupExchangeMode = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, "LegacyGroupExchangeMode", LegacyGroupExchangeMode), LegacyGroupExchangeMode);
            DoNotSendSignals = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "DoNotSendSignals", DoNotSendSignals));
            DoNotSendAbort = CommonUtil.GetSafeBool(CommonUtil.GetConnParameter(lookup, "DoNotSendAbort", DoNotSendAbort));
            OtherOptions = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, "OtherOptions", OtherOptions));

            // The socket proxy keys; the base reads UseProxy, ProxyUserName and ProxyPassword.
            Proxy.ProxyType = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_PROXY_TYPE, Proxy.ProxyType), Proxy.ProxyType);
            Proxy.ProxyHost = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXY_SERVER, Proxy.ProxyHost));
            Proxy.ProxyPort = CommonUtil.GetSafeInt(CommonUtil.GetConnParameter(lookup, PROP_PROXY_PORT, Proxy.ProxyPort));
            Proxy.ProxyAuthMode = CommonUtil.GetSafeEnum(CommonUtil.GetConnParameter(lookup, PROP_PROXY_AUTH_MODE, Proxy.ProxyAuthMode), Proxy.ProxyAuthMode);
            Proxy.ProxyDomain = CommonUtil.GetSafeString(CommonUtil.GetConnParameter(lookup, PROP_PROXY_DOMAIN, Proxy.ProxyDomain));
        }

        /// <summary>
        /// With hidesensetive the password, passphrase and proxy password are left out.
        /// </summary>
        private string CreateConnectionStringFromProperties(bool hidesensetive)
        {
            // Keys and their spelling must match LoadPropertiesFromConnectionString; a key written
            // here but not read there, or read there but not written here, is lost on a round
            // trip.
            string str = "";
            AddPair(ref str, "Protocol", Protocol);
            AddPair(ref str, "Server", ServerName);
            AddPair(ref str, "Port", Port);
            AddPair(ref str, "User", UserName);
            // Only Password and PassPhrase are held back here; the proxy password is left to
            // AddProps, which gets the same flag.
            if (!hidesensetive)
            {
                AddPair(ref str, "Password", Password);
                AddPair(ref str, "PassPhrase", PassPhrase);
            }
            AddPair(ref str, "Domain", Domain);
            AddPair(ref str, "LogonType", LogonType);
            AddPair(ref str, "EncryptionMode", EncryptionMode);
            AddPair(ref str, "KeyFilePath", KeyFilePath);
            AddPair(ref str, "ClientCertificateFilePath", ClientCertificateFilePath);
            AddPair(ref str, "Account", Account);
            AddPair(ref str, "VerifyChecksumAfterTransfer", VerifyChecksumAfterTransfer);
            AddPair(ref str, "IgnoreCertificateErrors", IgnoreCertificateErrors);
            AddPair(ref str, "MinSslTlsVersion", MinSslTlsVersion);
            AddPair(ref str, "MaxSslTlsVersion", MaxSslTlsVersion);
            AddPair(ref str, "DoNotReuseControlConnectionSession", DoNotReuseControlConnectionSession);
            AddPair(ref str, "DoNotReuseSslSessions", DoNotReuseSslSessions);
            AddPair(ref str, "TransferMode", TransferMode);
            AddPair(ref str, "TrustedFingerprints", TrustedFingerprints);
            AddPair(ref str, "MaxDownloadSpeedKbps", MaxDownloadSpeedKbps);
            AddPair(ref str, "MaxUploadSpeedKbps", MaxUploadSpeedKbps);
            AddPair(ref str, "UseActiveMode", UseActiveMode);
            AddPair(ref str, "EnableCompression", EnableCompression);
            AddPair(ref str, "EnableRestoreDateTime", EnableRestoreDateTime);
            AddPair(ref str, "DateTimeItemsForRestore", DateTimeItemsForRestore);
            AddPair(ref str, "DefaultDirectory", DefaultDirectory);
            AddPair(ref str, "TreatUnknownItemsAsFiles", TreatUnknownItemsAsFiles);
            AddPair(ref str, "DisableSftp4", DisableSftp4);
            AddPair(ref str, "DisableTransferQueue", DisableTransferQueue);
            AddPair(ref str, "UseSmallPackets", UseSmallPackets);
            AddPair(ref str, "WaitForServerWelcomeMessage", WaitForServerWelcomeMessage);
            AddPair(ref str, "MinimumKeySize", MinimumKeySize);
            AddPair(ref str, "PreferredHostKeyAlgorithm", PreferredHostKeyAlgorithm);
            AddPair(ref str, "KeyExchangeAlgorithms", KeyExchangeAlgorithms);
            AddPair(ref str, "HostKeyAlgorithms", HostKeyAlgorithms);
            AddPair(ref str, "MacAlgorithms", MacAlgorithms);
            AddPair(ref str, "EncryptionAlgorithms", EncryptionAlgorithms);
            AddPair(ref str, "KeepAliveDuringTransfer", KeepAliveDuringTransfer);
            AddPair(ref str, "PauseBeforeUploadClose", PauseBeforeUploadClose);
            AddPair(ref str, "SslDoNotInsertEmptyFragment", SslDoNotInsertEmptyFragment);
            AddPair(ref str, "UseLargeBuffer", UseLargeBuffer);
            AddPair(ref str, "LegacyGroupExchangeMode", LegacyGroupExchangeMode);
            AddPair(ref str, "DoNotSendSignals", DoNotSendSignals);
            AddPair(ref str, "DoNotSendAbort", DoNotSendAbort);
            AddPair(ref str, "OtherOptions", OtherOptions);
            AddPair(ref str, PROP_PROXY_TYPE, Proxy.ProxyType);
            AddPair(ref str, PROP_PROXY_SERVER, Proxy.ProxyHost);
            AddPair(ref str, PROP_PROXY_PORT, Proxy.ProxyPort);
            AddPair(ref str, PROP_PROXY_AUTH_MODE, Proxy.ProxyAuthMode);
            AddPair(ref str, PROP_PROXY_DOMAIN, Proxy.ProxyDomain);
            // AddProps appends the base's keys to this string.
            return AddProps(str, hidesensetive);
        }
        #endregion
    }
}
