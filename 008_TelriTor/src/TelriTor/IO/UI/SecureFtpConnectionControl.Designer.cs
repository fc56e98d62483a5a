using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.IO.UI
{
    partial class SecureFtpConnectionControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecureFtpConnectionControl));
            this.lblUserName = new System.Windows.Forms.Label();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.lblPwd = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.cbRetainSameConnection = new System.Windows.Forms.CheckBox();
            this.pnlUserPass = new System.Windows.Forms.Panel();
            this.lblUserPassHint = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.tbDomain = new System.Windows.Forms.TextBox();
            this.pnlCertificate = new System.Windows.Forms.Panel();
            this.clientCetificateFile = new TelriTor.Common.UI.Controls.PathTextBox();
            this.btnGenerateKey = new System.Windows.Forms.Button();
            this.lblPassPhrase = new System.Windows.Forms.Label();
            this.txtKeyFile = new TelriTor.Common.UI.Controls.PathTextBox();
            this.txtPassPhrase = new System.Windows.Forms.TextBox();
            this.lblClientCertPath = new System.Windows.Forms.Label();
            this.lblKeyFile = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlServer = new System.Windows.Forms.Panel();
            this.cboEncryption = new System.Windows.Forms.ComboBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblPortHint = new System.Windows.Forms.Label();
            this.lblLogonType = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.cboLogonType = new System.Windows.Forms.ComboBox();
            this.lblHost = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.cboProtocol = new System.Windows.Forms.ComboBox();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.lblEncMode = new System.Windows.Forms.Label();
            this.tabProxy = new System.Windows.Forms.TabPage();
            this.proxySetControl1 = new TelriTor.Common.UI.Controls.SocketProxySettings();
            this.tabSftp = new System.Windows.Forms.TabPage();
            this.lnkSftpKeepAliveHelp = new System.Windows.Forms.LinkLabel();
            this.cbSFTPKeepAliveDuringTransfer = new System.Windows.Forms.CheckBox();
            this.cboLegacyGroupExchangeMode = new System.Windows.Forms.ComboBox();
            this.lblLegacyGroupExchange = new System.Windows.Forms.Label();
            this.grpSshKx = new System.Windows.Forms.GroupBox();
            this.infoSshKx = new TelriTor.Common.UI.Controls.InfoPanel();
            this.lblMinKeySizeHint = new System.Windows.Forms.Label();
            this.lblMinKeySize = new System.Windows.Forms.Label();
            this.numMinKeySize = new System.Windows.Forms.NumericUpDown();
            this.lblHostKey = new System.Windows.Forms.Label();
            this.lnkHostKeyHelp = new System.Windows.Forms.LinkLabel();
            this.tbHostKey = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblEncryptionAlgorithms = new System.Windows.Forms.Label();
            this.lnkEncryptionAlgorithmsHelp = new System.Windows.Forms.LinkLabel();
            this.tbEncryption = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblMacAlgorithms = new System.Windows.Forms.Label();
            this.lnkMacAlgorithmsHelp = new System.Windows.Forms.LinkLabel();
            this.tbMacAlgorithms = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblKeyExchange = new System.Windows.Forms.Label();
            this.lnkKeyExchangeHelp = new System.Windows.Forms.LinkLabel();
            this.tbKeyExchange = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lnkFilesAsUnknownHelp = new System.Windows.Forms.LinkLabel();
            this.lnkServerWelcomeHelp = new System.Windows.Forms.LinkLabel();
            this.lnkSmallPacketsHelp = new System.Windows.Forms.LinkLabel();
            this.lnkTransferQueueHelp = new System.Windows.Forms.LinkLabel();
            this.lnkDisableSftp4Help = new System.Windows.Forms.LinkLabel();
            this.cbFilesAsUnknown = new System.Windows.Forms.CheckBox();
            this.cbServerWelcome = new System.Windows.Forms.CheckBox();
            this.cbSmallPackets = new System.Windows.Forms.CheckBox();
            this.cbTransferQueue = new System.Windows.Forms.CheckBox();
            this.cbDisableSFTP4 = new System.Windows.Forms.CheckBox();
            this.tabFtp = new System.Windows.Forms.TabPage();
            this.lnkActiveModeHelp = new System.Windows.Forms.LinkLabel();
            this.cbActiveMode = new System.Windows.Forms.CheckBox();
            this.lnkLargeBufferHelp = new System.Windows.Forms.LinkLabel();
            this.cbUseLargeBuffer = new System.Windows.Forms.CheckBox();
            this.lnkNoEmptyFragmentHelp = new System.Windows.Forms.LinkLabel();
            this.cbNoEmptyFragment = new System.Windows.Forms.CheckBox();
            this.lnkPauseHelp = new System.Windows.Forms.LinkLabel();
            this.lnkKeepAliveHelp = new System.Windows.Forms.LinkLabel();
            this.lnkAbortHelp = new System.Windows.Forms.LinkLabel();
            this.lnkNoSignalsHelp = new System.Windows.Forms.LinkLabel();
            this.cbPause = new System.Windows.Forms.CheckBox();
            this.cbKeepAliveDuringTransfer = new System.Windows.Forms.CheckBox();
            this.cbAbort = new System.Windows.Forms.CheckBox();
            this.cbNoNonBlockingFlush = new System.Windows.Forms.CheckBox();
            this.cbVerifyChecksumAfterTransfer = new System.Windows.Forms.CheckBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.tbAccount = new System.Windows.Forms.TextBox();
            this.tabEncryption = new System.Windows.Forms.TabPage();
            this.cbEncDoNotReuseSession = new System.Windows.Forms.CheckBox();
            this.cbEncControlConnSession = new System.Windows.Forms.CheckBox();
            this.lblEncryptionHint = new System.Windows.Forms.Label();
            this.cbIgnoreCertErrors = new System.Windows.Forms.CheckBox();
            this.grpSslVersion = new System.Windows.Forms.GroupBox();
            this.cboMaxSslV = new System.Windows.Forms.ComboBox();
            this.lblMaxSslV = new System.Windows.Forms.Label();
            this.cboMinSslV = new System.Windows.Forms.ComboBox();
            this.lblMinSslV = new System.Windows.Forms.Label();
            this.tabOthers = new System.Windows.Forms.TabPage();
            this.lblOtherOptions = new System.Windows.Forms.Label();
            this.tbOtherOptions = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblProxyHelp = new System.Windows.Forms.LinkLabel();
            this.lblDateTimeItems = new System.Windows.Forms.Label();
            this.cboDateTimeItemsForRestore = new System.Windows.Forms.ComboBox();
            this.lnkDefaultDirectoryHelp = new System.Windows.Forms.LinkLabel();
            this.lblDefaultDirectory = new System.Windows.Forms.Label();
            this.tbDefaultDirectory = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.cboMode = new System.Windows.Forms.ComboBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblTimeoutHint = new System.Windows.Forms.Label();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.numTimeOut = new System.Windows.Forms.NumericUpDown();
            this.lnkRestoreDateTimeHelp = new System.Windows.Forms.LinkLabel();
            this.cbTransferFileAfter = new System.Windows.Forms.CheckBox();
            this.cbCompression = new System.Windows.Forms.CheckBox();
            this.lnkCompressionHelp = new System.Windows.Forms.LinkLabel();
            this.lblMaxDownloadHint = new System.Windows.Forms.Label();
            this.lblMaxDownload = new System.Windows.Forms.Label();
            this.numMaxDownload = new System.Windows.Forms.NumericUpDown();
            this.lblMaxUploadHint = new System.Windows.Forms.Label();
            this.lblMaxUpload = new System.Windows.Forms.Label();
            this.numMaxUpload = new System.Windows.Forms.NumericUpDown();
            this.grpFingerprint = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.lnkFingerprintHelp = new System.Windows.Forms.LinkLabel();
            this.infoFingerprint = new TelriTor.Common.UI.Controls.InfoPanel();
            this.tbFingerprint = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.pnlUserPass.SuspendLayout();
            this.pnlCertificate.SuspendLayout();
            this.pnlServer.SuspendLayout();
            this.tabProxy.SuspendLayout();
            this.tabSftp.SuspendLayout();
            this.grpSshKx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinKeySize)).BeginInit();
            this.tabFtp.SuspendLayout();
            this.tabEncryption.SuspendLayout();
            this.grpSslVersion.SuspendLayout();
            this.tabOthers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDownload)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxUpload)).BeginInit();
            this.grpFingerprint.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(10, 8);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(32, 13);
            this.lblUserName.TabIndex = 0;
            this.lblUserName.Text = "User:";
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point(95, 5);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.Size = new System.Drawing.Size(105, 20);
            this.tbUserName.TabIndex = 1;
            // 
            // tbPass
            // 
            this.tbPass.Location = new System.Drawing.Point(95, 31);
            this.tbPass.Name = "tbPass";
            this.tbPass.PasswordChar = '*';
            this.tbPass.Size = new System.Drawing.Size(105, 20);
            this.tbPass.TabIndex = 3;
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Location = new System.Drawing.Point(10, 34);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(56, 13);
            this.lblPwd.TabIndex = 2;
            this.lblPwd.Text = "Password:";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabProxy);
            this.tabControl1.Controls.Add(this.tabSftp);
            this.tabControl1.Controls.Add(this.tabFtp);
            this.tabControl1.Controls.Add(this.tabEncryption);
            this.tabControl1.Controls.Add(this.tabOthers);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(418, 436);
            this.tabControl1.TabIndex = 20;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.cbRetainSameConnection);
            this.tabGeneral.Controls.Add(this.pnlUserPass);
            this.tabGeneral.Controls.Add(this.pnlCertificate);
            this.tabGeneral.Controls.Add(this.groupBox1);
            this.tabGeneral.Controls.Add(this.pnlServer);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(410, 410);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // cbRetainSameConnection
            // 
            this.cbRetainSameConnection.AutoSize = true;
            this.cbRetainSameConnection.Location = new System.Drawing.Point(17, 311);
            this.cbRetainSameConnection.Name = "cbRetainSameConnection";
            this.cbRetainSameConnection.Size = new System.Drawing.Size(326, 17);
            this.cbRetainSameConnection.TabIndex = 62;
            this.cbRetainSameConnection.Text = "Retain same connection";
            this.cbRetainSameConnection.UseVisualStyleBackColor = true;
            // 
            // pnlUserPass
            // 
            this.pnlUserPass.Controls.Add(this.lblUserName);
            this.pnlUserPass.Controls.Add(this.lblUserPassHint);
            this.pnlUserPass.Controls.Add(this.tbUserName);
            this.pnlUserPass.Controls.Add(this.tbPass);
            this.pnlUserPass.Controls.Add(this.lblDomain);
            this.pnlUserPass.Controls.Add(this.lblPwd);
            this.pnlUserPass.Controls.Add(this.tbDomain);
            this.pnlUserPass.Location = new System.Drawing.Point(4, 133);
            this.pnlUserPass.Name = "pnlUserPass";
            this.pnlUserPass.Size = new System.Drawing.Size(403, 77);
            this.pnlUserPass.TabIndex = 50;
            // 
            // lblUserPassHint
            // 
            this.lblUserPassHint.AutoSize = true;
            this.lblUserPassHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblUserPassHint.Location = new System.Drawing.Point(92, 55);
            this.lblUserPassHint.Name = "lblUserPassHint";
            this.lblUserPassHint.Size = new System.Drawing.Size(311, 13);
            this.lblUserPassHint.TabIndex = 49;
            this.lblUserPassHint.Text = "Leave password blank when using a key file or certificate";
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(204, 8);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDomain.TabIndex = 44;
            this.lblDomain.Text = "Domain:";
            this.lblDomain.Visible = false;
            // 
            // tbDomain
            // 
            this.tbDomain.Location = new System.Drawing.Point(255, 5);
            this.tbDomain.Name = "tbDomain";
            this.tbDomain.Size = new System.Drawing.Size(87, 20);
            this.tbDomain.TabIndex = 45;
            this.tbDomain.Visible = false;
            // 
            // pnlCertificate
            // 
            this.pnlCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCertificate.Controls.Add(this.clientCetificateFile);
            this.pnlCertificate.Controls.Add(this.btnGenerateKey);
            this.pnlCertificate.Controls.Add(this.lblPassPhrase);
            this.pnlCertificate.Controls.Add(this.txtKeyFile);
            this.pnlCertificate.Controls.Add(this.txtPassPhrase);
            this.pnlCertificate.Controls.Add(this.lblClientCertPath);
            this.pnlCertificate.Controls.Add(this.lblKeyFile);
            this.pnlCertificate.Location = new System.Drawing.Point(4, 213);
            this.pnlCertificate.Name = "pnlCertificate";
            this.pnlCertificate.Size = new System.Drawing.Size(392, 92);
            this.pnlCertificate.TabIndex = 48;
            // 
            // clientCetificateFile
            // 
            this.clientCetificateFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clientCetificateFile.Location = new System.Drawing.Point(95, 7);
            this.clientCetificateFile.Name = "clientCetificateFile";
            this.clientCetificateFile.Size = new System.Drawing.Size(281, 22);
            this.clientCetificateFile.SupportPlaceHolders = false;
            this.clientCetificateFile.TabIndex = 49;
            this.clientCetificateFile.Visible = false;
            this.clientCetificateFile.WaterMarkText = "";
            // 
            // btnGenerateKey
            // 
            this.btnGenerateKey.Location = new System.Drawing.Point(95, 61);
            this.btnGenerateKey.Name = "btnGenerateKey";
            this.btnGenerateKey.Size = new System.Drawing.Size(189, 23);
            this.btnGenerateKey.TabIndex = 48;
            this.btnGenerateKey.Text = "Generate Public/Private Key Pair";
            this.btnGenerateKey.UseVisualStyleBackColor = true;
            this.btnGenerateKey.Click += new System.EventHandler(this.btnGenerateKey_Click);
            // 
            // lblPassPhrase
            // 
            this.lblPassPhrase.AutoSize = true;
            this.lblPassPhrase.Location = new System.Drawing.Point(10, 38);
            this.lblPassPhrase.Name = "lblPassPhrase";
            this.lblPassPhrase.Size = new System.Drawing.Size(65, 13);
            this.lblPassPhrase.TabIndex = 46;
            this.lblPassPhrase.Text = "Passphrase:";
            // 
            // txtKeyFile
            // 
            this.txtKeyFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtKeyFile.Location = new System.Drawing.Point(95, 7);
            this.txtKeyFile.Name = "txtKeyFile";
            this.txtKeyFile.Size = new System.Drawing.Size(281, 22);
            this.txtKeyFile.SupportPlaceHolders = false;
            this.txtKeyFile.TabIndex = 42;
            this.txtKeyFile.Visible = false;
            this.txtKeyFile.WaterMarkText = "";
            // 
            // txtPassPhrase
            // 
            this.txtPassPhrase.Location = new System.Drawing.Point(95, 35);
            this.txtPassPhrase.Name = "txtPassPhrase";
            this.txtPassPhrase.PasswordChar = '*';
            this.txtPassPhrase.Size = new System.Drawing.Size(105, 20);
            this.txtPassPhrase.TabIndex = 47;
            // 
            // lblClientCertPath
            // 
            this.lblClientCertPath.AutoSize = true;
            this.lblClientCertPath.Location = new System.Drawing.Point(10, 10);
            this.lblClientCertPath.Name = "lblClientCertPath";
            this.lblClientCertPath.Size = new System.Drawing.Size(82, 13);
            this.lblClientCertPath.TabIndex = 50;
            this.lblClientCertPath.Text = "Client Certificate:";
            this.lblClientCertPath.Visible = false;
            // 
            // lblKeyFile
            // 
            this.lblKeyFile.AutoSize = true;
            this.lblKeyFile.Location = new System.Drawing.Point(10, 10);
            this.lblKeyFile.Name = "lblKeyFile";
            this.lblKeyFile.Size = new System.Drawing.Size(79, 13);
            this.lblKeyFile.TabIndex = 43;
            this.lblKeyFile.Text = "Private Key File:";
            this.lblKeyFile.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(13, 121);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(394, 7);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // pnlServer
            // 
            this.pnlServer.Controls.Add(this.cboEncryption);
            this.pnlServer.Controls.Add(this.txtPort);
            this.pnlServer.Controls.Add(this.lblPortHint);
            this.pnlServer.Controls.Add(this.lblLogonType);
            this.pnlServer.Controls.Add(this.lblPort);
            this.pnlServer.Controls.Add(this.cboLogonType);
            this.pnlServer.Controls.Add(this.lblHost);
            this.pnlServer.Controls.Add(this.txtHost);
            this.pnlServer.Controls.Add(this.cboProtocol);
            this.pnlServer.Controls.Add(this.lblProtocol);
            this.pnlServer.Controls.Add(this.lblEncMode);
            this.pnlServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlServer.Location = new System.Drawing.Point(3, 3);
            this.pnlServer.Name = "pnlServer";
            this.pnlServer.Size = new System.Drawing.Size(404, 120);
            this.pnlServer.TabIndex = 20;
            // 
            // cboEncryption
            // 
            this.cboEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEncryption.FormattingEnabled = true;
            this.cboEncryption.Location = new System.Drawing.Point(96, 94);
            this.cboEncryption.Name = "cboEncryption";
            this.cboEncryption.Size = new System.Drawing.Size(200, 21);
            this.cboEncryption.TabIndex = 31;
            this.cboEncryption.Visible = false;
            this.cboEncryption.SelectedIndexChanged += new System.EventHandler(this.cboEncryption_SelectedIndexChanged);
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(96, 66);
            this.txtPort.MaxLength = 5;
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(56, 20);
            this.txtPort.TabIndex = 29;
            // 
            // lblPortHint
            // 
            this.lblPortHint.AutoSize = true;
            this.lblPortHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblPortHint.Location = new System.Drawing.Point(158, 69);
            this.lblPortHint.Name = "lblPortHint";
            this.lblPortHint.Size = new System.Drawing.Size(154, 13);
            this.lblPortHint.TabIndex = 28;
            this.lblPortHint.Text = "(Leave blank for default port)";
            // 
            // lblLogonType
            // 
            this.lblLogonType.AutoSize = true;
            this.lblLogonType.Location = new System.Drawing.Point(11, 97);
            this.lblLogonType.Name = "lblLogonType";
            this.lblLogonType.Size = new System.Drawing.Size(67, 13);
            this.lblLogonType.TabIndex = 21;
            this.lblLogonType.Text = "Logon Type:";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(11, 69);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 25;
            this.lblPort.Text = "Port:";
            // 
            // cboLogonType
            // 
            this.cboLogonType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLogonType.FormattingEnabled = true;
            this.cboLogonType.Location = new System.Drawing.Point(96, 94);
            this.cboLogonType.Name = "cboLogonType";
            this.cboLogonType.Size = new System.Drawing.Size(200, 21);
            this.cboLogonType.TabIndex = 22;
            this.cboLogonType.SelectedIndexChanged += new System.EventHandler(this.cboAuthType_SelectedIndexChanged);
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(11, 41);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(32, 13);
            this.lblHost.TabIndex = 20;
            this.lblHost.Text = "Host:";
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(96, 38);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(200, 20);
            this.txtHost.TabIndex = 21;
            // 
            // cboProtocol
            // 
            this.cboProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProtocol.FormattingEnabled = true;
            this.cboProtocol.Location = new System.Drawing.Point(96, 9);
            this.cboProtocol.Name = "cboProtocol";
            this.cboProtocol.Size = new System.Drawing.Size(200, 21);
            this.cboProtocol.TabIndex = 17;
            this.cboProtocol.SelectedIndexChanged += new System.EventHandler(this.cboProtocol_SelectedIndexChanged);
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(11, 12);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new System.Drawing.Size(49, 13);
            this.lblProtocol.TabIndex = 16;
            this.lblProtocol.Text = "Protocol:";
            // 
            // lblEncMode
            // 
            this.lblEncMode.AutoSize = true;
            this.lblEncMode.Location = new System.Drawing.Point(11, 97);
            this.lblEncMode.Name = "lblEncMode";
            this.lblEncMode.Size = new System.Drawing.Size(60, 13);
            this.lblEncMode.TabIndex = 30;
            this.lblEncMode.Text = "Encryption:";
            this.lblEncMode.Visible = false;
            // 
            // tabProxy
            // 
            this.tabProxy.Controls.Add(this.proxySetControl1);
            this.tabProxy.Location = new System.Drawing.Point(4, 22);
            this.tabProxy.Name = "tabProxy";
            this.tabProxy.Padding = new System.Windows.Forms.Padding(3);
            this.tabProxy.Size = new System.Drawing.Size(410, 410);
            this.tabProxy.TabIndex = 1;
            this.tabProxy.Text = "Proxy";
            this.tabProxy.UseVisualStyleBackColor = true;
            // 
            // proxySetControl1
            // 
            this.proxySetControl1.Location = new System.Drawing.Point(6, 6);
            this.proxySetControl1.Name = "proxySetControl1";
            this.proxySetControl1.ShowEnableProxyOption = false;
            this.proxySetControl1.Size = new System.Drawing.Size(352, 225);
            this.proxySetControl1.TabIndex = 0;
            // 
            // tabSftp
            // 
            this.tabSftp.Controls.Add(this.lnkSftpKeepAliveHelp);
            this.tabSftp.Controls.Add(this.cbSFTPKeepAliveDuringTransfer);
            this.tabSftp.Controls.Add(this.cboLegacyGroupExchangeMode);
            this.tabSftp.Controls.Add(this.lblLegacyGroupExchange);
            this.tabSftp.Controls.Add(this.grpSshKx);
            this.tabSftp.Controls.Add(this.lnkFilesAsUnknownHelp);
            this.tabSftp.Controls.Add(this.lnkServerWelcomeHelp);
            this.tabSftp.Controls.Add(this.lnkSmallPacketsHelp);
            this.tabSftp.Controls.Add(this.lnkTransferQueueHelp);
            this.tabSftp.Controls.Add(this.lnkDisableSftp4Help);
            this.tabSftp.Controls.Add(this.cbFilesAsUnknown);
            this.tabSftp.Controls.Add(this.cbServerWelcome);
            this.tabSftp.Controls.Add(this.cbSmallPackets);
            this.tabSftp.Controls.Add(this.cbTransferQueue);
            this.tabSftp.Controls.Add(this.cbDisableSFTP4);
            this.tabSftp.Location = new System.Drawing.Point(4, 22);
            this.tabSftp.Name = "tabSftp";
            this.tabSftp.Padding = new System.Windows.Forms.Padding(3);
            this.tabSftp.Size = new System.Drawing.Size(410, 410);
            this.tabSftp.TabIndex = 6;
            this.tabSftp.Text = "SFTP Options";
            this.tabSftp.UseVisualStyleBackColor = true;
            // 
            // lnkSftpKeepAliveHelp
            // 
            this.lnkSftpKeepAliveHelp.AutoSize = true;
            this.lnkSftpKeepAliveHelp.Location = new System.Drawing.Point(184, 133);
            this.lnkSftpKeepAliveHelp.Name = "lnkSftpKeepAliveHelp";
            this.lnkSftpKeepAliveHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkSftpKeepAliveHelp.TabIndex = 96;
            this.lnkSftpKeepAliveHelp.TabStop = true;
            this.lnkSftpKeepAliveHelp.Text = "?";
            // 
            // cbSFTPKeepAliveDuringTransfer
            // 
            this.cbSFTPKeepAliveDuringTransfer.AutoSize = true;
            this.cbSFTPKeepAliveDuringTransfer.Location = new System.Drawing.Point(16, 132);
            this.cbSFTPKeepAliveDuringTransfer.Name = "cbSFTPKeepAliveDuringTransfer";
            this.cbSFTPKeepAliveDuringTransfer.Size = new System.Drawing.Size(146, 17);
            this.cbSFTPKeepAliveDuringTransfer.TabIndex = 95;
            this.cbSFTPKeepAliveDuringTransfer.Text = "Keep alive during transfer";
            this.toolTip1.SetToolTip(this.cbSFTPKeepAliveDuringTransfer, "Keeps the connection alive while a long transfer is running.");
            this.cbSFTPKeepAliveDuringTransfer.UseVisualStyleBackColor = true;
            // 
            // cboLegacyGroupExchangeMode
            // 
            this.cboLegacyGroupExchangeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLegacyGroupExchangeMode.FormattingEnabled = true;
            this.cboLegacyGroupExchangeMode.Location = new System.Drawing.Point(171, 155);
            this.cboLegacyGroupExchangeMode.Name = "cboLegacyGroupExchangeMode";
            this.cboLegacyGroupExchangeMode.Size = new System.Drawing.Size(188, 21);
            this.cboLegacyGroupExchangeMode.TabIndex = 94;
            // 
            // lblLegacyGroupExchange
            // 
            this.lblLegacyGroupExchange.AutoSize = true;
            this.lblLegacyGroupExchange.Location = new System.Drawing.Point(12, 160);
            this.lblLegacyGroupExchange.Name = "lblLegacyGroupExchange";
            this.lblLegacyGroupExchange.Size = new System.Drawing.Size(152, 13);
            this.lblLegacyGroupExchange.TabIndex = 93;
            this.lblLegacyGroupExchange.Text = "Legacy Group Exchange Mode:";
            // 
            // grpSshKx
            // 
            this.grpSshKx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSshKx.Controls.Add(this.infoSshKx);
            this.grpSshKx.Controls.Add(this.lblMinKeySizeHint);
            this.grpSshKx.Controls.Add(this.lblMinKeySize);
            this.grpSshKx.Controls.Add(this.numMinKeySize);
            this.grpSshKx.Controls.Add(this.lblHostKey);
            this.grpSshKx.Controls.Add(this.lnkHostKeyHelp);
            this.grpSshKx.Controls.Add(this.tbHostKey);
            this.grpSshKx.Controls.Add(this.lblEncryptionAlgorithms);
            this.grpSshKx.Controls.Add(this.lnkEncryptionAlgorithmsHelp);
            this.grpSshKx.Controls.Add(this.tbEncryption);
            this.grpSshKx.Controls.Add(this.lblMacAlgorithms);
            this.grpSshKx.Controls.Add(this.lnkMacAlgorithmsHelp);
            this.grpSshKx.Controls.Add(this.tbMacAlgorithms);
            this.grpSshKx.Controls.Add(this.lblKeyExchange);
            this.grpSshKx.Controls.Add(this.lnkKeyExchangeHelp);
            this.grpSshKx.Controls.Add(this.tbKeyExchange);
            this.grpSshKx.Location = new System.Drawing.Point(13, 184);
            this.grpSshKx.Name = "grpSshKx";
            this.grpSshKx.Size = new System.Drawing.Size(386, 204);
            this.grpSshKx.TabIndex = 81;
            this.grpSshKx.TabStop = false;
            this.grpSshKx.Text = "Key Exchange and Algorithms";
            // 
            // infoSshKx
            // 
            this.infoSshKx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoSshKx.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoSshKx.EnableLite3DStyle = true;
            this.infoSshKx.ImageKey = "";
            this.infoSshKx.Location = new System.Drawing.Point(9, 18);
            this.infoSshKx.Message = resources.GetString("infoSshKx.Message");
            this.infoSshKx.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoSshKx.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoSshKx.Name = "infoSshKx";
            this.infoSshKx.ReadMoreLink = "";
            this.infoSshKx.Size = new System.Drawing.Size(363, 47);
            this.infoSshKx.TabIndex = 94;
            // 
            // lblMinKeySizeHint
            // 
            this.lblMinKeySizeHint.AutoSize = true;
            this.lblMinKeySizeHint.Location = new System.Drawing.Point(234, 73);
            this.lblMinKeySizeHint.Name = "lblMinKeySizeHint";
            this.lblMinKeySizeHint.Size = new System.Drawing.Size(113, 13);
            this.lblMinKeySizeHint.TabIndex = 93;
            this.lblMinKeySizeHint.Text = "(bits)";
            // 
            // lblMinKeySize
            // 
            this.lblMinKeySize.AutoSize = true;
            this.lblMinKeySize.Location = new System.Drawing.Point(12, 73);
            this.lblMinKeySize.Name = "lblMinKeySize";
            this.lblMinKeySize.Size = new System.Drawing.Size(129, 13);
            this.lblMinKeySize.TabIndex = 92;
            this.lblMinKeySize.Text = "Minimum Key Size:";
            // 
            // numMinKeySize
            // 
            this.numMinKeySize.Location = new System.Drawing.Point(158, 71);
            this.numMinKeySize.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numMinKeySize.Name = "numMinKeySize";
            this.numMinKeySize.Size = new System.Drawing.Size(59, 20);
            this.numMinKeySize.TabIndex = 91;
            this.numMinKeySize.Value = new decimal(new int[] {
            512,
            0,
            0,
            0});
            // 
            // lblHostKey
            // 
            this.lblHostKey.AutoSize = true;
            this.lblHostKey.Location = new System.Drawing.Point(12, 179);
            this.lblHostKey.Name = "lblHostKey";
            this.lblHostKey.Size = new System.Drawing.Size(104, 13);
            this.lblHostKey.TabIndex = 88;
            this.lblHostKey.Text = "Host Key Algorithms:";
            // 
            // lnkHostKeyHelp
            // 
            this.lnkHostKeyHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkHostKeyHelp.AutoSize = true;
            this.lnkHostKeyHelp.Location = new System.Drawing.Point(353, 179);
            this.lnkHostKeyHelp.Name = "lnkHostKeyHelp";
            this.lnkHostKeyHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkHostKeyHelp.TabIndex = 90;
            this.lnkHostKeyHelp.TabStop = true;
            this.lnkHostKeyHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkHostKeyHelp, resources.GetString("lnkHostKeyHelp.ToolTip"));
            this.lnkHostKeyHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // tbHostKey
            // 
            this.tbHostKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbHostKey.Location = new System.Drawing.Point(157, 176);
            this.tbHostKey.Name = "tbHostKey";
            this.tbHostKey.Size = new System.Drawing.Size(190, 20);
            this.tbHostKey.TabIndex = 89;
            this.tbHostKey.WaterMarkColor = System.Drawing.Color.Gray;
            this.tbHostKey.WaterMarkText = "Comma separated list (blank = default)";
            // 
            // lblEncryptionAlgorithms
            // 
            this.lblEncryptionAlgorithms.AutoSize = true;
            this.lblEncryptionAlgorithms.Location = new System.Drawing.Point(12, 153);
            this.lblEncryptionAlgorithms.Name = "lblEncryptionAlgorithms";
            this.lblEncryptionAlgorithms.Size = new System.Drawing.Size(111, 13);
            this.lblEncryptionAlgorithms.TabIndex = 85;
            this.lblEncryptionAlgorithms.Text = "Encryption Algorithms:";
            // 
            // lnkEncryptionAlgorithmsHelp
            // 
            this.lnkEncryptionAlgorithmsHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkEncryptionAlgorithmsHelp.AutoSize = true;
            this.lnkEncryptionAlgorithmsHelp.Location = new System.Drawing.Point(353, 153);
            this.lnkEncryptionAlgorithmsHelp.Name = "lnkEncryptionAlgorithmsHelp";
            this.lnkEncryptionAlgorithmsHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkEncryptionAlgorithmsHelp.TabIndex = 87;
            this.lnkEncryptionAlgorithmsHelp.TabStop = true;
            this.lnkEncryptionAlgorithmsHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkEncryptionAlgorithmsHelp, resources.GetString("lnkEncryptionAlgorithmsHelp.ToolTip"));
            this.lnkEncryptionAlgorithmsHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // tbEncryption
            // 
            this.tbEncryption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEncryption.Location = new System.Drawing.Point(157, 150);
            this.tbEncryption.Name = "tbEncryption";
            this.tbEncryption.Size = new System.Drawing.Size(190, 20);
            this.tbEncryption.TabIndex = 86;
            this.tbEncryption.WaterMarkColor = System.Drawing.Color.Gray;
            this.tbEncryption.WaterMarkText = "Comma separated list (blank = default)";
            // 
            // lblMacAlgorithms
            // 
            this.lblMacAlgorithms.AutoSize = true;
            this.lblMacAlgorithms.Location = new System.Drawing.Point(12, 126);
            this.lblMacAlgorithms.Name = "lblMacAlgorithms";
            this.lblMacAlgorithms.Size = new System.Drawing.Size(82, 13);
            this.lblMacAlgorithms.TabIndex = 82;
            this.lblMacAlgorithms.Text = "MAC Algorithms:";
            // 
            // lnkMacAlgorithmsHelp
            // 
            this.lnkMacAlgorithmsHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkMacAlgorithmsHelp.AutoSize = true;
            this.lnkMacAlgorithmsHelp.Location = new System.Drawing.Point(353, 126);
            this.lnkMacAlgorithmsHelp.Name = "lnkMacAlgorithmsHelp";
            this.lnkMacAlgorithmsHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkMacAlgorithmsHelp.TabIndex = 84;
            this.lnkMacAlgorithmsHelp.TabStop = true;
            this.lnkMacAlgorithmsHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkMacAlgorithmsHelp, resources.GetString("lnkMacAlgorithmsHelp.ToolTip"));
            this.lnkMacAlgorithmsHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel5_LinkClicked);
            // 
            // tbMacAlgorithms
            // 
            this.tbMacAlgorithms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMacAlgorithms.Location = new System.Drawing.Point(157, 123);
            this.tbMacAlgorithms.Name = "tbMacAlgorithms";
            this.tbMacAlgorithms.Size = new System.Drawing.Size(190, 20);
            this.tbMacAlgorithms.TabIndex = 83;
            this.tbMacAlgorithms.WaterMarkColor = System.Drawing.Color.Gray;
            this.tbMacAlgorithms.WaterMarkText = "Comma separated list (blank = default)";
            // 
            // lblKeyExchange
            // 
            this.lblKeyExchange.AutoSize = true;
            this.lblKeyExchange.Location = new System.Drawing.Point(12, 100);
            this.lblKeyExchange.Name = "lblKeyExchange";
            this.lblKeyExchange.Size = new System.Drawing.Size(130, 13);
            this.lblKeyExchange.TabIndex = 78;
            this.lblKeyExchange.Text = "Key Exchange Algorithms:";
            // 
            // lnkKeyExchangeHelp
            // 
            this.lnkKeyExchangeHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkKeyExchangeHelp.AutoSize = true;
            this.lnkKeyExchangeHelp.Location = new System.Drawing.Point(353, 100);
            this.lnkKeyExchangeHelp.Name = "lnkKeyExchangeHelp";
            this.lnkKeyExchangeHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkKeyExchangeHelp.TabIndex = 80;
            this.lnkKeyExchangeHelp.TabStop = true;
            this.lnkKeyExchangeHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkKeyExchangeHelp, resources.GetString("lnkKeyExchangeHelp.ToolTip"));
            this.lnkKeyExchangeHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // tbKeyExchange
            // 
            this.tbKeyExchange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbKeyExchange.Location = new System.Drawing.Point(157, 97);
            this.tbKeyExchange.Name = "tbKeyExchange";
            this.tbKeyExchange.Size = new System.Drawing.Size(190, 20);
            this.tbKeyExchange.TabIndex = 79;
            this.tbKeyExchange.WaterMarkColor = System.Drawing.Color.Gray;
            this.tbKeyExchange.WaterMarkText = "Comma separated list (blank = default)";
            // 
            // lnkFilesAsUnknownHelp
            // 
            this.lnkFilesAsUnknownHelp.AutoSize = true;
            this.lnkFilesAsUnknownHelp.Location = new System.Drawing.Point(184, 110);
            this.lnkFilesAsUnknownHelp.Name = "lnkFilesAsUnknownHelp";
            this.lnkFilesAsUnknownHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkFilesAsUnknownHelp.TabIndex = 70;
            this.lnkFilesAsUnknownHelp.TabStop = true;
            this.lnkFilesAsUnknownHelp.Text = "?";
            // 
            // lnkServerWelcomeHelp
            // 
            this.lnkServerWelcomeHelp.AutoSize = true;
            this.lnkServerWelcomeHelp.Location = new System.Drawing.Point(209, 87);
            this.lnkServerWelcomeHelp.Name = "lnkServerWelcomeHelp";
            this.lnkServerWelcomeHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkServerWelcomeHelp.TabIndex = 69;
            this.lnkServerWelcomeHelp.TabStop = true;
            this.lnkServerWelcomeHelp.Text = "?";
            // 
            // lnkSmallPacketsHelp
            // 
            this.lnkSmallPacketsHelp.AutoSize = true;
            this.lnkSmallPacketsHelp.Location = new System.Drawing.Point(136, 64);
            this.lnkSmallPacketsHelp.Name = "lnkSmallPacketsHelp";
            this.lnkSmallPacketsHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkSmallPacketsHelp.TabIndex = 68;
            this.lnkSmallPacketsHelp.TabStop = true;
            this.lnkSmallPacketsHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkSmallPacketsHelp, "Sends data in smaller packets for servers that cannot handle large ones.");
            // 
            // lnkTransferQueueHelp
            // 
            this.lnkTransferQueueHelp.AutoSize = true;
            this.lnkTransferQueueHelp.Location = new System.Drawing.Point(156, 41);
            this.lnkTransferQueueHelp.Name = "lnkTransferQueueHelp";
            this.lnkTransferQueueHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkTransferQueueHelp.TabIndex = 67;
            this.lnkTransferQueueHelp.TabStop = true;
            this.lnkTransferQueueHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkTransferQueueHelp, "Sends requests one at a time instead of queueing them.");
            // 
            // lnkDisableSftp4Help
            // 
            this.lnkDisableSftp4Help.AutoSize = true;
            this.lnkDisableSftp4Help.Location = new System.Drawing.Point(130, 18);
            this.lnkDisableSftp4Help.Name = "lnkDisableSftp4Help";
            this.lnkDisableSftp4Help.Size = new System.Drawing.Size(19, 13);
            this.lnkDisableSftp4Help.TabIndex = 66;
            this.lnkDisableSftp4Help.TabStop = true;
            this.lnkDisableSftp4Help.Text = "?";
            this.toolTip1.SetToolTip(this.lnkDisableSftp4Help, "Uses an older protocol version for servers that do not support version 4.");
            // 
            // cbFilesAsUnknown
            // 
            this.cbFilesAsUnknown.AutoSize = true;
            this.cbFilesAsUnknown.Location = new System.Drawing.Point(16, 109);
            this.cbFilesAsUnknown.Name = "cbFilesAsUnknown";
            this.cbFilesAsUnknown.Size = new System.Drawing.Size(160, 17);
            this.cbFilesAsUnknown.TabIndex = 65;
            this.cbFilesAsUnknown.Text = "Treat unknown items as files";
            this.cbFilesAsUnknown.UseVisualStyleBackColor = true;
            // 
            // cbServerWelcome
            // 
            this.cbServerWelcome.AutoSize = true;
            this.cbServerWelcome.Location = new System.Drawing.Point(16, 86);
            this.cbServerWelcome.Name = "cbServerWelcome";
            this.cbServerWelcome.Size = new System.Drawing.Size(185, 17);
            this.cbServerWelcome.TabIndex = 64;
            this.cbServerWelcome.Text = "Wait for server welcome message";
            this.cbServerWelcome.UseVisualStyleBackColor = true;
            // 
            // cbSmallPackets
            // 
            this.cbSmallPackets.AutoSize = true;
            this.cbSmallPackets.Location = new System.Drawing.Point(16, 63);
            this.cbSmallPackets.Name = "cbSmallPackets";
            this.cbSmallPackets.Size = new System.Drawing.Size(112, 17);
            this.cbSmallPackets.TabIndex = 63;
            this.cbSmallPackets.Text = "Use small packets";
            this.cbSmallPackets.UseVisualStyleBackColor = true;
            // 
            // cbTransferQueue
            // 
            this.cbTransferQueue.AutoSize = true;
            this.cbTransferQueue.Location = new System.Drawing.Point(16, 40);
            this.cbTransferQueue.Name = "cbTransferQueue";
            this.cbTransferQueue.Size = new System.Drawing.Size(132, 17);
            this.cbTransferQueue.TabIndex = 62;
            this.cbTransferQueue.Text = "Disable transfer queue";
            this.cbTransferQueue.UseVisualStyleBackColor = true;
            // 
            // cbDisableSFTP4
            // 
            this.cbDisableSFTP4.AutoSize = true;
            this.cbDisableSFTP4.Location = new System.Drawing.Point(16, 17);
            this.cbDisableSFTP4.Name = "cbDisableSFTP4";
            this.cbDisableSFTP4.Size = new System.Drawing.Size(106, 17);
            this.cbDisableSFTP4.TabIndex = 61;
            this.cbDisableSFTP4.Text = "Disable SFTP v4";
            this.cbDisableSFTP4.UseVisualStyleBackColor = true;
            // 
            // tabFtp
            // 
            this.tabFtp.Controls.Add(this.lnkActiveModeHelp);
            this.tabFtp.Controls.Add(this.cbActiveMode);
            this.tabFtp.Controls.Add(this.lnkLargeBufferHelp);
            this.tabFtp.Controls.Add(this.cbUseLargeBuffer);
            this.tabFtp.Controls.Add(this.lnkNoEmptyFragmentHelp);
            this.tabFtp.Controls.Add(this.cbNoEmptyFragment);
            this.tabFtp.Controls.Add(this.lnkPauseHelp);
            this.tabFtp.Controls.Add(this.lnkKeepAliveHelp);
            this.tabFtp.Controls.Add(this.lnkAbortHelp);
            this.tabFtp.Controls.Add(this.lnkNoSignalsHelp);
            this.tabFtp.Controls.Add(this.cbPause);
            this.tabFtp.Controls.Add(this.cbKeepAliveDuringTransfer);
            this.tabFtp.Controls.Add(this.cbAbort);
            this.tabFtp.Controls.Add(this.cbNoNonBlockingFlush);
            this.tabFtp.Controls.Add(this.cbVerifyChecksumAfterTransfer);
            this.tabFtp.Controls.Add(this.lblAccount);
            this.tabFtp.Controls.Add(this.tbAccount);
            this.tabFtp.Location = new System.Drawing.Point(4, 22);
            this.tabFtp.Name = "tabFtp";
            this.tabFtp.Padding = new System.Windows.Forms.Padding(3);
            this.tabFtp.Size = new System.Drawing.Size(410, 410);
            this.tabFtp.TabIndex = 5;
            this.tabFtp.Text = "FTP Options";
            this.tabFtp.UseVisualStyleBackColor = true;
            // 
            // lnkActiveModeHelp
            // 
            this.lnkActiveModeHelp.AutoSize = true;
            this.lnkActiveModeHelp.Location = new System.Drawing.Point(331, 216);
            this.lnkActiveModeHelp.Name = "lnkActiveModeHelp";
            this.lnkActiveModeHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkActiveModeHelp.TabIndex = 83;
            this.lnkActiveModeHelp.TabStop = true;
            this.lnkActiveModeHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkActiveModeHelp, "Uses active mode instead of passive mode for data connections.");
            // 
            // cbActiveMode
            // 
            this.cbActiveMode.AutoSize = true;
            this.cbActiveMode.Location = new System.Drawing.Point(20, 215);
            this.cbActiveMode.Name = "cbActiveMode";
            this.cbActiveMode.Size = new System.Drawing.Size(282, 17);
            this.cbActiveMode.TabIndex = 82;
            this.cbActiveMode.Text = "Use active mode";
            this.cbActiveMode.UseVisualStyleBackColor = true;
            // 
            // lnkLargeBufferHelp
            // 
            this.lnkLargeBufferHelp.AutoSize = true;
            this.lnkLargeBufferHelp.Location = new System.Drawing.Point(246, 193);
            this.lnkLargeBufferHelp.Name = "lnkLargeBufferHelp";
            this.lnkLargeBufferHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkLargeBufferHelp.TabIndex = 81;
            this.lnkLargeBufferHelp.TabStop = true;
            this.lnkLargeBufferHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkLargeBufferHelp, "Use large buffer");
            // 
            // cbUseLargeBuffer
            // 
            this.cbUseLargeBuffer.AutoSize = true;
            this.cbUseLargeBuffer.Location = new System.Drawing.Point(20, 192);
            this.cbUseLargeBuffer.Name = "cbUseLargeBuffer";
            this.cbUseLargeBuffer.Size = new System.Drawing.Size(220, 17);
            this.cbUseLargeBuffer.TabIndex = 80;
            this.cbUseLargeBuffer.Text = "Use large buffer";
            this.cbUseLargeBuffer.UseVisualStyleBackColor = true;
            // 
            // lnkNoEmptyFragmentHelp
            // 
            this.lnkNoEmptyFragmentHelp.AutoSize = true;
            this.lnkNoEmptyFragmentHelp.Location = new System.Drawing.Point(385, 170);
            this.lnkNoEmptyFragmentHelp.Name = "lnkNoEmptyFragmentHelp";
            this.lnkNoEmptyFragmentHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkNoEmptyFragmentHelp.TabIndex = 79;
            this.lnkNoEmptyFragmentHelp.TabStop = true;
            this.lnkNoEmptyFragmentHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkNoEmptyFragmentHelp, "Does not insert empty fragments into the SSL stream, for servers that reject them.");
            // 
            // cbNoEmptyFragment
            // 
            this.cbNoEmptyFragment.AutoSize = true;
            this.cbNoEmptyFragment.Location = new System.Drawing.Point(20, 169);
            this.cbNoEmptyFragment.Name = "cbNoEmptyFragment";
            this.cbNoEmptyFragment.Size = new System.Drawing.Size(364, 17);
            this.cbNoEmptyFragment.TabIndex = 78;
            this.cbNoEmptyFragment.Text = "Do not insert empty fragment (SSL)";
            this.cbNoEmptyFragment.UseVisualStyleBackColor = true;
            // 
            // lnkPauseHelp
            // 
            this.lnkPauseHelp.AutoSize = true;
            this.lnkPauseHelp.Location = new System.Drawing.Point(178, 147);
            this.lnkPauseHelp.Name = "lnkPauseHelp";
            this.lnkPauseHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkPauseHelp.TabIndex = 77;
            this.lnkPauseHelp.TabStop = true;
            this.lnkPauseHelp.Text = "?";
            // 
            // lnkKeepAliveHelp
            // 
            this.lnkKeepAliveHelp.AutoSize = true;
            this.lnkKeepAliveHelp.Location = new System.Drawing.Point(172, 124);
            this.lnkKeepAliveHelp.Name = "lnkKeepAliveHelp";
            this.lnkKeepAliveHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkKeepAliveHelp.TabIndex = 76;
            this.lnkKeepAliveHelp.TabStop = true;
            this.lnkKeepAliveHelp.Text = "?";
            // 
            // lnkAbortHelp
            // 
            this.lnkAbortHelp.AutoSize = true;
            this.lnkAbortHelp.Location = new System.Drawing.Point(150, 101);
            this.lnkAbortHelp.Name = "lnkAbortHelp";
            this.lnkAbortHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkAbortHelp.TabIndex = 75;
            this.lnkAbortHelp.TabStop = true;
            this.lnkAbortHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkAbortHelp, "Does not send the ABOR command when a transfer is cancelled.");
            // 
            // lnkNoSignalsHelp
            // 
            this.lnkNoSignalsHelp.AutoSize = true;
            this.lnkNoSignalsHelp.Location = new System.Drawing.Point(145, 78);
            this.lnkNoSignalsHelp.Name = "lnkNoSignalsHelp";
            this.lnkNoSignalsHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkNoSignalsHelp.TabIndex = 74;
            this.lnkNoSignalsHelp.TabStop = true;
            this.lnkNoSignalsHelp.Text = "?";
            this.lnkNoSignalsHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel19_LinkClicked);
            // 
            // cbPause
            // 
            this.cbPause.AutoSize = true;
            this.cbPause.Location = new System.Drawing.Point(20, 146);
            this.cbPause.Name = "cbPause";
            this.cbPause.Size = new System.Drawing.Size(152, 17);
            this.cbPause.TabIndex = 73;
            this.cbPause.Text = "Pause before upload close";
            this.cbPause.UseVisualStyleBackColor = true;
            // 
            // cbKeepAliveDuringTransfer
            // 
            this.cbKeepAliveDuringTransfer.AutoSize = true;
            this.cbKeepAliveDuringTransfer.Location = new System.Drawing.Point(20, 123);
            this.cbKeepAliveDuringTransfer.Name = "cbKeepAliveDuringTransfer";
            this.cbKeepAliveDuringTransfer.Size = new System.Drawing.Size(146, 17);
            this.cbKeepAliveDuringTransfer.TabIndex = 72;
            this.cbKeepAliveDuringTransfer.Text = "Keep alive during transfer";
            this.cbKeepAliveDuringTransfer.UseVisualStyleBackColor = true;
            // 
            // cbAbort
            // 
            this.cbAbort.AutoSize = true;
            this.cbAbort.Location = new System.Drawing.Point(20, 100);
            this.cbAbort.Name = "cbAbort";
            this.cbAbort.Size = new System.Drawing.Size(124, 17);
            this.cbAbort.TabIndex = 71;
            this.cbAbort.Text = "Do not send ABORT";
            this.cbAbort.UseVisualStyleBackColor = true;
            // 
            // cbNoNonBlockingFlush
            // 
            this.cbNoNonBlockingFlush.AutoSize = true;
            this.cbNoNonBlockingFlush.Location = new System.Drawing.Point(20, 77);
            this.cbNoNonBlockingFlush.Name = "cbNoNonBlockingFlush";
            this.cbNoNonBlockingFlush.Size = new System.Drawing.Size(119, 17);
            this.cbNoNonBlockingFlush.TabIndex = 70;
            this.cbNoNonBlockingFlush.Text = "Do not send signals";
            this.cbNoNonBlockingFlush.UseVisualStyleBackColor = true;
            // 
            // cbVerifyChecksumAfterTransfer
            // 
            this.cbVerifyChecksumAfterTransfer.AutoSize = true;
            this.cbVerifyChecksumAfterTransfer.Location = new System.Drawing.Point(20, 54);
            this.cbVerifyChecksumAfterTransfer.Name = "cbVerifyChecksumAfterTransfer";
            this.cbVerifyChecksumAfterTransfer.Size = new System.Drawing.Size(335, 17);
            this.cbVerifyChecksumAfterTransfer.TabIndex = 60;
            this.cbVerifyChecksumAfterTransfer.Text = "Verify checksum after transfer";
            this.cbVerifyChecksumAfterTransfer.UseVisualStyleBackColor = true;
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.Location = new System.Drawing.Point(17, 21);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(81, 13);
            this.lblAccount.TabIndex = 58;
            this.lblAccount.Text = "Account:";
            // 
            // tbAccount
            // 
            this.tbAccount.Location = new System.Drawing.Point(121, 18);
            this.tbAccount.Name = "tbAccount";
            this.tbAccount.Size = new System.Drawing.Size(180, 20);
            this.tbAccount.TabIndex = 59;
            // 
            // tabEncryption
            // 
            this.tabEncryption.Controls.Add(this.cbEncDoNotReuseSession);
            this.tabEncryption.Controls.Add(this.cbEncControlConnSession);
            this.tabEncryption.Controls.Add(this.lblEncryptionHint);
            this.tabEncryption.Controls.Add(this.cbIgnoreCertErrors);
            this.tabEncryption.Controls.Add(this.grpSslVersion);
            this.tabEncryption.Location = new System.Drawing.Point(4, 22);
            this.tabEncryption.Name = "tabEncryption";
            this.tabEncryption.Padding = new System.Windows.Forms.Padding(3);
            this.tabEncryption.Size = new System.Drawing.Size(410, 410);
            this.tabEncryption.TabIndex = 3;
            this.tabEncryption.Text = "Encryption";
            this.tabEncryption.UseVisualStyleBackColor = true;
            // 
            // cbEncDoNotReuseSession
            // 
            this.cbEncDoNotReuseSession.AutoSize = true;
            this.cbEncDoNotReuseSession.Location = new System.Drawing.Point(9, 205);
            this.cbEncDoNotReuseSession.Name = "cbEncDoNotReuseSession";
            this.cbEncDoNotReuseSession.Size = new System.Drawing.Size(175, 17);
            this.cbEncDoNotReuseSession.TabIndex = 65;
            this.cbEncDoNotReuseSession.Text = "Do not reuse SSL sessions";
            this.cbEncDoNotReuseSession.UseVisualStyleBackColor = true;
            // 
            // cbEncControlConnSession
            // 
            this.cbEncControlConnSession.AutoSize = true;
            this.cbEncControlConnSession.Location = new System.Drawing.Point(9, 182);
            this.cbEncControlConnSession.Name = "cbEncControlConnSession";
            this.cbEncControlConnSession.Size = new System.Drawing.Size(176, 17);
            this.cbEncControlConnSession.TabIndex = 64;
            this.cbEncControlConnSession.Text = "Do not reuse control connection session";
            this.cbEncControlConnSession.UseVisualStyleBackColor = true;
            // 
            // lblEncryptionHint
            // 
            this.lblEncryptionHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEncryptionHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblEncryptionHint.Location = new System.Drawing.Point(6, 125);
            this.lblEncryptionHint.Name = "lblEncryptionHint";
            this.lblEncryptionHint.Size = new System.Drawing.Size(396, 38);
            this.lblEncryptionHint.TabIndex = 63;
            this.lblEncryptionHint.Text = "Ignoring certificate errors is not recommended for production use.";
            // 
            // cbIgnoreCertErrors
            // 
            this.cbIgnoreCertErrors.AutoSize = true;
            this.cbIgnoreCertErrors.Location = new System.Drawing.Point(9, 98);
            this.cbIgnoreCertErrors.Name = "cbIgnoreCertErrors";
            this.cbIgnoreCertErrors.Size = new System.Drawing.Size(228, 17);
            this.cbIgnoreCertErrors.TabIndex = 54;
            this.cbIgnoreCertErrors.Text = "Ignore certificate errors";
            this.cbIgnoreCertErrors.UseVisualStyleBackColor = true;
            // 
            // grpSslVersion
            // 
            this.grpSslVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSslVersion.Controls.Add(this.cboMaxSslV);
            this.grpSslVersion.Controls.Add(this.lblMaxSslV);
            this.grpSslVersion.Controls.Add(this.cboMinSslV);
            this.grpSslVersion.Controls.Add(this.lblMinSslV);
            this.grpSslVersion.Location = new System.Drawing.Point(9, 12);
            this.grpSslVersion.Name = "grpSslVersion";
            this.grpSslVersion.Size = new System.Drawing.Size(393, 80);
            this.grpSslVersion.TabIndex = 53;
            this.grpSslVersion.TabStop = false;
            this.grpSslVersion.Text = "SSL/TLS Version";
            // 
            // cboMaxSslV
            // 
            this.cboMaxSslV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMaxSslV.FormattingEnabled = true;
            this.cboMaxSslV.Location = new System.Drawing.Point(135, 50);
            this.cboMaxSslV.Name = "cboMaxSslV";
            this.cboMaxSslV.Size = new System.Drawing.Size(101, 21);
            this.cboMaxSslV.TabIndex = 61;
            // 
            // lblMaxSslV
            // 
            this.lblMaxSslV.AutoSize = true;
            this.lblMaxSslV.Location = new System.Drawing.Point(14, 53);
            this.lblMaxSslV.Name = "lblMaxSslV";
            this.lblMaxSslV.Size = new System.Drawing.Size(115, 13);
            this.lblMaxSslV.TabIndex = 60;
            this.lblMaxSslV.Text = "Maximum Version:";
            // 
            // cboMinSslV
            // 
            this.cboMinSslV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMinSslV.FormattingEnabled = true;
            this.cboMinSslV.Location = new System.Drawing.Point(135, 23);
            this.cboMinSslV.Name = "cboMinSslV";
            this.cboMinSslV.Size = new System.Drawing.Size(101, 21);
            this.cboMinSslV.TabIndex = 59;
            // 
            // lblMinSslV
            // 
            this.lblMinSslV.AutoSize = true;
            this.lblMinSslV.Location = new System.Drawing.Point(14, 26);
            this.lblMinSslV.Name = "lblMinSslV";
            this.lblMinSslV.Size = new System.Drawing.Size(112, 13);
            this.lblMinSslV.TabIndex = 58;
            this.lblMinSslV.Text = "Minimum Version:";
            // 
            // tabOthers
            // 
            this.tabOthers.Controls.Add(this.lblOtherOptions);
            this.tabOthers.Controls.Add(this.tbOtherOptions);
            this.tabOthers.Controls.Add(this.lblProxyHelp);
            this.tabOthers.Controls.Add(this.lblDateTimeItems);
            this.tabOthers.Controls.Add(this.cboDateTimeItemsForRestore);
            this.tabOthers.Controls.Add(this.lnkDefaultDirectoryHelp);
            this.tabOthers.Controls.Add(this.lblDefaultDirectory);
            this.tabOthers.Controls.Add(this.tbDefaultDirectory);
            this.tabOthers.Controls.Add(this.cboMode);
            this.tabOthers.Controls.Add(this.lblMode);
            this.tabOthers.Controls.Add(this.lblTimeoutHint);
            this.tabOthers.Controls.Add(this.lblTimeout);
            this.tabOthers.Controls.Add(this.numTimeOut);
            this.tabOthers.Controls.Add(this.lnkRestoreDateTimeHelp);
            this.tabOthers.Controls.Add(this.cbTransferFileAfter);
            this.tabOthers.Controls.Add(this.cbCompression);
            this.tabOthers.Controls.Add(this.lnkCompressionHelp);
            this.tabOthers.Controls.Add(this.lblMaxDownloadHint);
            this.tabOthers.Controls.Add(this.lblMaxDownload);
            this.tabOthers.Controls.Add(this.numMaxDownload);
            this.tabOthers.Controls.Add(this.lblMaxUploadHint);
            this.tabOthers.Controls.Add(this.lblMaxUpload);
            this.tabOthers.Controls.Add(this.numMaxUpload);
            this.tabOthers.Controls.Add(this.grpFingerprint);
            this.tabOthers.Location = new System.Drawing.Point(4, 22);
            this.tabOthers.Name = "tabOthers";
            this.tabOthers.Padding = new System.Windows.Forms.Padding(3);
            this.tabOthers.Size = new System.Drawing.Size(410, 410);
            this.tabOthers.TabIndex = 2;
            this.tabOthers.Text = "Advanced";
            this.tabOthers.UseVisualStyleBackColor = true;
            this.tabOthers.Click += new System.EventHandler(this.tabOthers_Click);
            // 
            // lblOtherOptions
            // 
            this.lblOtherOptions.AutoSize = true;
            this.lblOtherOptions.Location = new System.Drawing.Point(19, 366);
            this.lblOtherOptions.Name = "lblOtherOptions";
            this.lblOtherOptions.Size = new System.Drawing.Size(75, 13);
            this.lblOtherOptions.TabIndex = 100;
            this.lblOtherOptions.Text = "Other Options:";
            // 
            // tbOtherOptions
            // 
            this.tbOtherOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbOtherOptions.Location = new System.Drawing.Point(138, 363);
            this.tbOtherOptions.Name = "tbOtherOptions";
            this.tbOtherOptions.Size = new System.Drawing.Size(228, 20);
            this.tbOtherOptions.TabIndex = 99;
            this.tbOtherOptions.WaterMarkColor = System.Drawing.Color.Gray;
            this.tbOtherOptions.WaterMarkText = "name=value;name=value";
            // 
            // lblProxyHelp
            // 
            this.lblProxyHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProxyHelp.AutoSize = true;
            this.lblProxyHelp.Location = new System.Drawing.Point(372, 366);
            this.lblProxyHelp.Name = "lblProxyHelp";
            this.lblProxyHelp.Size = new System.Drawing.Size(19, 13);
            this.lblProxyHelp.TabIndex = 98;
            this.lblProxyHelp.TabStop = true;
            this.lblProxyHelp.Text = "?";
            this.lblProxyHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel13_LinkClicked);
            // 
            // lblDateTimeItems
            // 
            this.lblDateTimeItems.AutoSize = true;
            this.lblDateTimeItems.Location = new System.Drawing.Point(33, 291);
            this.lblDateTimeItems.Name = "lblDateTimeItems";
            this.lblDateTimeItems.Size = new System.Drawing.Size(71, 13);
            this.lblDateTimeItems.TabIndex = 79;
            this.lblDateTimeItems.Text = "Restore items:";
            // 
            // cboDateTimeItemsForRestore
            // 
            this.cboDateTimeItemsForRestore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDateTimeItemsForRestore.FormattingEnabled = true;
            this.cboDateTimeItemsForRestore.Location = new System.Drawing.Point(138, 288);
            this.cboDateTimeItemsForRestore.Name = "cboDateTimeItemsForRestore";
            this.cboDateTimeItemsForRestore.Size = new System.Drawing.Size(177, 21);
            this.cboDateTimeItemsForRestore.TabIndex = 78;
            // 
            // lnkDefaultDirectoryHelp
            // 
            this.lnkDefaultDirectoryHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkDefaultDirectoryHelp.AutoSize = true;
            this.lnkDefaultDirectoryHelp.Location = new System.Drawing.Point(372, 45);
            this.lnkDefaultDirectoryHelp.Name = "lnkDefaultDirectoryHelp";
            this.lnkDefaultDirectoryHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkDefaultDirectoryHelp.TabIndex = 77;
            this.lnkDefaultDirectoryHelp.TabStop = true;
            this.lnkDefaultDirectoryHelp.Text = "?";
            // 
            // lblDefaultDirectory
            // 
            this.lblDefaultDirectory.AutoSize = true;
            this.lblDefaultDirectory.Location = new System.Drawing.Point(19, 45);
            this.lblDefaultDirectory.Name = "lblDefaultDirectory";
            this.lblDefaultDirectory.Size = new System.Drawing.Size(89, 13);
            this.lblDefaultDirectory.TabIndex = 75;
            this.lblDefaultDirectory.Text = "Default Directory:";
            // 
            // tbDefaultDirectory
            // 
            this.tbDefaultDirectory.Location = new System.Drawing.Point(138, 42);
            this.tbDefaultDirectory.Name = "tbDefaultDirectory";
            this.tbDefaultDirectory.Size = new System.Drawing.Size(228, 20);
            this.tbDefaultDirectory.TabIndex = 76;
            this.tbDefaultDirectory.WaterMarkColor = System.Drawing.Color.Gray;
            this.tbDefaultDirectory.WaterMarkText = "Leave blank for the login directory";
            // 
            // cboMode
            // 
            this.cboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMode.FormattingEnabled = true;
            this.cboMode.Location = new System.Drawing.Point(138, 9);
            this.cboMode.Name = "cboMode";
            this.cboMode.Size = new System.Drawing.Size(122, 21);
            this.cboMode.TabIndex = 74;
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.Location = new System.Drawing.Point(17, 12);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(79, 13);
            this.lblMode.TabIndex = 73;
            this.lblMode.Text = "Transfer Mode:";
            // 
            // lblTimeoutHint
            // 
            this.lblTimeoutHint.AutoSize = true;
            this.lblTimeoutHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblTimeoutHint.Location = new System.Drawing.Point(12, 339);
            this.lblTimeoutHint.Name = "lblTimeoutHint";
            this.lblTimeoutHint.Size = new System.Drawing.Size(298, 13);
            this.lblTimeoutHint.TabIndex = 72;
            this.lblTimeoutHint.Text = "(-1 = use default timeout)";
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(12, 318);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(117, 13);
            this.lblTimeout.TabIndex = 71;
            this.lblTimeout.Text = "Timeout:";
            // 
            // numTimeOut
            // 
            this.numTimeOut.Location = new System.Drawing.Point(138, 316);
            this.numTimeOut.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numTimeOut.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numTimeOut.Name = "numTimeOut";
            this.numTimeOut.Size = new System.Drawing.Size(89, 20);
            this.numTimeOut.TabIndex = 70;
            // 
            // lnkRestoreDateTimeHelp
            // 
            this.lnkRestoreDateTimeHelp.AutoSize = true;
            this.lnkRestoreDateTimeHelp.Location = new System.Drawing.Point(326, 268);
            this.lnkRestoreDateTimeHelp.Name = "lnkRestoreDateTimeHelp";
            this.lnkRestoreDateTimeHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkRestoreDateTimeHelp.TabIndex = 69;
            this.lnkRestoreDateTimeHelp.TabStop = true;
            this.lnkRestoreDateTimeHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkRestoreDateTimeHelp, "Applies the source date/time to the transferred file.");
            // 
            // cbTransferFileAfter
            // 
            this.cbTransferFileAfter.AutoSize = true;
            this.cbTransferFileAfter.Location = new System.Drawing.Point(15, 267);
            this.cbTransferFileAfter.Name = "cbTransferFileAfter";
            this.cbTransferFileAfter.Size = new System.Drawing.Size(290, 17);
            this.cbTransferFileAfter.TabIndex = 68;
            this.cbTransferFileAfter.Text = "Restore file date/time after transfer";
            this.cbTransferFileAfter.UseVisualStyleBackColor = true;
            // 
            // cbCompression
            // 
            this.cbCompression.AutoSize = true;
            this.cbCompression.Location = new System.Drawing.Point(15, 244);
            this.cbCompression.Name = "cbCompression";
            this.cbCompression.Size = new System.Drawing.Size(305, 17);
            this.cbCompression.TabIndex = 67;
            this.cbCompression.Text = "Enable compression";
            this.cbCompression.UseVisualStyleBackColor = true;
            // 
            // lnkCompressionHelp
            // 
            this.lnkCompressionHelp.AutoSize = true;
            this.lnkCompressionHelp.Location = new System.Drawing.Point(326, 245);
            this.lnkCompressionHelp.Name = "lnkCompressionHelp";
            this.lnkCompressionHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkCompressionHelp.TabIndex = 66;
            this.lnkCompressionHelp.TabStop = true;
            this.lnkCompressionHelp.Text = "?";
            this.toolTip1.SetToolTip(this.lnkCompressionHelp, "Compresses data during transfer when the server supports it.");
            // 
            // lblMaxDownloadHint
            // 
            this.lblMaxDownloadHint.AutoSize = true;
            this.lblMaxDownloadHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblMaxDownloadHint.Location = new System.Drawing.Point(224, 215);
            this.lblMaxDownloadHint.Name = "lblMaxDownloadHint";
            this.lblMaxDownloadHint.Size = new System.Drawing.Size(109, 13);
            this.lblMaxDownloadHint.TabIndex = 61;
            this.lblMaxDownloadHint.Text = "(0 = unlimited)";
            // 
            // lblMaxDownload
            // 
            this.lblMaxDownload.AutoSize = true;
            this.lblMaxDownload.Location = new System.Drawing.Point(12, 215);
            this.lblMaxDownload.Name = "lblMaxDownload";
            this.lblMaxDownload.Size = new System.Drawing.Size(115, 13);
            this.lblMaxDownload.TabIndex = 60;
            this.lblMaxDownload.Text = "Max Download (Kbps):";
            // 
            // numMaxDownload
            // 
            this.numMaxDownload.Location = new System.Drawing.Point(138, 213);
            this.numMaxDownload.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numMaxDownload.Name = "numMaxDownload";
            this.numMaxDownload.Size = new System.Drawing.Size(81, 20);
            this.numMaxDownload.TabIndex = 59;
            // 
            // lblMaxUploadHint
            // 
            this.lblMaxUploadHint.AutoSize = true;
            this.lblMaxUploadHint.ForeColor = System.Drawing.Color.Maroon;
            this.lblMaxUploadHint.Location = new System.Drawing.Point(224, 188);
            this.lblMaxUploadHint.Name = "lblMaxUploadHint";
            this.lblMaxUploadHint.Size = new System.Drawing.Size(109, 13);
            this.lblMaxUploadHint.TabIndex = 58;
            this.lblMaxUploadHint.Text = "(0 = unlimited)";
            // 
            // lblMaxUpload
            // 
            this.lblMaxUpload.AutoSize = true;
            this.lblMaxUpload.Location = new System.Drawing.Point(12, 188);
            this.lblMaxUpload.Name = "lblMaxUpload";
            this.lblMaxUpload.Size = new System.Drawing.Size(101, 13);
            this.lblMaxUpload.TabIndex = 57;
            this.lblMaxUpload.Text = "Max Upload (Kbps):";
            // 
            // numMaxUpload
            // 
            this.numMaxUpload.Location = new System.Drawing.Point(138, 186);
            this.numMaxUpload.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numMaxUpload.Name = "numMaxUpload";
            this.numMaxUpload.Size = new System.Drawing.Size(81, 20);
            this.numMaxUpload.TabIndex = 56;
            // 
            // grpFingerprint
            // 
            this.grpFingerprint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFingerprint.Controls.Add(this.button1);
            this.grpFingerprint.Controls.Add(this.lnkFingerprintHelp);
            this.grpFingerprint.Controls.Add(this.infoFingerprint);
            this.grpFingerprint.Controls.Add(this.tbFingerprint);
            this.grpFingerprint.Location = new System.Drawing.Point(6, 68);
            this.grpFingerprint.Name = "grpFingerprint";
            this.grpFingerprint.Size = new System.Drawing.Size(393, 109);
            this.grpFingerprint.TabIndex = 52;
            this.grpFingerprint.TabStop = false;
            this.grpFingerprint.Text = "Trusted Server Fingerprints";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(313, 18);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(66, 23);
            this.button1.TabIndex = 56;
            this.button1.Text = "Retrieve";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lnkFingerprintHelp
            // 
            this.lnkFingerprintHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkFingerprintHelp.AutoSize = true;
            this.lnkFingerprintHelp.Location = new System.Drawing.Point(291, 22);
            this.lnkFingerprintHelp.Name = "lnkFingerprintHelp";
            this.lnkFingerprintHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkFingerprintHelp.TabIndex = 55;
            this.lnkFingerprintHelp.TabStop = true;
            this.lnkFingerprintHelp.Text = "?";
            // 
            // infoFingerprint
            // 
            this.infoFingerprint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoFingerprint.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoFingerprint.EnableLite3DStyle = true;
            this.infoFingerprint.ImageKey = "";
            this.infoFingerprint.Location = new System.Drawing.Point(16, 48);
            this.infoFingerprint.Message = "Enter one or more trusted server fingerprints, or click Retrieve to read it from the server.";
            this.infoFingerprint.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoFingerprint.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoFingerprint.Name = "infoFingerprint";
            this.infoFingerprint.ReadMoreLink = "";
            this.infoFingerprint.Size = new System.Drawing.Size(363, 51);
            this.infoFingerprint.TabIndex = 54;
            // 
            // tbFingerprint
            // 
            this.tbFingerprint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFingerprint.Location = new System.Drawing.Point(16, 19);
            this.tbFingerprint.Name = "tbFingerprint";
            this.tbFingerprint.Size = new System.Drawing.Size(269, 20);
            this.tbFingerprint.TabIndex = 49;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // SecureFtpConnectionControl
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "SecureFtpConnectionControl";
            this.Size = new System.Drawing.Size(418, 436);
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.pnlUserPass.ResumeLayout(false);
            this.pnlUserPass.PerformLayout();
            this.pnlCertificate.ResumeLayout(false);
            this.pnlCertificate.PerformLayout();
            this.pnlServer.ResumeLayout(false);
            this.pnlServer.PerformLayout();
            this.tabProxy.ResumeLayout(false);
            this.tabSftp.ResumeLayout(false);
            this.tabSftp.PerformLayout();
            this.grpSshKx.ResumeLayout(false);
            this.grpSshKx.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinKeySize)).EndInit();
            this.tabFtp.ResumeLayout(false);
            this.tabFtp.PerformLayout();
            this.tabEncryption.ResumeLayout(false);
            this.tabEncryption.PerformLayout();
            this.grpSslVersion.ResumeLayout(false);
            this.grpSslVersion.PerformLayout();
            this.tabOthers.ResumeLayout(false);
            this.tabOthers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDownload)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxUpload)).EndInit();
            this.grpFingerprint.ResumeLayout(false);
            this.grpFingerprint.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.TextBox tbPass;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabProxy;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pnlServer;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblPortHint;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.ComboBox cboProtocol;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.ComboBox cboLogonType;
        private System.Windows.Forms.Label lblLogonType;
        private System.Windows.Forms.ComboBox cboEncryption;
        private System.Windows.Forms.Label lblEncMode;
        private System.Windows.Forms.Label lblKeyFile;
        private TelriTor.Common.UI.Controls.PathTextBox txtKeyFile;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.TextBox tbDomain;
        private System.Windows.Forms.TabPage tabOthers;
        private System.Windows.Forms.GroupBox grpFingerprint;
        private System.Windows.Forms.TextBox tbFingerprint;
        private TelriTor.Common.UI.Controls.InfoPanel infoFingerprint;
        private System.Windows.Forms.TabPage tabEncryption;
        private System.Windows.Forms.TabPage tabFtp;
        private System.Windows.Forms.Label lblMaxUpload;
        private System.Windows.Forms.NumericUpDown numMaxUpload;
        private System.Windows.Forms.Label lblMaxDownloadHint;
        private System.Windows.Forms.Label lblMaxDownload;
        private System.Windows.Forms.NumericUpDown numMaxDownload;
        private System.Windows.Forms.Label lblMaxUploadHint;
        private System.Windows.Forms.LinkLabel lnkFingerprintHelp;
        private System.Windows.Forms.LinkLabel lnkCompressionHelp;
        private System.Windows.Forms.GroupBox grpSslVersion;
        private System.Windows.Forms.CheckBox cbIgnoreCertErrors;
        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.TextBox tbAccount;
        private System.Windows.Forms.CheckBox cbCompression;
        private System.Windows.Forms.CheckBox cbTransferFileAfter;
        private System.Windows.Forms.LinkLabel lnkRestoreDateTimeHelp;
        private System.Windows.Forms.ComboBox cboMaxSslV;
        private System.Windows.Forms.Label lblMaxSslV;
        private System.Windows.Forms.ComboBox cboMinSslV;
        private System.Windows.Forms.Label lblMinSslV;
        private System.Windows.Forms.Label lblPassPhrase;
        private System.Windows.Forms.TextBox txtPassPhrase;
        private System.Windows.Forms.Panel pnlCertificate;
        private System.Windows.Forms.Button btnGenerateKey;
        private System.Windows.Forms.Label lblUserPassHint;
        private System.Windows.Forms.Label lblClientCertPath;
        private TelriTor.Common.UI.Controls.PathTextBox clientCetificateFile;
        private System.Windows.Forms.Panel pnlUserPass;
        private TelriTor.Common.UI.Controls.SocketProxySettings proxySetControl1;
        private System.Windows.Forms.CheckBox cbVerifyChecksumAfterTransfer;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.NumericUpDown numTimeOut;
        private System.Windows.Forms.Label lblTimeoutHint;
        private System.Windows.Forms.ComboBox cboMode;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.TabPage tabSftp;
        private System.Windows.Forms.CheckBox cbFilesAsUnknown;
        private System.Windows.Forms.CheckBox cbServerWelcome;
        private System.Windows.Forms.CheckBox cbSmallPackets;
        private System.Windows.Forms.CheckBox cbTransferQueue;
        private System.Windows.Forms.CheckBox cbDisableSFTP4;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.LinkLabel lnkFilesAsUnknownHelp;
        private System.Windows.Forms.LinkLabel lnkServerWelcomeHelp;
        private System.Windows.Forms.LinkLabel lnkSmallPacketsHelp;
        private System.Windows.Forms.LinkLabel lnkTransferQueueHelp;
        private System.Windows.Forms.LinkLabel lnkDisableSftp4Help;
        private System.Windows.Forms.LinkLabel lnkPauseHelp;
        private System.Windows.Forms.LinkLabel lnkKeepAliveHelp;
        private System.Windows.Forms.LinkLabel lnkAbortHelp;
        private System.Windows.Forms.LinkLabel lnkNoSignalsHelp;
        private System.Windows.Forms.CheckBox cbPause;
        private System.Windows.Forms.CheckBox cbKeepAliveDuringTransfer;
        private System.Windows.Forms.CheckBox cbAbort;
        private System.Windows.Forms.CheckBox cbNoNonBlockingFlush;
        private System.Windows.Forms.LinkLabel lnkNoEmptyFragmentHelp;
        private System.Windows.Forms.CheckBox cbNoEmptyFragment;
        private System.Windows.Forms.LinkLabel lnkDefaultDirectoryHelp;
        private System.Windows.Forms.Label lblDefaultDirectory;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox tbDefaultDirectory;
        private System.Windows.Forms.GroupBox grpSshKx;
        private System.Windows.Forms.Label lblKeyExchange;
        private System.Windows.Forms.LinkLabel lnkKeyExchangeHelp;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox tbKeyExchange;
        private System.Windows.Forms.Label lblHostKey;
        private System.Windows.Forms.LinkLabel lnkHostKeyHelp;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox tbHostKey;
        private System.Windows.Forms.Label lblEncryptionAlgorithms;
        private System.Windows.Forms.LinkLabel lnkEncryptionAlgorithmsHelp;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox tbEncryption;
        private System.Windows.Forms.Label lblMacAlgorithms;
        private System.Windows.Forms.LinkLabel lnkMacAlgorithmsHelp;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox tbMacAlgorithms;
        private System.Windows.Forms.CheckBox cbRetainSameConnection;
        private System.Windows.Forms.Label lblEncryptionHint;
        private System.Windows.Forms.CheckBox cbUseLargeBuffer;
        private System.Windows.Forms.LinkLabel lnkLargeBufferHelp;
        private System.Windows.Forms.Label lblDateTimeItems;
        private System.Windows.Forms.ComboBox cboDateTimeItemsForRestore;
        private System.Windows.Forms.CheckBox cbEncDoNotReuseSession;
        private System.Windows.Forms.CheckBox cbEncControlConnSession;
        private System.Windows.Forms.LinkLabel lnkActiveModeHelp;
        private System.Windows.Forms.CheckBox cbActiveMode;
        private System.Windows.Forms.Label lblMinKeySize;
        private System.Windows.Forms.NumericUpDown numMinKeySize;
        private System.Windows.Forms.Label lblMinKeySizeHint;
        private System.Windows.Forms.Label lblLegacyGroupExchange;
        private System.Windows.Forms.ComboBox cboLegacyGroupExchangeMode;
        private System.Windows.Forms.Label lblOtherOptions;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox tbOtherOptions;
        private System.Windows.Forms.LinkLabel lblProxyHelp;
        private System.Windows.Forms.Button button1;
        private TelriTor.Common.UI.Controls.InfoPanel infoSshKx;
        private System.Windows.Forms.LinkLabel lnkSftpKeepAliveHelp;
        private System.Windows.Forms.CheckBox cbSFTPKeepAliveDuringTransfer;
    }
}
