/*
 * Exposes FTP, FTPS and SFTP connection settings as an SSIS connection manager, where each setting
 * lives on one FtpStorageConnection object held as the base class's property bag. The getter of
 * InnerConnection creates that object the first time it is needed, and the constructor registers
 * it. Each public property forwards its value to that object and keeps no copy, so the designer's
 * property grid, the ConnectionString setter and the XML persistence all reach the same instance.
 * At run time a task calls AcquireConnection and later ReleaseConnection, and both hand the _conn
 * field by ref to shared generic helpers. Saving a package writes the connection string as an
 * attribute and any non-empty secrets as separate elements. Loading applies the connection string
 * first and the secrets after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Connectivity;
using TelriTor.IO.Ftp;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;

namespace TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager
{
    /// <summary>
    /// The attribute registers the class with the SSIS runtime. ConnectionType is the identifier a
    /// package stores to refer to this kind of manager. IconResource names an embedded icon
    /// resource. UITypeName is an assembly-qualified type name pointing to the editor type in a
    /// separate UI assembly. Along with the SSIS connection base, the class implements
    /// IDTSComponentPersist, which is the contract that has the runtime call LoadFromXML and
    /// SaveToXML below.
    /// </summary>
    [DtsConnection(
        ConnectionContact = "Secure FTP; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.support-site.example/support",
        ConnectionType = "ZS-SFTP",
        DisplayName = "Secure FTP",
        IconResource = "TelriTor.PowerPack.Resources.Connection.SecureFtpConnectionManager.ico",
        UITypeName = "TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager.SecureFtpConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        Description = "Connection manager for FTP protocols such as SFTP, FTP or FTPS (e.g. FTP over SSL/TLS)")]
    public class SecureFtpConnectionManager : DtsBaseConnection, IDTSComponentPersist, ISupportStream,TelriTor.Common.Connectivity.ISupportRetainConnection
    {
        #region SSIS Initialize

        /// <summary>
        /// Runs whenever the runtime or designer creates the manager, before any property,
        /// connection string or XML content is applied.
        /// </summary>
        public SecureFtpConnectionManager()
        {
            // Reading InnerConnection here creates the FtpStorageConnection when the base's bag is
            // still null. SetPropBag therefore receives the same instance that every property
            // below later reads and writes.
            SetPropBag(InnerConnection);
        }

        /// <summary>
        /// Holds the live connection between AcquireConnection and ReleaseConnection. It is
        /// separate from InnerConnection, which holds only settings. The only place this class
        /// touches the field is as a ref argument in those two methods.
        /// </summary>
        FtpStorageConnection _conn;

        #endregion

        #region Properties

        /// <summary>
        /// Each setting property in this class forwards to this object. The manager therefore
        /// stores no setting values itself, and the FtpStorageConnection in ConnectionPropBag is
        /// the single place where the settings are kept.
        /// </summary>
        public FtpStorageConnection InnerConnection
        {
            get
            {
                // Lazy creation: the first access on a manager whose bag is still null creates a
                // default FtpStorageConnection. Properties can therefore be read before any
                // connection string or XML has been loaded.
                if (ConnectionPropBag == null)
                    ConnectionPropBag = new FtpStorageConnection();
                // The as cast yields null rather than throwing when the bag holds some other type.
                // Every property access would then fail with a NullReferenceException, so
                // ConnectionPropBag must only ever hold an FtpStorageConnection.
                return ConnectionPropBag as FtpStorageConnection;

            }
        }

        /// <summary>
        /// Stores the flag only. The reuse itself happens in the acquire and release helpers, which
        /// receive _conn by ref.
        /// </summary>
        [Description("When you set this to True it keeps connection open until package is running. By default connection is released when task using connection is done executing. This setting sometimes can increase performance specially when you looping many files.")]
        public bool RetainSameConnection
        {
            get { return InnerConnection.RetainSameConnection; }
            set { InnerConnection.RetainSameConnection = value; }
        }

        #region General Connection Settings

        /// <summary>
        /// Category only groups the property in the designer's property grid. DefaultValue only
        /// tells the grid which value to show in normal rather than bold type and which value Reset
        /// restores. It does not assign Sftp, so the real starting value is whatever a new
        /// FtpStorageConnection holds.
        /// </summary>
        [Category("General Settings")]
        [DefaultValue(FtpProtocol.Sftp)]
        [Description("Protocol for file transfer")]
        public FtpProtocol Protocol
        {
            get { return InnerConnection.Protocol; }
            // The setter stores the protocol without clearing or checking the settings that belong
            // to the other protocols, so those values stay in place when Protocol changes.
            set { InnerConnection.Protocol = value; }
        }

        [Category("General Settings")]
        [Description("Remote server name")]
        public string ServerName
        {
            get { return InnerConnection.ServerName; }
            set { InnerConnection.ServerName = value;}
        }
        /// <summary>
        /// The setter below passes any int through unchanged, including negative numbers. The
        /// zero-means-default rule in the description is not applied in this class, so a stored 0
        /// reaches InnerConnection as 0.
        /// </summary>
        [Category("General Settings")]
        [Description("Remote server Port number. 0 mean default port for selected protocol settings. For SFTP default port=22, For FTPS implicit TLS/SSL default port=990. For classic FTP without encryption default port=21.")]
        public int Port
        {
            get { return InnerConnection.Port; }
            set { InnerConnection.Port = value; }
        }

        [Category("General Settings")]
        [Description("Userid for FTP connection")]
        public string UserName
        {
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; }
        }

        /// <summary>
        /// PasswordPropertyText makes the property grid mask the typed text.
        /// </summary>
        [Category("General Settings")]
        [Description("Password for FTP connection")]
        [PasswordPropertyText(true)]
        public string Password
        {
            // The property has only a setter, so neither the grid nor other code can read the
            // password back through the manager. SaveToXML reads InnerConnection.Password
            // directly.
            set { InnerConnection.Password = value; }
        }

        /// <summary>
        /// Stored as given whatever LogonType or Protocol is selected. This class does not decide
        /// when the domain is actually sent.
        /// </summary>
        [Category("General Settings")]
        [Description("Domain for ftp connection (only used with SFTP LogonType=Ntlm or Kerberos).")]
        public string Domain
        {
            get { return InnerConnection.Domain; }
            set { InnerConnection.Domain = value; }
        }

        /// <summary>
        /// Like Protocol, the DefaultValue here only affects how the grid displays and resets the
        /// value, not what a new connection starts with.
        /// </summary>
        [Category("General Settings")]
        [DefaultValue(FtpLogonType.UserNameAndPassword)]
        [Description("Authentication type for SFTP (for FTP or FTP/SSL its always Userid/Password authentication)")]
        public FtpLogonType LogonType
        {
            get { return InnerConnection.LogonType; }
            set { InnerConnection.LogonType = value; }
        }

        /// <summary>
        /// Kept even when Protocol is Sftp. Switching the protocol back to FTPS finds the earlier
        /// choice still in place.
        /// </summary>
        [Category("General Settings")]
        [DefaultValue(FtpEncryptionMode.Auto)]
        [Description("Encryption type for FTP over SSL (i.e. FTPS). This setting is not used when Protocol=SFTP.")]
        public FtpEncryptionMode EncryptionMode
        {
            get { return InnerConnection.EncryptionMode; }
            set { InnerConnection.EncryptionMode = value; }
        }
        /// <summary>
        /// One passphrase serves both KeyFilePath and ClientCertificateFilePath, since there is no
        /// separate value for each.
        /// </summary>
        [PasswordPropertyText(true)]
        [Description("Password to decrypt private key file or X509 Certificate file you specified for authentication")]
        [Category("General Settings")]
        public string PassPhrase
        {
            // Write-only like Password. SaveToXML persists it as its own element, read from
            // InnerConnection.PassPhrase.
            set { InnerConnection.PassPhrase = value; }
        }

        /// <summary>
        /// Only the path string is stored here. The file is not opened, checked for existence or
        /// decrypted by this class.
        /// </summary>
        [Category("General Settings")]
        [Description("Private key file for SSH key based authentication. Only used when Protocol=SFTP and LogonType=KeyFile. Specify PassPhrase to decrypt private-key file if it is encrypted with password")]
        public string KeyFilePath
        {
            get { return InnerConnection.KeyFilePath; }
            set { InnerConnection.KeyFilePath = value; }
        }

        /// <summary>
        /// As with KeyFilePath, only the path is kept, and any file problem shows up wherever the
        /// file is finally read.
        /// </summary>
        [Category("General Settings")]
        [Description("Client X509 Certificate file to send for authentication. You can use this with SFTP or FTP if remote server supports Client Certificate based authentication. Specify PassPhrase to decrypt certificate file if it is encrypted with password")]
        public string ClientCertificateFilePath
        {
            get { return InnerConnection.ClientCertificateFilePath; }
            set { InnerConnection.ClientCertificateFilePath = value; }
        }

        #endregion

        #region Proxy Settings

        /// <summary>
        /// Every proxy property goes through the nested InnerConnection.Proxy object, so each get
        /// or set dereferences it. All of these properties therefore share one proxy settings
        /// instance with the rest of the connection.
        /// </summary>
        [Category("Proxy Settings")]
        [DefaultValue(TelriTor.Common.IO.SocketProxyType.None)]
        [Description("Proxy server type")]
        public TelriTor.Common.IO.SocketProxyType ProxyType
        {
            get { return InnerConnection.Proxy.ProxyType; }
            set { InnerConnection.Proxy.ProxyType = value; }
        }
        [Category("Proxy Settings")]
        [Description("Proxy Server or IP (e.g. MyProxy01 --or-- 192.168.0.1 --or-- proxy1.mydomain.com)")]
        public string ProxyHost
        {
            // The host string is forwarded as typed. This class does not resolve names or check
            // addresses.
            get { return InnerConnection.Proxy.ProxyHost; }
            set { InnerConnection.Proxy.ProxyHost = value; }
        }
        /// <summary>
        /// Any int is forwarded. There is no range check against valid TCP port numbers here.
        /// </summary>
        [Category("Proxy Settings")]
        [Description("Proxy server port number")]
        public int ProxyPort
        {
            get { return InnerConnection.Proxy.ProxyPort; }
            set { InnerConnection.Proxy.ProxyPort = value; }
        }
        [Category("Proxy Settings")]
        [Description("Proxy authentication mode")]
        [DefaultValue(TelriTor.Common.IO.SocketProxyAuthMode.Basic)]
        public TelriTor.Common.IO.SocketProxyAuthMode ProxyAuthMode
        {
            get { return InnerConnection.Proxy.ProxyAuthMode; }
            set { InnerConnection.Proxy.ProxyAuthMode = value; }
        }
        [Category("Proxy Settings")]
        [Description("UserName for proxy authentication")]
        public string ProxyUser
        {
            get { return InnerConnection.Proxy.ProxyUser; }
            set { InnerConnection.Proxy.ProxyUser = value; }
        }
        /// <summary>
        /// Write-only for the same reason as Password. SaveToXML reads the value back from
        /// InnerConnection.Proxy.ProxyPassword, the same nested field this setter writes.
        /// </summary>
        [Category("Proxy Settings")]
        [Description("Password for proxy authentication")]
        [PasswordPropertyText(true)]
        public string ProxyPassword
        {
            set { InnerConnection.Proxy.ProxyPassword = value; }
        }
        [Category("Proxy Settings")]
        [Description("Domain to submit to the proxy server for authentication.")]
        public string ProxyDomain
        {
            get { return InnerConnection.Proxy.ProxyDomain; }
            set { InnerConnection.Proxy.ProxyDomain = value; }
        }

        #endregion

        #region FTP Settings

        /// <summary>
        /// The "Classic FTP" grouping is only how the grid displays the property. The setter stores
        /// the account whichever protocol is selected.
        /// </summary>
        [Category("FTP Settings (Classic FTP)")]
        [Description("FTP Account (Not very common but used along with UserID/Password by some server). This option not supported when Protocol=SFTP")]
        public string Account
        {
            get { return InnerConnection.Account; }
            set { InnerConnection.Account = value; }
        }

        /// <summary>
        /// Forwarded unchanged. Whether the checksum check runs for a given protocol is not decided
        /// in this class.
        /// </summary>
        [Category("FTP Settings (Classic FTP)")]
        [Description("Verify checksum after file is transferred. Many modern FTP servers support verifying file integrity after transfer (but not all FTP server supports this feature). If you using FTP/SSL (i.e. FTPS) then don't use this option because it has built-in integrity checking (either using MD5 or SHA1) and should never transfer a damaged data packet.")]
        public bool VerifyChecksumAfterTransfer
        {
            get { return InnerConnection.VerifyChecksumAfterTransfer; }
            set { InnerConnection.VerifyChecksumAfterTransfer = value; }
        }
        #endregion

        #region FTP/SSL Settings

        /// <summary>
        /// Forwarded unchanged, and held alongside TrustedFingerprints, which is a separate setting
        /// under Advanced Settings.
        /// </summary>
        [Category("FTP/SSL (i.e. FTPS)")]
        [Description("Ignore any certificate related errors when using FTP with SSL/TLS (Encryption on)")]
        public bool IgnoreCertificateErrors
        {
            get { return InnerConnection.IgnoreCertificateErrors; }
            set { InnerConnection.IgnoreCertificateErrors = value; }
        }
        /// <summary>
        /// MinSslTlsVersion and MaxSslTlsVersion are stored independently. Nothing here compares
        /// them, so a minimum above the maximum is accepted by both setters.
        /// </summary>
        [Category("FTP/SSL (i.e. FTPS)")]
        [DefaultValue(FtpSslTlsVersion.Auto)]
        [Description("Min version of SSL/TLS when using FTPS (i.e. FTP with SSL/TLS)")]
        public FtpSslTlsVersion MinSslTlsVersion
        {
            get { return InnerConnection.MinSslTlsVersion; }
            set { InnerConnection.MinSslTlsVersion = value; }
        }
        /// <summary>
        /// This flag and DoNotReuseSslSessions below are two separate fields on InnerConnection.
        /// Setting one does not change the other.
        /// </summary>
        [Category("FTP/SSL (i.e. FTPS)")]
        [Description("Do not re-use control connection session ID for data connections. Check this option if your connection is getting dropped randomly (Useful for certain servers e.g. vsftpd, tous)")]
        public bool DoNotReuseControlConnectionSession
        {
            get { return InnerConnection.DoNotReuseControlConnectionSession; }
            set { InnerConnection.DoNotReuseControlConnectionSession = value; }
        }
        [Category("FTP/SSL (i.e. FTPS)")]
        [Description("Gets or sets a value indicating whether to reuse TLS/SSL sessions for data transfers. Check this option if your connection is getting dropped randomly (Useful for certain servers e.g. vsftpd, tous)")]
        public bool DoNotReuseSslSessions
        {
            get { return InnerConnection.DoNotReuseSslSessions; }
            set { InnerConnection.DoNotReuseSslSessions = value; }
        }
        [Category("FTP/SSL (i.e. FTPS)")]
        [DefaultValue(FtpSslTlsVersion.Auto)]
        [Description("Max version of SSL/TLS when using FTPS (i.e. FTP with SSL/TLS)")]
        public FtpSslTlsVersion MaxSslTlsVersion
        {
            get { return InnerConnection.MaxSslTlsVersion; }
            set { InnerConnection.MaxSslTlsVersion = value; }
        }

        #endregion
     
        #region Advanced Settings

        /// <summary>
        /// Like the other DefaultValue attributes, Binary here only drives the grid's bold display
        /// and Reset.
        /// </summary>
        [Category("Advanced Settings")]
        [DefaultValue(FtpDataTransferMode.Binary)]
        [Description("Data transfer mode (e.g. Binary vs Text).")]
        public FtpDataTransferMode TransferMode
        {
            get { return InnerConnection.TransferMode; }
            set { InnerConnection.TransferMode = value; }
        }
        /// <summary>
        /// The whole comma-separated list is kept as one string. For example, "aa:bb,cc:dd" is
        /// stored exactly as typed, and no splitting, trimming or format check happens in this
        /// property.
        /// </summary>
        [Category("Advanced Settings")]
        [Description("Fingerprints of SFTP Server or Thumbprints of X509 Certificate you want to trust. Fingerprint/Thumbprint. Leave blank to skip validation. Use comma (,) to separate multiple fingerprints/thumbprints. This check authenticates remote server / certificate by its internal ID entered here.")]
        public string TrustedFingerprints
        {
            get { return InnerConnection.TrustedFingerprints; }
            set { InnerConnection.TrustedFingerprints = value; }
        }
        /// <summary>
        /// The download and upload limits are separate int fields, and both are forwarded without a
        /// range check. The meaning of 0 or a negative value is not defined in this class.
        /// </summary>
        [Category("Advanced Settings")]
        [Description("Maximum download Speed in Kbps")]
        public int MaxDownloadSpeedKbps
        {
            get { return InnerConnection.MaxDownloadSpeedKbps; }
            set { InnerConnection.MaxDownloadSpeedKbps = value; }
        }
        [Category("Advanced Settings")]
        [Description("Maximum upload Speed in Kbps")]
        public int MaxUploadSpeedKbps
        {
            get { return InnerConnection.MaxUploadSpeedKbps; }
            set { InnerConnection.MaxUploadSpeedKbps = value; }
        }
        /// <summary>
        /// A plain flag. When it is false, the description's alternative, passive mode, applies.
        /// </summary>
        [Category("Advanced Settings")]
        [Description("Use ActiveMode rather PassiveMode")]
        public bool UseActiveMode
        {
            get { return InnerConnection.UseActiveMode; }
            set { InnerConnection.UseActiveMode = value; }
        }
        [Category("Advanced Settings")]
        [Description("Enable ZLib Compression")]
        public bool EnableCompression
        {
            get { return InnerConnection.EnableCompression; }
            set { InnerConnection.EnableCompression = value; }
        }
        /// <summary>
        /// EnableRestoreDateTime and DateTimeItemsForRestore are stored separately. The second
        /// keeps its value even while the first is false, so turning the flag on again reuses the
        /// earlier choice.
        /// </summary>
        [Category("Advanced Settings")]
        [Description("Restore LastWriteTime from source file to target file after transfer is completed")]
        public bool EnableRestoreDateTime
        {
            get { return InnerConnection.EnableRestoreDateTime; }
            set { InnerConnection.EnableRestoreDateTime = value; }
        }
        [Category("Advanced Settings")]
        [DefaultValue(DateTimeItemsForRestore.LastWriteTime)]
        [Description("DataTime Properties you like to restore after transfer")]
        public DateTimeItemsForRestore DateTimeItemsForRestore
        {
            get { return InnerConnection.DateTimeItemsForRestore; }
            set { InnerConnection.DateTimeItemsForRestore = value; }
        }

        /// <summary>
        /// The path string is forwarded as typed. No leading slash or other normalisation is added
        /// here before it reaches InnerConnection.
        /// </summary>
        [Category("Advanced Settings")]
        [Description("Default directory path after logon. When you set this option it will issue CWD {user-supplied-path}. This option is helpful when your server is changing default directory after logon to other than ROOT (i.e. / )")]
        public string DefaultDirectory
        {
            get { return InnerConnection.DefaultDirectory; }
            set { InnerConnection.DefaultDirectory = value; }
        }

        #endregion

        #region SFTP Settings

        /// <summary>
        /// The SFTP workaround flags in this region are plain pass-throughs. The grid shows them
        /// for every protocol, and their values are kept when Protocol changes.
        /// </summary>
        [Category("SFTP Settings")]
        [Description("Turn on this option if you get '{item} is not a file or directory' error. This workaround for servers which don't provide itemtype when you get item listing.")]
        public bool TreatUnknownItemsAsFiles
        {
            get { return InnerConnection.TreatUnknownItemsAsFiles; }
            set { InnerConnection.TreatUnknownItemsAsFiles = value; }
        }

        [Category("SFTP Settings")]
        [Description("Disable SFTP v4 protocol. This is workaround for error 'Operation not supported'")]
        public bool DisableSftp4
        {
            get { return InnerConnection.DisableSftp4; }
            set { InnerConnection.DisableSftp4 = value; }
        }

        [Category("SFTP Settings")]
        [Description("Disable item queuing. Turn on this option when target server doesn't handle queuing correctly in some cases.")]
        public bool DisableTransferQueue
        {
            get { return InnerConnection.DisableTransferQueue; }
            set { InnerConnection.DisableTransferQueue = value; }
        }
        /// <summary>
        /// Several of these flags share names with tokens listed in OtherOptions, such as
        /// UseSmallPackets or DisableTransferQueue. This class sets the property and the token
        /// independently and does not reconcile them.
        /// </summary>
        [Category("SFTP Settings")]
        [Description("Use small packets (4KB) and avoid splitting them.")]
        public bool UseSmallPackets
        {
            get { return InnerConnection.UseSmallPackets; }
            set { InnerConnection.UseSmallPackets = value; }
        }
        [Category("SFTP Settings")]
        [Description("Wait for server SSH welcome message before sending any client message. Workaround for servers which throws 'Timeout exceeded while waiting for welcome message' due to this behavior.")]
        public bool WaitForServerWelcomeMessage
        {
            get { return InnerConnection.WaitForServerWelcomeMessage; }
            set { InnerConnection.WaitForServerWelcomeMessage = value; }
        }

        /// <summary>
        /// Any int is stored, including 0 and negative values. The description gives 0 as the
        /// default, and no minimum is enforced here.
        /// </summary>
        [Category("SFTP Settings")]
        [Description("Specifies minimum Key Size (RSA or DiffieHellman). Key weaker than specified bits in this property is rejected. 0=Default setting (i.e. 1024 bits)")]
        public int MinimumKeySize
        {
            get { return InnerConnection.MinimumKeySize; }
            set { InnerConnection.MinimumKeySize = value; }
        }
        /// <summary>
        /// The algorithm settings in this region are free-text strings. None of them is parsed or
        /// checked against the listed names in this class, so a misspelled algorithm name is stored
        /// as typed.
        /// </summary>
        [Category("SFTP Settings")]
        [Description("Specifies which host key Algorithm to use when server supports multiple Algorithms (e.g. RSA, DSS). Enter [Any] to enable all including. Leave blank to use default. Available options are RSA, DSS, Certificate, ED25519, ECDsaNistP256, ECDsaNistP384, ECDsaNistP521, None or Any")]
        public string PreferredHostKeyAlgorithm
        {
            get { return InnerConnection.PreferredHostKeyAlgorithm; }
            set { InnerConnection.PreferredHostKeyAlgorithm = value; }
        }
        /// <summary>
        /// KeyExchangeAlgorithms, HostKeyAlgorithms, MacAlgorithms and EncryptionAlgorithms are
        /// four independent strings, and each one may be left blank on its own.
        /// </summary>
        [Category("SFTP Settings")]
        [Description("Specifies list of KeyExchangeAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        public string KeyExchangeAlgorithms
        {
            get { return InnerConnection.KeyExchangeAlgorithms; }
            set { InnerConnection.KeyExchangeAlgorithms = value; }
        }
        [Category("SFTP Settings")]
        [Description("Specifies list of HostKeyAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        public string HostKeyAlgorithms
        {
            get { return InnerConnection.HostKeyAlgorithms; }
            set { InnerConnection.HostKeyAlgorithms = value; }
        }
        [Category("SFTP Settings")]
        [Description("Specifies list of MacAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        public string MacAlgorithms
        {
            get { return InnerConnection.MacAlgorithms; }
            set { InnerConnection.MacAlgorithms = value; }
        }
        [Category("SFTP Settings")]
        [Description("Specifies list of EncryptionAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        public string EncryptionAlgorithms
        {
            get { return InnerConnection.EncryptionAlgorithms; }
            set { InnerConnection.EncryptionAlgorithms = value; }
        }

        #endregion

        #region FTP Settings - Advanced 

        /// <summary>
        /// These classic FTP flags are pass-throughs grouped under one category heading. Several of
        /// them, such as KeepAliveDuringTransfer, DoNotSendSignals and DoNotSendAbort, also appear
        /// as OtherOptions tokens and are stored separately from those.
        /// </summary>
        [Category("FTP Settings (Classic FTP)")]
        [Description(
            "Send NOOP command every 10 minutes. In rare case this setting is needed to keep connection alive (Specially when you have buggy router/firewall).")]
        public bool KeepAliveDuringTransfer
        {
            get { return InnerConnection.KeepAliveDuringTransfer; }
            set { InnerConnection.KeepAliveDuringTransfer = value; }
        }

        [Category("FTP Settings (Classic FTP)")]
        [Description(
            "Add small delay before encrypted connection is closed. Use this workaround for some servers which cant handle last block of data correctly during secure connection.")]
        public bool PauseBeforeUploadClose
        {
            get { return InnerConnection.PauseBeforeUploadClose; }
            set { InnerConnection.PauseBeforeUploadClose = value; }
        }

        [Category("FTP Settings (Classic FTP)")]
        [Description(
            "Do not send empty record after successful handshake with CBC ciphers.")]
        public bool SslDoNotInsertEmptyFragment
        {
            get { return InnerConnection.SslDoNotInsertEmptyFragment; }
            set { InnerConnection.SslDoNotInsertEmptyFragment = value; }
        }
        [Category("FTP Settings (Classic FTP)")]
        [Description(
            "Use large buffer to improve performance.")]
        public bool UseLargeBuffer
        {
            get { return InnerConnection.UseLargeBuffer; }
            set { InnerConnection.UseLargeBuffer = value; }
        }
        /// <summary>
        /// The value is forwarded unchanged to InnerConnection like the other enum settings.
        /// </summary>
        [Category("FTP Settings (Classic FTP)")]
        [Description(@"")]
        public FtpLegacyGroupExchangeMode LegacyGroupExchangeMode
        {
            get { return InnerConnection.LegacyGroupExchangeMode; }
            set { InnerConnection.LegacyGroupExchangeMode = value; }
        }
        [Category("FTP Settings (Classic FTP)")]
        [Description(@"The default behavior of FTP/SSL is to send IP and Synch signals before aborting the download using the ABOR command, unless a proxy is in use. Setting this flag will disable sending of IP and Synch signals even through non-proxied FTP sessions. You might want to try disabling it if you experience problems while aborting data transfers.")]
        public bool DoNotSendSignals
        {
            get { return InnerConnection.DoNotSendSignals; }
            set { InnerConnection.DoNotSendSignals = value; }
        }
        [Category("FTP Settings (Classic FTP)")]
        [Description(@"Do not send ABOR command while download process is still aborting.")]
        public bool DoNotSendAbort
        {
            get { return InnerConnection.DoNotSendAbort; }
            set { InnerConnection.DoNotSendAbort = value; }
        }

        #endregion

        #region Common Property - Timeout,OtherOptions,ConnectionString

        /// <summary>
        /// The timeout is forwarded as any int. This class applies no lower bound and no
        /// conversion.
        /// </summary>
        [Category("Advanced Settings")]
        [Description("Operation timeout in seconds. Timer resets after response is received from server")]
        public int Timeout
        {
            get { return InnerConnection.Timeout; }
            set { InnerConnection.Timeout = value; }
        }

        /// <summary>
        /// All extra options arrive as one comma-separated string, such as
        /// "UsePosixRename,SkipDuplicateItems". This property does not split, validate or
        /// de-duplicate the tokens.
        /// </summary>
        [Category("Advanced Settings")]
        [Description(@"Other less common options for SFTP / FTP modes which are not exposed via UI. You can set one or more options using comma (e.g. Option1,Option2). Available options are as below: 
=========================================================
===========  SFTP Options (Secure FTP) ==================
=========================================================
DisableTransferQueue	…………	Disable queuing of read and write requests.
DownloadBufferSize	…………	Sets the size of data packets used during download. Supported sizes are 4 KB to 48 KB.
DownloadQueueLength	…………	Sets the length of packed queue for downloads.
EnableBrokenRealPathWorkaround	…………	Gets or sets a value that enables workaround for broken SSH_FXP_REALPATH command used to determine a canonical path when changing or creating a directory.
EnableSignaturePadding	…………	Enable padding of RSA private key signatures (workaround for SSH servers that got the padding wrong).
EnsureKeyAcceptable	…………	Announce public key to the server before performing key authentication.
LogChecksums	…………	Gets or sets a value that makes the client calculate checksums of files being uploaded and logs them into the log.
MultiFileLinkMode (Use below options)	…………	Gets or sets the default processing mode of detected links in multi-file operations.
     MultiFileLinkMode_SkipLinks		
     MultiFileLinkMode_FollowLinks		
     MultiFileLinkMode_ThrowExceptionOnLinks		
MultiFileMoveMode (Use below options)	…………	Gets or sets the default move behavior in multi-file transfers.
     MultiFileMoveMode_All		
     MultiFileMoveMode_FilesOnly		
PostponeChannelClose	…………	Postpone channel close requests (workaround for older versions of ssh.com and Cisco SSH servers).
RaiseEventsFromCurrentThread	…………	Specifies whether to raise asynchronous events from the current working thread or whether to raise them using a SynchronizationContext available when an asynchronous operation was started.
RecheckItemExistence	…………	In multi-file operations it forces checking, whether currently processing item still exists.
RestoreDateTime	…………	Gets or sets a value that indicates which date/time is restored after successful transfer if possible.
RevertSymlinkArguments	…………	Gets or sets a value that indicates whether to force the reversal of SSH_FXP_SYMLINK arguments.
SkipDuplicateItems	…………	Set this to throw error if duplicate file names detected. By default duplicate name is ignored and only one name is returned.
TimeComparisonGranularity	…………	Gets or sets a value which specifies granularity for time comparisons.
     TimeComparisonGranularity_Days		
     TimeComparisonGranularity_Seconds		
     TimeComparisonGranularity_TwoSeconds		
TreatUnknownItemsAsFiles	…………	Gets or sets a value specifying that filesystem items with unknown type (not file nor directory nor symlink) will be processed as files.
TryPasswordFirst	…………	When authenticating using both password and private key, try password authentication first (default is to try the private key first).
UseLargeBuffers	…………	Use larger receive buffer for incoming and outgoing data.
UsePosixRename	…………	Gets or sets a value that indicates whether to use POSIX rename instead of standard SFTP rename (when available).
UseReadWriteModeForDownloads	…………	Opens file for downloading (in GetFile(String, String)/Download(String, String, TraversalMode) methods) in read-write mode instead of read-only mode.
UseSmallPackets	…………	Use small data packets (4KB each) during upload and never split them.
UseFipsAlgorithmsOnly	…………	Enables FIPS Only algorithms. 
DoNotUseFipsAlgorithmsOnly	…………	Disables FIPS Only algorithms (Use this to override Windows FIPS setting and ignore Windows FIPS mode). 
WaitForServerWelcomeMessage	…………	Wait for server SSH protocol welcome message before sending the client one.

=========================================================
===========  FTP Options (Classic FTP / FTPS) ===========
=========================================================

AlwaysResolveServerName	 ………… 	Always resolves the server hostname by performing a DNS query. This means a DNS query will be done when using any proxy as well.
ConnectPassiveLater	 ………… 	Makes the passive mode transfer initialize the connection only after the LIST/NLST/RETR/STOR command has been sent.
DisableImplicitAs400NameFormat	 ………… 	Gets or sets a value indicating whether to automatically issue `SITE NAMEFMT 1` command when AS/400 system is detected in a batch operation such as Download or Upload. Default is false, which means the `SITE NAMEFMT 1` is issued.
DisableInvalidPassiveModeAddressWorkaround	 ………… 	Disables a workaround for FTP servers that announce private range IP addresses even though a public IP was used to connect to them. By default, when such server is detected, an IP address announced by the server in response to PASV command used is overrode with an IP used by the control connection.
DisableProgressPercentage	 ………… 	Disables progress percentage reporting through TransferProgressChanged event.
DoNotDetectFeatures	 ………… 	Disables feature detection using FEAT and other commands.
DoNotSendAbort	 ………… 	Do not send the ABOR command when aborting download.
DoNotSendSignals	 ………… 	Do not send abort signals when aborting download.
EnableControlConnectionFlushing	 ………… 	Enables reading and throwing out any unexpected incoming responses when sending an FTP command.
EnableDummyRenameForFileExists	 ………… 	Gets or sets a value that indicates whether to use RNFR/RNTO commands to determine remote file existence. Only supported for Windows CE FTP server.
EnableFactsNegotiation	 ………… 	Gets or sets a value indicating whether to attempt to negotiate extended MLST/MLSD facts using OPTS MLST command.
EnableImproperDataCloseWorkaround	 ………… 	Some firewalls and some versions of ActiveSync were observed not to close data connections properly, causing '426' server errors. This option enables a workaround for this.
EnableMultipleBlockingCalls	 ………… 	Makes it possible to call multiple methods from different threads at once. The calls will block until the operation is completed.
ForceActiveCcc	 ………… 	Forces the CCC command behavior that was used by older FTP/SSL releases.
ForceExtendedDataChannelCommand	 ………… 	Gets or sets a value indicating whether to use EPSV/EPRT commands to initiate a data channel.
ForceListHiddenFiles	 ………… 	Use [LIST -la] instead of [LIST] in List operation.
ForceMdtmForGetFileDateTime	 ………… 	Forces MDTM command to be always used by GetFileDateTime(String) instead of MLST (which is used when available by default).
ForceSilentCcc	 ………… 	This option is deprecated and should no longer be used.
ForceSimpleDirectoryExists	 ………… 	Specifies whether to just use a combination of PWD and CWD commands when determining remote directory existence.
IgnorePassiveModeAddress	 ………… 	Overrides an IP address announced by the server in response to PASV command with an IP used by the control connection.
KeepAliveDuringTransfer	 ………… 	Send NOOP command during file transfers every 10 minutes.
MultiFileLinkMode (Use below options)	…………	Gets or sets the default processing mode of detected links in multi-file operations.
     MultiFileLinkMode_SkipLinks		
     MultiFileLinkMode_FollowLinks		
     MultiFileLinkMode_ThrowExceptionOnLinks		
MultiFileMoveMode (Use below options)	…………	Gets or sets the default move behavior in multi-file transfers.
     MultiFileMoveMode_All		
     MultiFileMoveMode_FilesOnly	
PauseBeforeUploadClose	 ………… 	Performs a small pause before closing the encrypted upload connection when the transfer is finished. Used as a workaround for servers that are unable to correctly handle the last block data if it is followed by a TLS CloseNotify message in the same TCP block.
RaiseEventsFromCurrentThread	 ………… 	Specifies whether to raise asynchronous events from the current working thread or whether to raise them using a SynchronizationContext available when an asynchronous operation was started.
RecheckItemExistence	 ………… 	In multi-file operations it forces checking, whether currently processing item still exists.
ReuseControlConnectionSession	 ………… 	Re-use control connection session ID for data connections.
SendDataAsynchronously	 ………… 	Deprecated. Doesn't have any effect now.
SkipDuplicateItems	 ………… 	Gets or sets a value that indicates whether to skip duplicate items in directory listings or whether to fail.
SslAcceptAllCertificates	 ………… 	Specifies whether to accept all server certificates by default. This is strongly discouraged in production environment.
UseLargeBuffers	…………	Use larger receive buffer for incoming and outgoing data.
UseLegacyPaths	…………	Specifies whether to use old API style paths (relative) or new API style paths (absolute) in multi-file transfers.
UseFipsAlgorithmsOnly	…………	Enables FIPS Only algorithms.
DoNotUseFipsAlgorithmsOnly	…………	Disables FIPS Only algorithms (Use this to override Windows FIPS setting and ignore Windows FIPS mode). 
UploadCommand_PUT	…………	Use PUT as UploadCommand rather than sending STOR to FTP server. This may be needed in rare case when FTP server doesn’t accept STOR command
DisableMachineProcessingList	…………	Some FTP server cannot handle MLST (By default its ON). In such case set this option to disable MLST extension (MLST and MLSD commands) - directory and file listings for machine processing.
")]
        public string OtherOptions
        {
            get { return InnerConnection.OtherOptions; }
            set { InnerConnection.OtherOptions = value; }
        }

        /// <summary>
        /// The override routes both get and set to InnerConnection. Assigning a whole connection
        /// string and setting individual properties therefore act on the same object. LoadFromXML
        /// also restores settings through this setter.
        /// </summary>
        [Description("ConnectionString for this connection manager. If you don't want to set each property separately then just adjust full connectionstring (e.g. prop1Name=val;prop2Name=val) to configure entire connection manager")]
        public override string ConnectionString
        {
            get { return InnerConnection.ConnectionString; }
            set { InnerConnection.ConnectionString = value; }
        }


        #endregion



        #endregion

        #region SSIS Methods
        /// <summary>
        /// Returns Success without reading any setting or raising events through infoEvents.
        /// Design-time validation therefore reports nothing for this manager, whatever values have
        /// been entered.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            return DTSExecResult.Success;
        }

        /// <summary>
        /// Hands the task a live connection through the shared helper. _conn is passed by ref so the
        /// helper can keep the open connection between calls when RetainSameConnection is on.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
          // InnerConnection supplies the settings, and txn is forwarded as received. The returned
          // object is what the task receives, and it is the object the task hands back to
          // ReleaseConnection.
          return this.AcquireConnection<FtpStorageConnection, FtpStorageConnection>(txn, InnerConnection, ref _conn);
        }

        /// <summary>
        /// Passes _conn by ref so the helper can decide whether to close the connection or keep it for
        /// reuse, matching what AcquireConnection stored.
        /// </summary>
        public override void ReleaseConnection(object connection)
        {
            // The same _conn field used by AcquireConnection is passed here, so both calls work on
            // the one stored connection for this manager instance.
            this.ReleaseConnection<FtpStorageConnection>(connection, ref _conn);
        }

        /// <summary>
        /// Called by the runtime with the element that SaveToXML produced. The events argument is
        /// not used in this method.
        /// </summary>
        public void LoadFromXML(System.Xml.XmlElement rootElement, IDTSInfoEvents events)
        {
            // Runs before any setting is assigned, so the connection string and secrets are read
            // only from an element that this call has first checked.
            AssertRootElement(rootElement);
            // The connection string comes from an attribute on the root element and is applied
            // first, through the ConnectionString setter, onto InnerConnection.
            ConnectionString = GetConnectionStringAttribute(rootElement);
            // Each secret is read from its own child element, with "" as the default argument.
            // This matches SaveToXML, which writes no element when the value is null or empty. For
            // example, a manager saved with no password loads back with Password set to "".
            Password = GetElement(rootElement, "Password", "");
            // Assigned after ConnectionString, so the proxy password from its own element is the
            // last value written to InnerConnection.Proxy.ProxyPassword.
            ProxyPassword = GetElement(rootElement, "ProxyPassword", "");
            // Also assigned last, so whatever the connection string carried, PassPhrase ends up as
            // the element's value or "".
            PassPhrase = GetElement(rootElement, "PassPhrase", "");
        }
        /// <summary>
        /// Called by the runtime when the package is saved. It builds the root element with the
        /// connection-string attribute first and then appends up to three secret elements.
        /// </summary>
        public void SaveToXML(System.Xml.XmlDocument doc, IDTSInfoEvents events)
        {
            // CreateConnectionStringAttribute receives elRoot, so the attribute is written on the
            // same root element that GetConnectionStringAttribute reads in LoadFromXML.
            System.Xml.XmlNode elRoot = CreateRootElement(doc); System.Xml.XmlAttribute attrConnectionString = CreateConnectionStringAttribute(doc, elRoot, ConnectionString);
            // A null or empty password writes no element. For example, Password "" leaves only the
            // root and its attribute, and loading then yields "".
            if (!String.IsNullOrEmpty(InnerConnection.Password))
            {
                // Secrets go through CreateSensetiveElement as child elements rather than into the
                // connection-string attribute.
                CreateSensetiveElement(doc, elRoot, "Password", InnerConnection.Password);
            }
            // The value comes from the nested Proxy object, the same field the write-only
            // ProxyPassword property sets.
            if (!String.IsNullOrEmpty(InnerConnection.Proxy.ProxyPassword))
            {
                CreateSensetiveElement(doc, elRoot, "ProxyPassword", InnerConnection.Proxy.ProxyPassword);
            }
            // This check is independent of the two above, so any subset of the three secret
            // elements, from none to all, may be written. LoadFromXML handles each missing element
            // on its own.
            if (!String.IsNullOrEmpty(InnerConnection.PassPhrase))
            {
                // The element name "PassPhrase" must match the name LoadFromXML passes to
                // GetElement, or the value will not be restored on load.
                CreateSensetiveElement(doc, elRoot, "PassPhrase", InnerConnection.PassPhrase);
            }
        }
        #endregion

    }
}
