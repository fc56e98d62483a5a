/*
 * Binds an FtpStorageConnection to a tabbed WinForms editor: LoadUI copies the connection's
 * settings into the controls section by section, and SaveUI writes them back into the same object.
 * Each setting passes through a private property that wraps one control, so the load and save
 * methods read like plain field copies. A _LoadingUI flag, raised in the constructor and during
 * LoadUI, stops the combo change handlers from reacting while values are being filled. After a
 * load, and whenever the protocol, encryption or logon type changes, setupUIDynamic and
 * setupUIForBusinessRequirement show, hide or disable controls to suit the chosen protocol. The
 * Retrieve button connects with the edited settings to read the server fingerprint.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.UI;
using TelriTor.Common.Crypto;
using TelriTor.Common.UI.Dialogs;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.IO.Security;


using Rebex.IO;
using TelriTor.IO.Ftp;

namespace TelriTor.IO.UI
{
    public partial class SecureFtpConnectionControl : UserControl
    {

        
        public SecureFtpConnectionControl()
        {
            // Raised before InitializeComponent so that any SelectedIndexChanged raised while the
            // designer code builds the combos returns early from its handler.
            _LoadingUI = true;
            InitializeComponent();
            initDefaults();

            _LoadingUI = false;
        }


        private void initDefaults()
        {
            setupBusinessRequirement();
        }

        private void setupBusinessRequirement()
        {
        }

        #region Event CallBacks

        public event EventHandler ValueChanged;

        private void OnValueChanged()
        {
            // Suppressed while the control is being filled, so listeners only hear about edits
            // made after LoadUI or the constructor has finished.
            if (_LoadingUI) return;

            // Copies the delegate to a local first so that a handler removed on another thread
            // between the null check and the call cannot leave a null invocation.
            var eh = ValueChanged;
            if (eh != null) eh(this, EventArgs.Empty);
        }

        private void setupUIForBusinessRequirement()
        {
            // The FTP Options tab applies only to plain FTP. The Encryption tab also needs an
            // encryption mode other than None, so for example Ftp with None leaves both the SSL
            // version group and the certificate checkboxes disabled.
            tabFtp.Enabled = (ProtocolType == FtpProtocol.Ftp);
            tabEncryption.Enabled = (ProtocolType == FtpProtocol.Ftp && EncryptionMode != FtpEncryptionMode.None);
        }
        #endregion

        public bool ValidateUI(out string errMsg)
        {
            // Always succeeds with an empty message; SaveUI does no checking of its own, so any
            // bad input surfaces later, for example as an exception from the Port getter.
            errMsg = string.Empty;

            return true;
        }

        /// <summary>
        /// The connection passed to LoadUI. SaveUI and the Retrieve button write into this same
        /// object, so LoadUI must run before either of them, or they dereference null.
        /// </summary>
        private FtpStorageConnection _conn;

        FtpStorageConnection SelectedFtpConnection
        {
            get { return _conn; }
        }

        private bool _LoadingUI;


        public bool LoadUI(FtpStorageConnection conn)
        {
            // Holds the flag for the whole load. The LoadComboFromEnum calls below change combo
            // selections, and without the flag the protocol, encryption and logon handlers would
            // rebuild visibility against half-loaded values.
            _LoadingUI = true;
            _conn = conn;


            // loadGeneral must come first: loadTransfer and loadSshKx set KeepAliveDuringTransfer,
            // whose setter picks a checkbox by reading the protocol combo that loadGeneral fills.
            loadGeneral(conn);
            loadProxy(conn);
            loadTransfer(conn);
            loadEncryption(conn);
            loadSshKx(conn);
            loadOthers(conn);

            // Visibility and tab enabling run only after every combo holds its stored value,
            // because both depend on protocol, encryption mode and logon type together.
            setupUIForBusinessRequirement();
            setupUIDynamic();

            _LoadingUI = false;

            return true;
        }

        /// <summary>
        /// Writes every section back into the connection given to LoadUI, in place; no copy is
        /// made, so callers see the changes on that object at once.
        /// </summary>
        public bool SaveUI()
        {
            FtpStorageConnection conn = SelectedFtpConnection;

            saveGeneral(conn);
            saveProxy(conn);
            saveTransfer(conn);
            saveEncryption(conn);
            saveSshKx(conn);
            saveOthers(conn);

            return true;
        }

        void loadOthers(FtpStorageConnection conn)
        {
            FingerPrintText = conn.TrustedFingerprints;
            MaxUploadSpeedKbps = conn.MaxUploadSpeedKbps;
            MaxDownloadSpeedKbps = conn.MaxDownloadSpeedKbps;
            UseActiveMode = conn.UseActiveMode;
            EnableCompression = conn.EnableCompression;
            EnableRestoreDateTime = conn.EnableRestoreDateTime;
            // Fills the restore-items combo from the enum and selects the stored value;
            // SelectedDateTimeItemForRestore later casts SelectedValue back to that enum.
            UIHelper.LoadComboFromEnum(cboDateTimeItemsForRestore, typeof(DateTimeItemsForRestore),
                (object)conn.DateTimeItemsForRestore);
            // numTimeOut accepts -1 to 10000000; NumericUpDown throws ArgumentOutOfRangeException
            // if the stored Timeout lies outside that range.
            Timeout = conn.Timeout;
            DefaultStartDirectory = conn.DefaultDirectory;
            DisableSftp4 = conn.DisableSftp4;
            DisableTransferQueue = conn.DisableTransferQueue;
            UseSmallPackets = conn.UseSmallPackets;
            WaitForServerWelcomeMessage = conn.WaitForServerWelcomeMessage;
            TreatUnknownItemsAsFiles = conn.TreatUnknownItemsAsFiles;
            OtherOptions = conn.OtherOptions;

            // The proxy help link gets its tooltip here rather than in the designer, and
            // showHelpInfo builds its dialog text from that tooltip, so this link's help text
            // depends on LoadUI having run.
            toolTip1.SetToolTip(lblProxyHelp, Resources.PCMD_IO_004);
        }

        private bool DisableSftp4
        {
            get { return cbDisableSFTP4.Checked; }
            set { cbDisableSFTP4.Checked = value; }
        }

        private bool DisableTransferQueue
        {
            get { return cbTransferQueue.Checked; }
            set { cbTransferQueue.Checked = value; }
        }

        private bool UseSmallPackets
        {
            get { return cbSmallPackets.Checked; }
            set { cbSmallPackets.Checked = value; }
        }

        private bool WaitForServerWelcomeMessage
        {
            get { return cbServerWelcome.Checked; }
            set { cbServerWelcome.Checked = value; }
        }

        private bool TreatUnknownItemsAsFiles
        {
            get { return cbFilesAsUnknown.Checked; }
            set { cbFilesAsUnknown.Checked = value; }
        }

        /// <summary>
        /// Truncates the decimal control value to int; -1 is the value the hint label presents as
        /// the default timeout.
        /// </summary>
        private int Timeout
        {
            get { return (int) numTimeOut.Value; }
            set { numTimeOut.Value = value; }
        }


        private string FingerPrintText
        {
            get { return tbFingerprint.Text; }
            set { tbFingerprint.Text = value; }
        }

        /// <summary>
        /// Range 0 to 10000000 set in the designer, with 0 shown to the user as unlimited; a stored
        /// value outside that range makes the setter throw.
        /// </summary>
        private int MaxUploadSpeedKbps
        {
            get { return (int) numMaxUpload.Value; }
            set { numMaxUpload.Value = value; }
        }

        private int MaxDownloadSpeedKbps
        {
            get { return (int) numMaxDownload.Value; }
            set { numMaxDownload.Value = value; }
        }

        private bool UseActiveMode
        {
            get { return cbActiveMode.Checked; }
            set { cbActiveMode.Checked = value; }
        }

        private bool EnableCompression
        {
            get { return cbCompression.Checked; }
            set { cbCompression.Checked = value; }
        }

        private bool EnableRestoreDateTime
        {
            get { return cbTransferFileAfter.Checked; }
            set { cbTransferFileAfter.Checked = value; }
        }

        /// <summary>
        /// Getter only, since loadOthers selects through LoadComboFromEnum. The unboxing cast
        /// expects the combo to hold an enum value; a null SelectedValue would throw here during
        /// save.
        /// </summary>
        private DateTimeItemsForRestore SelectedDateTimeItemForRestore
        {
            get { return (DateTimeItemsForRestore) cboDateTimeItemsForRestore.SelectedValue; }
        }


        /// <summary>
        /// Also saves the FTP transfer checkboxes (signals, abort, keep-alive, pause, empty
        /// fragment, large buffer) that loadTransfer loaded, because saveTransfer only writes
        /// Account, TransferMode and checksum verification.
        /// </summary>
        void saveOthers(FtpStorageConnection conn)
        {
            conn.TrustedFingerprints = FingerPrintText;
            conn.MaxUploadSpeedKbps = MaxUploadSpeedKbps;
            conn.MaxDownloadSpeedKbps = MaxDownloadSpeedKbps;
            conn.UseActiveMode = UseActiveMode;
            conn.EnableCompression = EnableCompression;
            conn.EnableRestoreDateTime = EnableRestoreDateTime;
            conn.DateTimeItemsForRestore = SelectedDateTimeItemForRestore;
            conn.DefaultDirectory = DefaultStartDirectory;
            conn.Timeout = Timeout;
            conn.DisableSftp4 = DisableSftp4;
            conn.DisableTransferQueue = DisableTransferQueue;
            conn.UseSmallPackets = UseSmallPackets;
            conn.WaitForServerWelcomeMessage = WaitForServerWelcomeMessage;
            conn.TreatUnknownItemsAsFiles = TreatUnknownItemsAsFiles;
            conn.DoNotSendSignals = DoNotSendSignals;
            conn.DoNotSendAbort = DoNotSendAbort;
            // Reads the SFTP or the FTP checkbox depending on the protocol selected at save time,
            // so only one of the two values reaches the connection.
            conn.KeepAliveDuringTransfer = KeepAliveDuringTransfer;
            conn.PauseBeforeUploadClose = PauseBeforeUploadClose;
            conn.SslDoNotInsertEmptyFragment = SslDoNotInsertEmptyFragment;
            conn.UseLargeBuffer = UseLargeBuffer;
            conn.OtherOptions = OtherOptions;
        }

        private string DefaultStartDirectory
        {
            get { return tbDefaultDirectory.Text; }
            set { tbDefaultDirectory.Text = value; }
        }

        private bool DoNotSendAbort
        {
            get { return cbAbort.Checked; }
            set { cbAbort.Checked = value; }
        }

        /// <summary>
        /// Two checkboxes on different tabs back one connection setting; the protocol combo chooses
        /// which one is read or written. Switching protocol after load shows the other checkbox,
        /// which keeps whatever value it last had.
        /// </summary>
        private bool KeepAliveDuringTransfer
        {
            get
            {
                if (ProtocolType == FtpProtocol.Sftp)
                    return cbSFTPKeepAliveDuringTransfer.Checked;
                else
                    return cbKeepAliveDuringTransfer.Checked;
            }
            set
            {
                if (ProtocolType == FtpProtocol.Sftp)
                    cbSFTPKeepAliveDuringTransfer.Checked = value;
                else
                    cbKeepAliveDuringTransfer.Checked = value;
            }
        }

        private bool PauseBeforeUploadClose
        {
            get { return cbPause.Checked; }
            set { cbPause.Checked = value; }
        }

        private bool SslDoNotInsertEmptyFragment
        {
            get { return cbNoEmptyFragment.Checked; }
            set { cbNoEmptyFragment.Checked = value; }
        }

        private bool UseLargeBuffer
        {
            get { return cbUseLargeBuffer.Checked; }
            set { cbUseLargeBuffer.Checked = value; }
        }

        private bool DoNotSendSignals
        {
            get { return cbNoNonBlockingFlush.Checked; }
            set { cbNoNonBlockingFlush.Checked = value; }
        }

        void loadGeneral(FtpStorageConnection conn)
        {
            // These three combos drive setupUIDynamic and the tab enabling, so they are filled
            // before any other field.
            UIHelper.LoadComboFromEnum(cboProtocol, typeof(FtpProtocol), (object)conn.Protocol);
            UIHelper.LoadComboFromEnum(cboEncryption, typeof(FtpEncryptionMode), (object)conn.EncryptionMode);
            UIHelper.LoadComboFromEnum(cboLogonType, typeof(FtpLogonType), (object)conn.LogonType);

            ServerName = conn.ServerName;
            Port = conn.Port;
            UserName = conn.UserName;
            Password = conn.Password;
            Domain = conn.Domain;
            KeyFilePath = conn.KeyFilePath;
            ClientCertificateFilePath = conn.ClientCertificateFilePath;
            PassPhrase = conn.PassPhrase;
            // Backs the General tab checkbox; the Retrieve button overrides the connection's
            // RetainSameConnection only for its own connect and then restores it.
            SelectedRetainSameConnection = (conn).RetainSameConnection;
        }

        protected bool SelectedRetainSameConnection
        {
            get { return cbRetainSameConnection.Checked; }
            set { cbRetainSameConnection.Checked = value; }
        }

        void saveGeneral(FtpStorageConnection conn)
        {
            conn.Protocol = ProtocolType;
            conn.EncryptionMode = EncryptionMode;
            conn.LogonType = LogonType;
            conn.ServerName = ServerName;
            conn.Port = Port;
            conn.UserName = UserName;
            conn.Password = Password;
            conn.Domain = Domain;
            conn.KeyFilePath = KeyFilePath;
            conn.ClientCertificateFilePath = ClientCertificateFilePath;
            conn.PassPhrase = PassPhrase;
            (conn).RetainSameConnection = SelectedRetainSameConnection;
        }

        /// <summary>
        /// Blank text maps to 0 and 0 maps back to blank, so 0 means use the default port; for
        /// example "21" loads as 21 and a stored 0 shows an empty box.
        /// </summary>
        private int Port
        {
            // Convert.ToInt32 throws FormatException on non-digit text such as "21a"; the
            // designer's MaxLength of 5 keeps numbers short enough to fit in an int.
            get { return txtPort.Text.Trim().Length > 0 ? Convert.ToInt32(txtPort.Text.Trim()) : 0; }
            set { txtPort.Text = value != 0 ? value.ToString() : ""; }
        }

        private string ServerName
        {
            get { return txtHost.Text; }
            set { txtHost.Text = value; }
        }

        private string KeyFilePath
        {
            get { return txtKeyFile.Text; }
            set { txtKeyFile.Text = value; }
        }

        private string PassPhrase
        {
            get { return txtPassPhrase.Text; }
            set { txtPassPhrase.Text = value; }
        }

        /// <summary>
        /// Saved through saveTransfer; the cast expects cboMode to have been filled by
        /// LoadComboFromEnum in loadTransfer.
        /// </summary>
        private FtpDataTransferMode TransferMode
        {
            get { return (FtpDataTransferMode) cboMode.SelectedValue; }
            set { cboMode.SelectedValue = value; }
        }

        void loadProxy(FtpStorageConnection conn)
        {
            // Proxy editing is delegated entirely to the embedded SocketProxySettings control,
            // which loads from and returns its own proxy info object.
            proxySetControl1.LoadSettings(conn.Proxy);
        }

        void saveProxy(FtpStorageConnection conn)
        {
            conn.Proxy = proxySetControl1.SelectedProxyInfo;
        }

        private string Domain
        {
            get { return tbDomain.Text; }
            set { tbDomain.Text = value; }
        }

        private string Account
        {
            get { return tbAccount.Text; }
            set { tbAccount.Text = value; }
        }

        private string Password
        {
            get { return tbPass.Text; }
            set { tbPass.Text = value; }
        }

        private string UserName
        {
            get { return tbUserName.Text; }
            set { tbUserName.Text = value; }
        }

        void loadSshKx(FtpStorageConnection conn)
        {
            MinKeySize = conn.MinimumKeySize;
            KeyExchangeAlgorithms = conn.KeyExchangeAlgorithms;
            HostKeyAlgorithms = conn.HostKeyAlgorithms;
            EncryptionAlgorithms = conn.EncryptionAlgorithms;
            MacAlgorithms = conn.MacAlgorithms;
            // Assigned a second time here after loadTransfer, again through the protocol-dependent
            // property, so the protocol combo must already be set.
            KeepAliveDuringTransfer = conn.KeepAliveDuringTransfer;

            UIHelper.LoadComboFromEnum(cboLegacyGroupExchangeMode, typeof(FtpLegacyGroupExchangeMode), (object)conn.LegacyGroupExchangeMode);
        }

        void saveSshKx(FtpStorageConnection conn)
        {
            conn.MinimumKeySize = MinKeySize;
            conn.KeyExchangeAlgorithms = KeyExchangeAlgorithms;
            conn.HostKeyAlgorithms = HostKeyAlgorithms;
            conn.EncryptionAlgorithms = EncryptionAlgorithms;
            conn.MacAlgorithms = MacAlgorithms;
            conn.LegacyGroupExchangeMode = SelectedLegacyGroupExchangeMode;
        }

        private FtpLegacyGroupExchangeMode SelectedLegacyGroupExchangeMode
        {
            get => (FtpLegacyGroupExchangeMode) cboLegacyGroupExchangeMode.SelectedValue;
            set => cboLegacyGroupExchangeMode.SelectedValue = value;
        }

        /// <summary>
        /// The designer limits the control to 0 to 100000 bits, with 512 as the initial value
        /// before any load.
        /// </summary>
        private int MinKeySize
        {
            get { return (int) numMinKeySize.Value; }
            set { numMinKeySize.Value = value; }
        }

        private string KeyExchangeAlgorithms
        {
            get { return tbKeyExchange.Text; }
            set { tbKeyExchange.Text = value; }
        }

        private string HostKeyAlgorithms
        {
            get { return tbHostKey.Text; }
            set { tbHostKey.Text = value; }
        }

        private string EncryptionAlgorithms
        {
            get { return tbEncryption.Text; }
            set { tbEncryption.Text = value; }
        }

        private string MacAlgorithms
        {
            get { return tbMacAlgorithms.Text; }
            set { tbMacAlgorithms.Text = value; }
        }


        private bool IgnoreCertErrors
        {
            get { return cbIgnoreCertErrors.Checked; }
            set { cbIgnoreCertErrors.Checked = value; }
        }

        private FtpSslTlsVersion MinSslTlsVersion
        {
            get { return (FtpSslTlsVersion) cboMinSslV.SelectedValue; }
            set { cboMinSslV.SelectedValue = value; }
        }

        private FtpSslTlsVersion MaxSslTlsVersion
        {
            get { return (FtpSslTlsVersion) cboMaxSslV.SelectedValue; }
            set { cboMaxSslV.SelectedValue = value; }
        }

        void loadEncryption(FtpStorageConnection conn)
        {
            // A stored version of None is shown as Any, so a connection saved with None is written
            // back as Any on the next SaveUI.
            UIHelper.LoadComboFromEnum(cboMinSslV, typeof(FtpSslTlsVersion),
                (conn.MinSslTlsVersion == FtpSslTlsVersion.None
                    ? FtpSslTlsVersion.Any
                    : conn.MinSslTlsVersion));
            // The same None-to-Any mapping applies to the maximum version; the two combos are
            // independent, and no check keeps the minimum at or below the maximum.
            UIHelper.LoadComboFromEnum(cboMaxSslV, typeof(FtpSslTlsVersion),
                (conn.MaxSslTlsVersion == FtpSslTlsVersion.None ? FtpSslTlsVersion.Any : conn.MaxSslTlsVersion));
            IgnoreCertErrors = conn.IgnoreCertificateErrors;
            DoNotReuseSession = conn.DoNotReuseSslSessions;
            DoNotReuseControlConnSession = conn.DoNotReuseControlConnectionSession;
        }

        private bool DoNotReuseControlConnSession
        {
            get { return cbEncControlConnSession.Checked; }
            set { cbEncControlConnSession.Checked = value; }
        }

        private bool DoNotReuseSession
        {
            get { return cbEncDoNotReuseSession.Checked; }
            set { cbEncDoNotReuseSession.Checked = value; }
        }

        void saveEncryption(FtpStorageConnection conn)
        {
            conn.IgnoreCertificateErrors = IgnoreCertErrors;
            conn.MinSslTlsVersion = MinSslTlsVersion;
            conn.MaxSslTlsVersion = MaxSslTlsVersion;
            conn.DoNotReuseSslSessions = DoNotReuseSession;
            conn.DoNotReuseControlConnectionSession = DoNotReuseControlConnSession;
        }

        void loadTransfer(FtpStorageConnection conn)
        {
            Account = conn.Account;

            UIHelper.LoadComboFromEnum(cboMode, typeof(FtpDataTransferMode), (object)conn.TransferMode);
            VerifyChecksumAfterTransfer = conn.VerifyChecksumAfterTransfer;
           // These FTP-only flags are saved back in saveOthers, not in saveTransfer.
           DoNotSendSignals =  conn.DoNotSendSignals;
           DoNotSendAbort = conn.DoNotSendAbort;
           KeepAliveDuringTransfer = conn.KeepAliveDuringTransfer;
           PauseBeforeUploadClose = conn.PauseBeforeUploadClose;
           SslDoNotInsertEmptyFragment = conn.SslDoNotInsertEmptyFragment;
           UseLargeBuffer = conn.UseLargeBuffer;
            
        }

        void saveTransfer(FtpStorageConnection conn)
        {
            conn.Account = Account;

            conn.TransferMode = TransferMode;
            conn.VerifyChecksumAfterTransfer = VerifyChecksumAfterTransfer;
        }

        private string OtherOptions
        {
            get { return tbOtherOptions.Text; }
            set { tbOtherOptions.Text = value; }
        }

        private bool VerifyChecksumAfterTransfer
        {
            get
            {
                return cbVerifyChecksumAfterTransfer.Checked;
            }
            set
            {
                cbVerifyChecksumAfterTransfer.Checked = value;
            }
        }

        /// <summary>
        /// Read by the keep-alive property, the tab enabling and the visibility logic; the cast
        /// expects cboProtocol to hold an FtpProtocol value.
        /// </summary>
        private FtpProtocol ProtocolType
        {
            get { return (FtpProtocol) cboProtocol.SelectedValue; }
            set { cboProtocol.SelectedValue = value; }
        }


        /// <summary>
        /// Backed by the client certificate path box, which setupUIDynamic shows only when useCert
        /// is true.
        /// </summary>
        string ClientCertificateFilePath
        {
            get { return clientCetificateFile.Text; }
            set { clientCetificateFile.Text = value; }
        }

        private FtpLogonType LogonType
        {
            get { return (FtpLogonType) cboLogonType.SelectedValue; }
            set { cboLogonType.SelectedValue = value; }
        }

        private FtpEncryptionMode EncryptionMode
        {
            get { return (FtpEncryptionMode) cboEncryption.SelectedValue; }
            set { cboEncryption.SelectedValue = value; }
        }


        void setupUIDynamic()
        {
            // Plain FTP and SFTP are tested separately, so if the protocol is any other value,
            // both the encryption and the logon type rows stay hidden.
            bool isFtp = ProtocolType == FtpProtocol.Ftp;
            bool isSftp = ProtocolType == FtpProtocol.Sftp;

            // The domain box is shown only for SFTP with one of the two user/password/domain logon
            // types.
            bool useDomain = isSftp &&
                             ((LogonType == FtpLogonType.KerberosUserPasswordDomain ||
                               LogonType == FtpLogonType.NtlmUserPasswordDomain));
            lblDomain.Visible = useDomain;
            tbDomain.Visible = useDomain;

            // A certificate path applies either to SFTP certificate logon or to FTP with any
            // encryption mode other than None.
            bool useCert = (isSftp && LogonType == FtpLogonType.Certificate) ||
                           (isFtp && EncryptionMode != FtpEncryptionMode.None);

            bool useKeyFile = isSftp && LogonType == FtpLogonType.KeyFile;
            bool useAnyCert = useKeyFile || useCert;
            // The key-file and certificate fields share one spot in the panel, so at most one
            // group is made visible. For example, Sftp with KeyFile shows the key file box and the
            // Generate button and hides the certificate box.
            pnlCertificate.Visible = useAnyCert;
            // The inner controls are only updated when the panel is shown; while it is hidden they
            // keep their previous visibility, which does not matter because the panel hides them.
            if (useAnyCert)
            {
                lblClientCertPath.Visible = useCert;
                clientCetificateFile.Visible = useCert;

                lblKeyFile.Visible = useKeyFile;
                txtKeyFile.Visible = useKeyFile;
                btnGenerateKey.Visible = useKeyFile;
            }

            bool useSSO = isSftp && (LogonType == FtpLogonType.KerberosSingleSignOn ||
                                     LogonType == FtpLogonType.NtlmSingleSignOn);
            // useSSO can only be true for SFTP, so whenever SSO is chosen, showPwd is false and
            // the whole user/password panel is hidden as well.
            bool showPwd = (isFtp || !useSSO);
            lblPwd.Visible = showPwd;
            tbPass.Visible = showPwd;

            pnlUserPass.Visible = !useSSO;

            // The encryption combo and the logon type combo sit at the same location in the
            // designer, so each protocol shows exactly one of them under its own label.
            lblEncMode.Visible = isFtp;
            cboEncryption.Visible = isFtp;
            lblLogonType.Visible = isSftp;
            cboLogonType.Visible = isSftp;
        }

        private void btnGenerateKey_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the key-pair dialog modally with SecurityHelper.CreateKey as its key
                // creator; the dialog result is not applied to the key file box.
                GeneratePublicPrivateKeysForm frm = new GeneratePublicPrivateKeysForm(SecurityHelper.CreateKey);
                var ret = frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void cboAuthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Logon type changes affect only field visibility, not which tabs are enabled, so only
            // setupUIDynamic runs here.
            if (_LoadingUI) return; //No event during data loading

            //If you use SSO you dont need UserName/Password (it will use windows user account to login)
            try
            {
                setupUIDynamic();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }


        }

        private void cboProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Protocol changes affect both visibility and which tabs are enabled, so both refresh
            // methods run.
            if (_LoadingUI) return; //No event during data loading

            try
            {
                setupUIDynamic();
                setupUIForBusinessRequirement();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }

        }

        private void cboEncryption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The encryption mode controls the certificate field and whether the Encryption tab is
            // enabled, so both refresh methods run here as well.
            if (_LoadingUI) return; //No event during data loading

            try
            {
                setupUIDynamic();
                setupUIForBusinessRequirement();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void tabOthers_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The four algorithm help links and the proxy help link all share showHelpInfo, which
        /// reads the text from the clicked link's own tooltip.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showHelpInfo((LinkLabel) sender);
        }

        private void linkLabel5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showHelpInfo((LinkLabel) sender);
        }


        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showHelpInfo((LinkLabel) sender);
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showHelpInfo((LinkLabel) sender);
        }


        private void linkLabel13_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showHelpInfo((LinkLabel) sender);
        }

        /// <summary>
        /// Combines the link's tooltip text with a pointer to the product documentation and shows
        /// it in a read-only text dialog; a link with no tooltip gets only the documentation line.
        /// </summary>
        void showHelpInfo(LinkLabel lbl)
        {
            try
            {
                DialogResult ret = UIHelper.ShowTextReadOnly(
                                       toolTip1.GetToolTip(lbl) +
                                       "\r\n\r\nFor more information check the Product documentation" +
                                       ProcessHelper.GetZappyLink("ProductDocumentation", "", ""),
                                       "More Info", "More Info", false, this);
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void linkLabel19_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Proceeds only when the user confirms; any other answer leaves the connection
                // untouched.
                if (UIHelper.ShowYesNoCancel("Are you sure want to retreive fingerprint from this server?",
                    "Retrieve Fingerprint"))
                {
                    // Pushes every on-screen field into the connection first, so the fetch uses
                    // the edited host, port and protocol; those edits stay written into the
                    // connection even if nothing else is saved afterwards.
                    SaveUI();
                    // Captured before the overrides below so the finally block can restore the
                    // user's setting whether or not the connect succeeds.
                    var tempRetainSameConnection = _conn.RetainSameConnection;
                    UIHelper.ShowLoading();
                    try
                    {
                        // SkipLogin and a forced fresh connection make Connect open a new session
                        // without logging in, which is enough to read the server fingerprint. Any
                        // existing session is dropped first.
                        _conn.SkipLogin = true;
                        _conn.RetainSameConnection = false;
                        _conn.Disconnect();
                        var fs = _conn.Connect();
                        // Overwrites the fingerprint box with the one the server presented,
                        // replacing any fingerprints the user had typed.
                        tbFingerprint.Text = _conn.CurrentFingerprint;
                        _conn.Disconnect();
                    }
                    finally
                    {
                        // Runs on both success and failure, so a failed Connect still restores the
                        // flags and hides the loading indicator before the outer catch shows the
                        // error.
                        _conn.RetainSameConnection = tempRetainSameConnection;
                        _conn.SkipLogin = false;
                        UIHelper.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }
    }
}
