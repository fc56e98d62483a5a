/*
 * Implements an SSIS connection manager for SFTP, FTP and FTPS whose settings all live on one
 * FtpStorageConnection object, reached through InnerConnection and created lazily on first use.
 * Each designer property reads and writes straight through to that object or to its nested Proxy
 * member. The property grid, the ConnectionString and the run-time connection therefore share one
 * state. AcquireConnection and ReleaseConnection pass that settings object and the wf field to
 * generic base helpers. Persistence writes the connection string as an attribute and up to three
 * secrets as separate sensitive elements, and loading applies the string first and the secrets
 * after it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TelriTor.PowerPack.Common.UI;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System.Xml;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.StringConversion;
using TelriTor.IO.Ftp;
using TelriTor.Common.Connectivity;
using TelriTor.Common.AppConfig;
using TelriTor.Common.IO;

namespace TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager
{
    /// <summary>
    /// Registers the class with SSIS as a connection type. ConnectionType is the key a package uses
    /// to find this manager again. UITypeName is an assembly-qualified type name the designer loads
    /// for the editor dialog, so its name, version, culture and token must match the editor
    /// assembly exactly or the type cannot be resolved.
    /// </summary>
    [DtsConnection(DisplayName = "Secure FTP", IconResource = "TelriTor.PowerPack.Resources.Connection.SecureFtpConnectionManager.ico", UITypeName = "TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager.SecureFtpConnectionManagerUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", ConnectionType = "ZS-SFTP", Description = "Connection manager for FTP protocols such as SFTP, FTP or FTPS (e.g. FTP over SSL/TLS)", ConnectionContact = "Secure FTP; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support")]
    public class SecureFtpConnectionManager : DtsBaseConnection, IDTSComponentPersist, ISupportStream,ISupportRetainConnection
    {
        /// <summary>
        /// Holds the connection handed out at run time. It is passed by reference to both base
        /// helpers, so whatever the acquire helper stores here is exactly what the release helper
        /// sees later. Apart from the settings object, it is the only state this class keeps
        /// between calls.
        /// </summary>
        private FtpStorageConnection wf;

        /// <summary>
        /// Hands the settings object to the base class during construction, so ConnectionPropBag is
        /// set before any property, persistence or acquire call runs.
        /// </summary>
        public SecureFtpConnectionManager()
        {
            // Reading InnerConnection here creates the FtpStorageConnection when none exists, so
            // SetPropBag receives a real instance rather than null.
            SetPropBag(InnerConnection);
        }

        /// <summary>
        /// The settings object is stored in the base class's ConnectionPropBag rather than in a
        /// field of this class. Every wrapper property, ConnectionString, persistence and
        /// AcquireConnection therefore work on the same instance.
        /// </summary>
        public FtpStorageConnection InnerConnection
        {
            get
            {
                // A lazily created instance starts from FtpStorageConnection's own initial values,
                // not from the DefaultValue attributes on the properties below.
                if (ConnectionPropBag == null) ConnectionPropBag = new FtpStorageConnection();
                // This is a direct cast, so it throws InvalidCastException if ConnectionPropBag
                // was ever set to another type; nothing here converts it.
                return (FtpStorageConnection)ConnectionPropBag;
            }


        }

        [Description("When you set this to True it keeps connection open until package is running. By default connection is released when task using connection is done executing. This setting sometimes can increase performance specially when you looping many files.")]
        public bool RetainSameConnection
        {
            // This class never reads the flag itself. It reaches the run-time helpers only as part
            // of InnerConnection, which AcquireConnection passes to them.
            get { return InnerConnection.RetainSameConnection; }
            set { InnerConnection.RetainSameConnection = value; }
        }

        /// <summary>
        /// DefaultValue only tells the property grid which value counts as unchanged and what Reset
        /// restores; it does not assign Sftp to a new connection.
        /// </summary>
        [DefaultValue(FtpProtocol.Sftp)]
        [Description("Protocol for file transfer")]
        [Category("General Settings")]
        public FtpProtocol Protocol
        {
            get { return InnerConnection.Protocol; }
            set { InnerConnection.Protocol = value; }
        }
        [Description("Remote server name")]
        [Category("General Settings")]
        public string ServerName
        {
            // Host text is stored as typed, with no trimming or empty check here, so a blank
            // server name is accepted at design time.
            get { return InnerConnection.ServerName; }
            set { InnerConnection.ServerName = value; }
        }

        /// <summary>
        /// Stored with no range check in this class, so values such as -1 or 70000 are kept exactly
        /// as given.
        /// </summary>
        [Description("Remote server Port number. 0 mean default port for selected protocol settings. For SFTP default port=22, For FTPS implicit TLS/SSL default port=990. For classic FTP without encryption default port=21.")]
        [Category("General Settings")]
        public int Port
        {
            get { return InnerConnection.Port; }
            set { InnerConnection.Port = value; }
        }

        [Description("Userid for FTP connection")]
        [Category("General Settings")]
        public string UserName
        {
            // UserName and Password are stored separately on InnerConnection, and nothing here
            // requires either one for any protocol or logon type.
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; }
        }
        [Description("Password for FTP connection")]
        [PasswordPropertyText(true)]
        [Category("General Settings")]
        public string Password
        {
            // This property is write-only: with no getter, the property grid cannot read the
            // secret back. SaveToXML therefore reads InnerConnection.Password directly.
            set { InnerConnection.Password = value; }
        }
        [Description("Domain for ftp connection (only used with SFTP LogonType=Ntlm or Kerberos).")]
        [Category("General Settings")]
        public string Domain
        {
            // Domain is kept whatever LogonType is chosen; this class does not clear it when the
            // logon type changes.
            get { return InnerConnection.Domain; }
            set { InnerConnection.Domain = value; }
        }

        /// <summary>
        /// The Normal default is only a designer hint. KeyFilePath, Domain and PassPhrase are
        /// independent properties, and nothing here checks that they are filled in for the chosen
        /// logon type.
        /// </summary>
        [Category("General Settings")]
        [Description("Authentication type for SFTP (for FTP or FTP/SSL its always Userid/Password authentication)")]
        [DefaultValue(FtpLogonType.Normal)]
        public FtpLogonType LogonType
        {
            get { return InnerConnection.LogonType; }
            set { InnerConnection.LogonType = value; }
        }
        [Description("Encryption type for FTP over SSL (i.e. FTPS). This setting is not used when Protocol=SFTP.")]
        [DefaultValue(FtpEncryptionMode.None)]
        [Category("General Settings")]
        public FtpEncryptionMode EncryptionMode
        {
            // Stored independently of Protocol; this class neither clears nor rejects an
            // encryption mode when Protocol is Sftp.
            get { return InnerConnection.EncryptionMode; }
            set { InnerConnection.EncryptionMode = value; }
        }

        [Category("General Settings")]
        [PasswordPropertyText(true)]
        [Description("Password to decrypt private key file or X509 Certificate file you specified for authentication")]
        public string PassPhrase
        {
            // Write-only like Password, and persisted the same way as its own sensitive element,
            // which SaveToXML writes only when the value is non-empty.
            set { InnerConnection.PassPhrase = value; }
        }

        [Description("Private key file for SSH key based authentication. Only used when Protocol=SFTP and LogonType=KeyFile. Specify PassPhrase to decrypt private-key file if it is encrypted with password")]
        [Category("General Settings")]
        public string KeyFilePath
        {
            // Only the path text is kept; the file is not opened or checked for existence here,
            // and the same holds for ClientCertificateFilePath below.
            get { return InnerConnection.KeyFilePath; }
            set { InnerConnection.KeyFilePath = value; }
        }

        [Category("General Settings")]
        [Description("Client X509 Certificate file to send for authentication. You can use this with SFTP or FTP if remote server supports Client Certificate based authentication. Specify PassPhrase to decrypt certificate file if it is encrypted with password")]
        public string ClientCertificateFilePath
        {
            get { return InnerConnection.ClientCertificateFilePath; }
            set { InnerConnection.ClientCertificateFilePath = value; }
        }



        [Description("Proxy server type")]
        [Category("Proxy Settings")]
        [DefaultValue(SocketProxyType.None)]
        public SocketProxyType ProxyType
        {
            // All proxy properties go through InnerConnection.Proxy, a nested object, so they live
            // on that member rather than on the connection settings themselves.
            get { return InnerConnection.Proxy.ProxyType; }
            set { InnerConnection.Proxy.ProxyType = value; }
        }

        [Description("Proxy Server or IP (e.g. MyProxy01 --or-- 192.168.0.1 --or-- proxy1.mydomain.com)")]
        [Category("Proxy Settings")]
        public string ProxyHost
        {
            get { return InnerConnection.Proxy.ProxyHost; }
            set { InnerConnection.Proxy.ProxyHost = value; }
        }
        [Description("Proxy server port number")]
        [Category("Proxy Settings")]
        public int ProxyPort
        {
            // No check here links ProxyPort to ProxyType, so a port value is kept even while
            // ProxyType is None.
            get { return InnerConnection.Proxy.ProxyPort; }
            set { InnerConnection.Proxy.ProxyPort = value; }
        }
        [Description("Proxy authentication mode")]
        [Category("Proxy Settings")]
        [DefaultValue(SocketProxyAuthMode.None)]
        public SocketProxyAuthMode ProxyAuthMode
        {
            // ProxyUser, ProxyPassword and ProxyDomain are stored whatever this mode is, and
            // nothing here clears them when the mode is None.
            get { return InnerConnection.Proxy.ProxyAuthMode; }
            set { InnerConnection.Proxy.ProxyAuthMode = value; }
        }
        [Description("UserName for proxy authentication")]
        [Category("Proxy Settings")]
        public string ProxyUser
        {
            get { return InnerConnection.Proxy.ProxyUser; }
            set { InnerConnection.Proxy.ProxyUser = value; }
        }

        [Description("Password for proxy authentication")]
        [Category("Proxy Settings")]
        [PasswordPropertyText(true)]
        public string ProxyPassword
        {
            // Write-only; SaveToXML reads InnerConnection.Proxy.ProxyPassword instead and writes
            // it as its own sensitive element.
            set { InnerConnection.Proxy.ProxyPassword = value; }
        }

        [Description("Domain to submit to the proxy server for authentication.")]
        [Category("Proxy Settings")]
        public string ProxyDomain
        {
            get { return InnerConnection.Proxy.ProxyDomain; }
            set { InnerConnection.Proxy.ProxyDomain = value; }
        }

        [Description("FTP Account (Not very common but used along with UserID/Password by some server). This option not supported when Protocol=SFTP")]
        [Category("FTP Settings (Classic FTP)")]
        public string Account
        {
            // The value is stored for every protocol, and this class does not check it against
            // Protocol.
            get { return InnerConnection.Account; }
            set { InnerConnection.Account = value; }
        }

        [Description("Verify checksum after file is transferred. Many modern FTP servers support verifying file integrity after transfer (but not all FTP server supports this feature). If you using FTP/SSL (i.e. FTPS) then don't use this option because it has built-in integrity checking (either using MD5 or SHA1) and should never transfer a damaged data packet.")]
        [Category("FTP Settings (Classic FTP)")]
        public bool VerifyChecksumAfterTransfer
        {
            // Like the other boolean options, this is a plain pass-through with no interaction
            // with other settings in this class.
            get { return InnerConnection.VerifyChecksumAfterTransfer; }
            set { InnerConnection.VerifyChecksumAfterTransfer = value; }
        }

        [Description("Ignore any certificate related errors when using FTP with SSL/TLS (Encryption on)")]
        [Category("FTP/SSL (i.e. FTPS)")]
        public bool IgnoreCertificateErrors
        {
            get { return InnerConnection.IgnoreCertificateErrors; }
            set { InnerConnection.IgnoreCertificateErrors = value; }
        }

        [Description("Min version of SSL/TLS when using FTPS (i.e. FTP with SSL/TLS)")]
        [Category("FTP/SSL (i.e. FTPS)")]
        [DefaultValue(FtpSslTlsVersion.Default)]
        public FtpSslTlsVersion MinSslTlsVersion
        {
            // Min and Max SSL/TLS versions are separate values with no cross-check between them in
            // this class.
            get { return InnerConnection.MinSslTlsVersion; }
            set { InnerConnection.MinSslTlsVersion = value; }
        }

        [Description("Do not re-use control connection session ID for data connections. Check this option if your connection is getting dropped randomly (Useful for certain servers e.g. vsftpd, tous)")]
        [Category("FTP/SSL (i.e. FTPS)")]
        public bool DoNotReuseControlConnectionSession
        {
            // This flag and DoNotReuseSslSessions below are stored independently; setting one does
            // not change the other.
            get { return InnerConnection.DoNotReuseControlConnectionSession; }
            set { InnerConnection.DoNotReuseControlConnectionSession = value; }
        }


        [Description("Gets or sets a value indicating whether to reuse TLS/SSL sessions for data transfers. Check this option if your connection is getting dropped randomly (Useful for certain servers e.g. vsftpd, tous)")]
        [Category("FTP/SSL (i.e. FTPS)")]
        public bool DoNotReuseSslSessions
        {
            get { return InnerConnection.DoNotReuseSslSessions; }
            set { InnerConnection.DoNotReuseSslSessions = value; }
        }

        [Description("Max version of SSL/TLS when using FTPS (i.e. FTP with SSL/TLS)")]
        [Category("FTP/SSL (i.e. FTPS)")]
        [DefaultValue(FtpSslTlsVersion.Default)]
        public FtpSslTlsVersion MaxSslTlsVersion
        {
            get { return InnerConnection.MaxSslTlsVersion; }
            set { InnerConnection.MaxSslTlsVersion = value; }
        }


        [Description("Data transfer mode (e.g. Binary vs Text).")]
        [Category("Advanced Settings")]
        [DefaultValue(FtpDataTransferMode.Default)]
        public FtpDataTransferMode TransferMode
        {
            // The Default member is a designer hint only, as with the other DefaultValue
            // attributes here.
            get { return InnerConnection.TransferMode; }
            set { InnerConnection.TransferMode = value; }
        }

        [Description("Fingerprints of SFTP Server or Thumbprints of X509 Certificate you want to trust. Fingerprint/Thumbprint. Leave blank to skip validation. Use comma (,) to separate multiple fingerprints/thumbprints. This check authenticates remote server / certificate by its internal ID entered here.")]
        [Category("Advanced Settings")]
        public string TrustedFingerprints
        {
            // Held as one comma-separated string. This class does no splitting, trimming or format
            // checking, so "aa:bb, cc:dd" is stored exactly as typed, space included.
            get { return InnerConnection.TrustedFingerprints; }
            set { InnerConnection.TrustedFingerprints = value; }
        }

        [Description("Maximum download Speed in Kbps")]
        [Category("Advanced Settings")]
        public int MaxDownloadSpeedKbps
        {
            // Plain int pass-through; this class gives 0 or negative values no special meaning,
            // and the upload limit below works the same way.
            get { return InnerConnection.MaxDownloadSpeedKbps; }
            set { InnerConnection.MaxDownloadSpeedKbps = value; }
        }

        [Description("Maximum upload Speed in Kbps")]
        [Category("Advanced Settings")]
        public int MaxUploadSpeedKbps
        {
            get { return InnerConnection.MaxUploadSpeedKbps; }
            set { InnerConnection.MaxUploadSpeedKbps = value; }
        }
        [Category("Advanced Settings")]
        [Description("Use ActiveMode rather PassiveMode")]
        public bool UseActiveMode
        {
            // A single boolean stands for both modes, with false meaning passive, and it is stored
            // whatever protocol is selected.
            get { return InnerConnection.UseActiveMode; }
            set { InnerConnection.UseActiveMode = value; }
        }

        [Description("Enable ZLib Compression")]
        [Category("Advanced Settings")]
        public bool EnableCompression
        {
            get { return InnerConnection.EnableCompression; }
            set { InnerConnection.EnableCompression = value; }
        }

        [Description("Restore LastWriteTime from source file to target file after transfer is completed")]
        [Category("Advanced Settings")]
        public bool EnableRestoreDateTime
        {
            // Stored separately from DateTimeItemsForRestore; this class does not tie the two
            // together or clear either one.
            get { return InnerConnection.EnableRestoreDateTime; }
            set { InnerConnection.EnableRestoreDateTime = value; }
        }

        [Description("DataTime Properties you like to restore after transfer")]
        [Category("Advanced Settings")]
        [DefaultValue(DateTimeItemsForRestore.LastWriteTime)]
        public DateTimeItemsForRestore DateTimeItemsForRestore
        {
            // The property and its enum type share one name. Inside this class, the bare
            // identifier in the DefaultValue argument resolves to the enum type.
            get { return InnerConnection.DateTimeItemsForRestore; }
            set { InnerConnection.DateTimeItemsForRestore = value; }
        }

        [Category("Advanced Settings")]
        [Description("Default directory path after logon. When you set this option it will issue CWD {user-supplied-path}. This option is helpful when your server is changing default directory after logon to other than ROOT (i.e. / )")]
        public string DefaultDirectory
        {
            // Kept as a raw path string; no normalization such as adding a leading slash or
            // trimming a trailing one happens here.
            get { return InnerConnection.DefaultDirectory; }
            set { InnerConnection.DefaultDirectory = value; }
        }

        [Description("Turn on this option if you get '{item} is not a file or directory' error. This workaround for servers which don't provide itemtype when you get item listing.")]
        [Category("SFTP Settings")]
        public bool TreatUnknownItemsAsFiles
        {
            // Several SFTP and classic-FTP flags, this one included, also appear as names in the
            // OtherOptions list. This class stores the property and OtherOptions separately and
            // never merges or compares them.
            get { return InnerConnection.TreatUnknownItemsAsFiles; }
            set { InnerConnection.TreatUnknownItemsAsFiles = value; }
        }


        [Description("Disable SFTP v4 protocol. This is workaround for error 'Operation not supported'")]
        [Category("SFTP Settings")]
        public bool DisableSftp4
        {
            get { return InnerConnection.DisableSftp4; }
            set { InnerConnection.DisableSftp4 = value; }
        }

        [Description("Disable item queuing. Turn on this option when target server doesn't handle queuing correctly in some cases.")]
        [Category("SFTP Settings")]
        public bool DisableTransferQueue
        {
            get { return InnerConnection.DisableTransferQueue; }
            set { InnerConnection.DisableTransferQueue = value; }
        }


        [Description("Use small packets (4KB) and avoid splitting them.")]
        [Category("SFTP Settings")]
        public bool UseSmallPackets
        {
            get { return InnerConnection.UseSmallPackets; }
            set { InnerConnection.UseSmallPackets = value; }
        }
        [Description("Wait for server SSH welcome message before sending any client message. Workaround for servers which throws 'Timeout exceeded while waiting for welcome message' due to this behavior.")]
        [Category("SFTP Settings")]
        public bool WaitForServerWelcomeMessage
        {
            get { return InnerConnection.WaitForServerWelcomeMessage; }
            set { InnerConnection.WaitForServerWelcomeMessage = value; }
        }

        [Category("SFTP Settings")]
        [Description("Specifies minimum Key Size (RSA or DiffieHellman). Key weaker than specified bits in this property is rejected. 0=Default setting (i.e. 1024 bits)")]
        public int MinimumKeySize
        {
            // Stored as given; no substitution for 0 and no lower bound is applied in this class.
            get { return InnerConnection.MinimumKeySize; }
            set { InnerConnection.MinimumKeySize = value; }
        }

        [Description("Specifies which host key Algorithm to use when server supports multiple Algorithms (e.g. RSA, DSS). Enter [Any] to enable all including. Leave blank to use default. Available options are RSA, DSS, Certificate, ED25519, ECDsaNistP256, ECDsaNistP384, ECDsaNistP521, None or Any")]
        [Category("SFTP Settings")]
        public string PreferredHostKeyAlgorithm
        {
            // This is free text, not an enum, so a misspelt algorithm name is accepted here. The
            // four algorithm-list properties below are plain strings with no parsing here either.
            get { return InnerConnection.PreferredHostKeyAlgorithm; }
            set { InnerConnection.PreferredHostKeyAlgorithm = value; }
        }

        [Description("Specifies list of KeyExchangeAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        [Category("SFTP Settings")]
        public string KeyExchangeAlgorithms
        {
            get { return InnerConnection.KeyExchangeAlgorithms; }
            set { InnerConnection.KeyExchangeAlgorithms = value; }
        }
        [Description("Specifies list of HostKeyAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        [Category("SFTP Settings")]
        public string HostKeyAlgorithms
        {
            get { return InnerConnection.HostKeyAlgorithms; }
            set { InnerConnection.HostKeyAlgorithms = value; }
        }
        [Description("Specifies list of MacAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        [Category("SFTP Settings")]
        public string MacAlgorithms
        {
            get { return InnerConnection.MacAlgorithms; }
            set { InnerConnection.MacAlgorithms = value; }
        }
        [Description("Specifies list of EncryptionAlgorithms which are allowed. Enter [any] to enable all including unsecure ciphers.")]
        [Category("SFTP Settings")]
        public string EncryptionAlgorithms
        {
            get { return InnerConnection.EncryptionAlgorithms; }
            set { InnerConnection.EncryptionAlgorithms = value; }
        }

        [Description("Send NOOP command every 10 minutes. In rare case this setting is needed to keep connection alive (Specially when you have buggy router/firewall).")]
        [Category("FTP Settings (Classic FTP)")]
        public bool KeepAliveDuringTransfer
        {
            // A plain pass-through like the other classic-FTP flags, stored even when Protocol is
            // Sftp.
            get { return InnerConnection.KeepAliveDuringTransfer; }
            set { InnerConnection.KeepAliveDuringTransfer = value; }
        }

        [Description("Add small delay before encrypted connection is closed. Use this workaround for some servers which cant handle last block of data correctly during secure connection.")]
        [Category("FTP Settings (Classic FTP)")]
        public bool PauseBeforeUploadClose
        {
            get { return InnerConnection.PauseBeforeUploadClose; }
            set { InnerConnection.PauseBeforeUploadClose = value; }
        }

        [Description("Do not send empty record after successful handshake with CBC ciphers.")]
        [Category("FTP Settings (Classic FTP)")]
        public bool SslDoNotInsertEmptyFragment
        {
            get { return InnerConnection.SslDoNotInsertEmptyFragment; }
            set { InnerConnection.SslDoNotInsertEmptyFragment = value; }
        }
        [Description("Use large buffer to improve performance.")]
        [Category("FTP Settings (Classic FTP)")]
        public bool UseLargeBuffer
        {
            get { return InnerConnection.UseLargeBuffer; }
            set { InnerConnection.UseLargeBuffer = value; }
        }
        [Description("")]
        [Category("FTP Settings (Classic FTP)")]
        public FtpLegacyGroupExchangeMode LegacyGroupExchangeMode
        {
            get { return InnerConnection.LegacyGroupExchangeMode; }
            set { InnerConnection.LegacyGroupExchangeMode = value; }
        }


        [Description("The default behavior of FTP/SSL is to send IP and Synch signals before aborting the download using the ABOR command, unless a proxy is in use. Setting this flag will disable sending of IP and Synch signals even through non-proxied FTP sessions. You might want to try disabling it if you experience problems while aborting data transfers.")]
        [Category("FTP Settings (Classic FTP)")]
        public bool DoNotSendSignals
        {
            get { return InnerConnection.DoNotSendSignals; }
            set { InnerConnection.DoNotSendSignals = value; }
        }

        [Description("Do not send ABOR command while download process is still aborting.")]
        [Category("FTP Settings (Classic FTP)")]
        public bool DoNotSendAbort
        {
            get { return InnerConnection.DoNotSendAbort; }
            set { InnerConnection.DoNotSendAbort = value; }
        }

        [Category("Advanced Settings")]
        [Description("Operation timeout in seconds. Timer resets after response is received from server")]
        public int Timeout
        {
            // No minimum is enforced here, so 0 or a negative number of seconds is stored
            // unchanged.
            get { return InnerConnection.Timeout; }
            set { InnerConnection.Timeout = value; }
        }

        [Description("Other less common options for SFTP / FTP modes which are not exposed via UI. You can set one or more options using comma (e.g. Option1,Option2). Available options are as below: \r\n=========================================================\r\n===========  SFTP Options (Secure FTP) ==================\r\n=========================================================\r\nDisableTransferQueue\t…………\tDisable queuing of read and write requests.\r\nDownloadBufferSize\t…………\tSets the size of data packets used during download. Supported sizes are 4 KB to 48 KB.\r\nDownloadQueueLength\t…………\tSets the length of packed queue for downloads.\r\nEnableBrokenRealPathWorkaround\t…………\tGets or sets a value that enables workaround for broken SSH_FXP_REALPATH command used to determine a canonical path when changing or creating a directory.\r\nEnableSignaturePadding\t…………\tEnable padding of RSA private key signatures (workaround for SSH servers that got the padding wrong).\r\nEnsureKeyAcceptable\t…………\tAnnounce public key to the server before performing key authentication.\r\nLogChecksums\t…………\tGets or sets a value that makes the client calculate checksums of files being uploaded and logs them into the log.\r\nMultiFileLinkMode (Use below options)\t…………\tGets or sets the default processing mode of detected links in multi-file operations.\r\n     MultiFileLinkMode_SkipLinks\t\t\r\n     MultiFileLinkMode_FollowLinks\t\t\r\n     MultiFileLinkMode_ThrowExceptionOnLinks\t\t\r\nMultiFileMoveMode (Use below options)\t…………\tGets or sets the default move behavior in multi-file transfers.\r\n     MultiFileMoveMode_All\t\t\r\n     MultiFileMoveMode_FilesOnly\t\t\r\nPostponeChannelClose\t…………\tPostpone channel close requests (workaround for older versions of ssh.com and Cisco SSH servers).\r\nRaiseEventsFromCurrentThread\t…………\tSpecifies whether to raise asynchronous events from the current working thread or whether to raise them using a\u00A0SynchronizationContext\u00A0available when an asynchronous operation was started.\r\nRecheckItemExistence\t…………\tIn multi-file operations it forces checking, whether currently processing item still exists.\r\nRestoreDateTime\t…………\tGets or sets a value that indicates which date/time is restored after successful transfer if possible.\r\nRevertSymlinkArguments\t…………\tGets or sets a value that indicates whether to force the reversal of SSH_FXP_SYMLINK arguments.\r\nSkipDuplicateItems\t…………\tSet this to throw error if duplicate file names detected. By default duplicate name is ignored and only one name is returned.\r\nTimeComparisonGranularity\t…………\tGets or sets a value which specifies granularity for time comparisons.\r\n     TimeComparisonGranularity_Days\t\t\r\n     TimeComparisonGranularity_Seconds\t\t\r\n     TimeComparisonGranularity_TwoSeconds\t\t\r\nTreatUnknownItemsAsFiles\t…………\tGets or sets a value specifying that filesystem items with unknown type (not file nor directory nor symlink) will be processed as files.\r\nTryPasswordFirst\t…………\tWhen authenticating using both password and private key, try password authentication first (default is to try the private key first).\r\nUseLargeBuffers\t…………\tUse larger receive buffer for incoming and outgoing data.\r\nUsePosixRename\t…………\tGets or sets a value that indicates whether to use POSIX rename instead of standard SFTP rename (when available).\r\nUseReadWriteModeForDownloads\t…………\tOpens file for downloading (in\u00A0GetFile(String, String)/Download(String, String, TraversalMode)\u00A0methods) in read-write mode instead of read-only mode.\r\nUseSmallPackets\t…………\tUse small data packets (4KB each) during upload and never split them.\r\nUseFipsAlgorithmsOnly\t…………\tEnables FIPS Only algorithms. \r\nDoNotUseFipsAlgorithmsOnly\t…………\tDisables FIPS Only algorithms (Use this to override Windows FIPS setting and ignore Windows FIPS mode). \r\nWaitForServerWelcomeMessage\t…………\tWait for server SSH protocol welcome message before sending the client one.\r\n\r\n=========================================================\r\n===========  FTP Options (Classic FTP / FTPS) ===========\r\n=========================================================\r\n\r\nAlwaysResolveServerName\t ………… \tAlways resolves the server hostname by performing a DNS query. This means a DNS query will be done when using any proxy as well.\r\nConnectPassiveLater\t ………… \tMakes the passive mode transfer initialize the connection only after the LIST/NLST/RETR/STOR command has been sent.\r\nDisableImplicitAs400NameFormat\t ………… \tGets or sets a value indicating whether to automatically issue `SITE NAMEFMT 1` command when AS/400 system is detected in a batch operation such as\u00A0Download\u00A0or\u00A0Upload. Default is false, which means the `SITE NAMEFMT 1` is issued.\r\nDisableInvalidPassiveModeAddressWorkaround\t ………… \tDisables a workaround for FTP servers that announce private range IP addresses even though a public IP was used to connect to them. By default, when such server is detected, an IP address announced by the server in response to PASV command used is overrode with an IP used by the control connection.\r\nDisableProgressPercentage\t ………… \tDisables progress percentage reporting through\u00A0TransferProgressChanged\u00A0event.\r\nDoNotDetectFeatures\t ………… \tDisables feature detection using FEAT and other commands.\r\nDoNotSendAbort\t ………… \tDo not send the ABOR command when aborting download.\r\nDoNotSendSignals\t ………… \tDo not send abort signals when aborting download.\r\nEnableControlConnectionFlushing\t ………… \tEnables reading and throwing out any unexpected incoming responses when sending an FTP command.\r\nEnableDummyRenameForFileExists\t ………… \tGets or sets a value that indicates whether to use RNFR/RNTO commands to determine remote file existence. Only supported for Windows CE FTP server.\r\nEnableFactsNegotiation\t ………… \tGets or sets a value indicating whether to attempt to negotiate extended MLST/MLSD facts using OPTS MLST command.\r\nEnableImproperDataCloseWorkaround\t ………… \tSome firewalls and some versions of ActiveSync were observed not to close data connections properly, causing '426' server errors. This option enables a workaround for this.\r\nEnableMultipleBlockingCalls\t ………… \tMakes it possible to call multiple methods from different threads at once. The calls will block until the operation is completed.\r\nForceActiveCcc\t ………… \tForces the CCC command behavior that was used by older FTP/SSL releases.\r\nForceExtendedDataChannelCommand\t ………… \tGets or sets a value indicating whether to use EPSV/EPRT commands to initiate a data channel.\r\nForceListHiddenFiles\t ………… \tUse [LIST -la] instead of [LIST] in\u00A0List operation.\r\nForceMdtmForGetFileDateTime\t ………… \tForces MDTM command to be always used by\u00A0GetFileDateTime(String)\u00A0instead of MLST (which is used when available by default).\r\nForceSilentCcc\t ………… \tThis option is deprecated and should no longer be used.\r\nForceSimpleDirectoryExists\t ………… \tSpecifies whether to just use a combination of PWD and CWD commands when determining remote directory existence.\r\nIgnorePassiveModeAddress\t ………… \tOverrides an IP address announced by the server in response to PASV command with an IP used by the control connection.\r\nKeepAliveDuringTransfer\t ………… \tSend NOOP command during file transfers every 10 minutes.\r\nMultiFileLinkMode (Use below options)\t…………\tGets or sets the default processing mode of detected links in multi-file operations.\r\n     MultiFileLinkMode_SkipLinks\t\t\r\n     MultiFileLinkMode_FollowLinks\t\t\r\n     MultiFileLinkMode_ThrowExceptionOnLinks\t\t\r\nMultiFileMoveMode (Use below options)\t…………\tGets or sets the default move behavior in multi-file transfers.\r\n     MultiFileMoveMode_All\t\t\r\n     MultiFileMoveMode_FilesOnly\t\r\nPauseBeforeUploadClose\t ………… \tPerforms a small pause before closing the encrypted upload connection when the transfer is finished. Used as a workaround for servers that are unable to correctly handle the last block data if it is followed by a TLS CloseNotify message in the same TCP block.\r\nRaiseEventsFromCurrentThread\t ………… \tSpecifies whether to raise asynchronous events from the current working thread or whether to raise them using a\u00A0SynchronizationContext\u00A0available when an asynchronous operation was started.\r\nRecheckItemExistence\t ………… \tIn multi-file operations it forces checking, whether currently processing item still exists.\r\nReuseControlConnectionSession\t ………… \tRe-use control connection session ID for data connections.\r\nSendDataAsynchronously\t ………… \tDeprecated. Doesn't have any effect now.\r\nSkipDuplicateItems\t ………… \tGets or sets a value that indicates whether to skip duplicate items in directory listings or whether to fail.\r\nSslAcceptAllCertificates\t ………… \tSpecifies whether to accept all server certificates by default. This is strongly discouraged in production environment.\r\nUseLargeBuffers\t…………\tUse larger receive buffer for incoming and outgoing data.\r\nUseLegacyPaths\t…………\tSpecifies whether to use old API style paths (relative) or new API style paths (absolute) in multi-file transfers.\r\nUseFipsAlgorithmsOnly\t…………\tEnables FIPS Only algorithms.\r\nDoNotUseFipsAlgorithmsOnly\t…………\tDisables FIPS Only algorithms (Use this to override Windows FIPS setting and ignore Windows FIPS mode). \r\nUploadCommand_PUT\t…………\tUse PUT as UploadCommand rather than sending STOR to FTP server. This may be needed in rare case when FTP server doesn’t accept STOR command\r\nDisableMachineProcessingList\t…………\tSome FTP server cannot handle MLST (By default its ON). In such case set this option to disable MLST extension (MLST and MLSD commands) - directory and file listings for machine processing.\r\n")]
        [Category("Advanced Settings")]
        public string OtherOptions
        {
            // Stored as one comma-separated string such as "UseLargeBuffers,ForceListHiddenFiles".
            // This class does not validate, split or deduplicate option names.
            get { return InnerConnection.OtherOptions; }
            set { InnerConnection.OtherOptions = value; }
        }

        [Description("ConnectionString for this connection manager. If you don't want to set each property separately then just adjust full connectionstring (e.g. prop1Name=val;prop2Name=val) to configure entire connection manager")]
        public override string ConnectionString
        {
            // Both accessors forward to InnerConnection, so a string assigned here and an
            // individual property set afterwards act on the same settings object. Whichever
            // assignment runs last decides the value.
            get { return InnerConnection.ConnectionString; }
            set { InnerConnection.ConnectionString = value; }
        }

        /// <summary>
        /// Returns Success without inspecting any setting or writing to infoEvents.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            return DTSExecResult.Success;
        }

        /// <summary>
        /// Delegates to the base generic helper, with InnerConnection as the settings source and wf
        /// by reference; both type arguments are FtpStorageConnection. The result is whatever that
        /// helper returns.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            return AcquireConnection<FtpStorageConnection, FtpStorageConnection>(txn, InnerConnection, ref wf);
        }


        public override void ReleaseConnection(object connection)
        {
            // Mirrors AcquireConnection: the same wf field goes back to the base helper, so a
            // release is paired with the acquire made on this same manager instance.
            ReleaseConnection<FtpStorageConnection>(connection, ref wf);
        }

        /// <summary>
        /// Restores state written by SaveToXML: the connection string from its attribute first,
        /// then the three secrets from their separate elements.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            AssertRootElement(rootElement); //Use this helper method to validate root element and its versions

            // Runs before the secrets are read, so the element values are the last writes to
            // Password, ProxyPassword and PassPhrase whatever the string setter did to them.
            ConnectionString = GetConnectionStringAttribute(rootElement);
            // An absent element yields the third argument. Because SaveToXML skips null or empty
            // secrets, a password that was null before saving comes back as that default, not as
            // null.
            Password = GetElement(rootElement, "Password", "");
            ProxyPassword = GetElement(rootElement, "ProxyPassword", "");
            PassPhrase = GetElement(rootElement, "PassPhrase", "");
        }

        /// <summary>
        /// Writes the root element and the connection-string attribute, then adds each secret only
        /// when it has a value, so the element count depends on which secrets are set.
        /// </summary>
        public void SaveToXML(System.Xml.XmlDocument doc, IDTSInfoEvents events)
        {
            XmlNode objRoot = CreateRootElement(doc);
            // LoadFromXML reads this attribute back with GetConnectionStringAttribute before it
            // touches any secret.
            CreateConnectionStringAttribute(doc, objRoot, ConnectionString);
            // Reads InnerConnection directly because Password has no getter. IsNullOrEmpty skips
            // both null and empty values, so no empty sensitive element is written.
            if (!string.IsNullOrEmpty(InnerConnection.Password))
            {
                // The element name must match the one LoadFromXML passes to GetElement; if the two
                // differ, the secret is read back as the default instead.
                var objElPass1 = CreateSensetiveElement(doc, objRoot, "Password", InnerConnection.Password);
            }

            if (!string.IsNullOrEmpty(InnerConnection.Proxy.ProxyPassword))
            {
                // Same pattern for the proxy secret, read from the nested Proxy object because
                // ProxyPassword is write-only on this class.
                CreateSensetiveElement(doc, objRoot, "ProxyPassword", InnerConnection.Proxy.ProxyPassword);
            }

            if (!string.IsNullOrEmpty(InnerConnection.PassPhrase))
            {
                // The name "PassPhrase" pairs with the matching GetElement call in LoadFromXML,
                // like the other two secrets.
                CreateSensetiveElement(doc, objRoot, "PassPhrase", InnerConnection.PassPhrase);
            }
        }

    }

}
