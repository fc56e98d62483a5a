/*
 * A WinForms settings page that moves connection settings between the parent form's property bag,
 * read as PgsqlConnectionBase, and its controls. LoadUI fills the controls with isLoading set, so
 * the change handlers stay idle, and then works out once which controls are enabled. SaveUI writes
 * the controls back into the same bag. The isPgSql flag, set at construction, and the bag's
 * IsLegacy flag decide which option controls are shown, loaded and saved. Checkbox handlers re-run
 * the same enable logic while the user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Controls;
using TelriTor.PostgreSql;

namespace TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager
{
    public class AmazonRedshiftConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
    {
        /// <summary>
        /// Set only by the constructor. When true, the email-auth and alternate-password options
        /// are loaded and saved, and OnClickLink opens the other of its two links.
        /// </summary>
        private bool isPgSql = false;
        /// <summary>
        /// True only while LoadUI runs. Assigning Checked there raises CheckedChanged, and the
        /// handlers check this flag to skip that work.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Copied from the bag in LoadUI and read by OnInitializeUIState.
        /// </summary>
        private bool isLegacy;

        /// <summary>
        /// Passes isPgSql as false.
        /// </summary>
        public AmazonRedshiftConnectionManagerPage(UIBase ui)
            : this(false, ui)
        {
        }

        public AmazonRedshiftConnectionManagerPage(bool isPgSql, UIBase ui)
            : base(ui, "Default")
        {
            this.isPgSql = isPgSql;
            InitializeComponent();
            OnInitializeUI();
        }

        private void OnInitializeUI()
        {
            InitSomething();
        }

        private void InitSomething()
        {
        }

        /// <summary>
        /// Performs no checks and accepts every input.
        /// </summary>
        public bool ValidateUI()
        {
            return true;
        }

        /// <summary>
        /// Casts the parent's bag on every access, so a bag that is not a PgsqlConnectionBase
        /// throws InvalidCastException here.
        /// </summary>
        private PgsqlConnectionBase ConnPropBag { get { return ((PgsqlConnectionBase)ParentDTSForm.ConnectionPropBag); } }

        // Called right before the UI page form is shown
        public bool LoadUI()
        {
            try
            {
                // Set inside the try so that the finally block clears it even when a property read
                // or assignment throws.
                isLoading = true;

                PgsqlConnectionBase propBag = ConnPropBag;

                txtHost.Text = propBag.Host;
                txtUserName.Text = propBag.UserName;
                txtPassword.Text = propBag.Password;
                chkEnableSSL.Checked = propBag.EnableSsl;
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum/Maximum.
                // For example, a stored port of 0 is below the minimum of 1, and a timeout above
                // 1024 is over numTimeout's maximum.
                numTimeout.Value = propBag.Timeout;
                numPort.Value = propBag.Port;
                txtDBName.Text = propBag.Database;
                numCmdTimeout.Value = propBag.CommandTimeout;
                chkRetainSameConn.Checked = ((ConnectionPropBag)propBag).RetainSameConnection;
                cboPooling.Text = propBag.Pooling;

                // When isPgSql is false the field is false whatever the bag says, so
                // OnInitializeUIState then always updates the keep-alive panel.
                isLegacy = isPgSql ? propBag.IsLegacy : false;

                // Reads the bag's flag directly, not the isLegacy field, so a legacy bag hides the
                // whole options panel in both modes.
                grpGreenPlumOptions.Visible = !propBag.IsLegacy;

                if (isPgSql)
                {
                    if (!propBag.IsLegacy)
                    {
                        chkGreenPlumUseEmail.Visible = true;
                        grpGreenplumEnterprisePwd.Visible = true;

                        bool useEmail;
                        string credPwd;
                        bool useCred;

                        // Reads all three values in one call. They are written back together
                        // through SetOptions in SaveUI.
                        propBag.GetOptions(out useEmail, out credPwd, out useCred);

                        chkGreenPlumUseEmail.Checked = useEmail;
                        txtGreenplumCredPwd.Text = credPwd;
                        chkGreenplumCredPwd.Checked = useCred;
                    }
                }

                if (!propBag.IsLegacy)
                {
                    // The predicate picks the list item whose Value text equals the stored
                    // encoding, ignoring case.
                    UIHelper.LoadComboFromListItem(cboEncoding, TelriTor.Common.CommonUtil.GetEncodings(), propBag.Encoding, -1
                        , x => x.Value.ToString().Equals(propBag.Encoding, StringComparison.OrdinalIgnoreCase));
                }

                chkTcpKeepAlive.Checked = propBag.TcpKeepAlive;
                numTcpKeepAliveTime.Value = propBag.TcpKeepAliveTime;
                numTcpKeepAliveInterval.Value = propBag.TcpKeepAliveInterval;

                clientCertSettingsUI1.LoadSettings(((ConnectionPropBag)propBag).ClientCertificateInfo);

                // The handlers were suppressed while loading, so the dependent enabled states are
                // set here once from the loaded values.
                OnInitializeUIState();
            }
            catch (Exception)
            {
                // Rethrows with the original stack; the finally block still runs.
                throw;
            }
            finally
            {
                isLoading = false;
            }

            return true;
        }

        // Called when the user selects the OK button.
        public bool SaveUI()
        {
            PgsqlConnectionBase propBag = ConnPropBag;

            propBag.Host = txtHost.Text;
            propBag.UserName = txtUserName.Text;
            propBag.Password = txtPassword.Text;
            propBag.EnableSsl = chkEnableSSL.Checked;
            propBag.Timeout = (int)numTimeout.Value;
            propBag.Port = (int)numPort.Value;
            propBag.Database = txtDBName.Text;
            propBag.CommandTimeout = (int)numCmdTimeout.Value;

            if (isPgSql)
            {
                if (!propBag.IsLegacy)
                {
                    // Same conditions as in LoadUI, so the options are written only when their
                    // controls were shown and filled.
                    propBag.SetOptions(chkGreenPlumUseEmail.Checked, txtGreenplumCredPwd.Text, chkGreenplumCredPwd.Checked);
                }
            }

            if (!propBag.IsLegacy)
            {
                // SelectedValue as string yields null when nothing is selected or the value is not
                // a string.
                propBag.Encoding = cboEncoding.SelectedValue as string;
            }

            propBag.TcpKeepAlive = chkTcpKeepAlive.Checked;
            propBag.TcpKeepAliveTime = (int)numTcpKeepAliveTime.Value;
            propBag.TcpKeepAliveInterval = (int)numTcpKeepAliveInterval.Value;
            ((ConnectionPropBag)propBag).RetainSameConnection = chkRetainSameConn.Checked;
            // The combo is editable, so the text may be "", "True", "False" or anything the user
            // typed.
            propBag.Pooling = cboPooling.Text;

            clientCertSettingsUI1.SaveSettings();
            return true;
        }
        //End Interface implementation

        //UI Init
        private void OnInitializeUIState()
        {
            // For example, with email auth checked the password box is disabled; unchecking it
            // enables the box again.
            if (isPgSql && !isLegacy)
                txtPassword.Enabled = !chkGreenPlumUseEmail.Checked;

            // The designer starts this panel disabled, so it becomes enabled only through this
            // line.
            if (!isLegacy)
                grpTcpKeepAlive.Enabled = chkTcpKeepAlive.Checked;
        }

        //Event processing
        private void OnUIInputChanged(object sender, EventArgs e)
        {
            if (isLoading) return; //Important to return if just loading controls. So Event Handling code will not run

            try
            {
                // Any exception is swallowed so that a failure while updating state does not
                // escape the CheckedChanged event.
                OnInitializeUIState();
            }
            catch (Exception)
            {
            }
        }

        //Event processing
        private void OnTcpUIInputChanged(object sender, EventArgs e)
        {
            // Same body as OnUIInputChanged. This one is wired to chkTcpKeepAlive, the other to
            // chkGreenPlumUseEmail.
            if (isLoading) return; //Important to return if just loading controls. So Event Handling code will not run

            try
            {
                OnInitializeUIState();
            }
            catch (Exception)
            {
            }
        }

        private void lnkGreenplumInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Shows a read-only text dialog using three strings looked up by number. Errors
                // are ignored.
                DialogResult result = UIHelper.ShowTextReadOnly(A.a.go(199879), A.a.go(200459), A.a.go(200572), true, this);
            }
            catch (Exception)
            {
            }
        }

        private void OnClickLink(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Chooses between two looked-up targets by isPgSql. Any failure to open is
                // ignored.
                if (isPgSql)
                    ProcessHelper.OpenZappyLink(A.a.go(187095), A.a.go(200599), "");
                else
                    ProcessHelper.OpenZappyLink(A.a.go(187095), A.a.go(200620), "");
            }
            catch { }
        }

        /// <summary>
        /// Disposes the component container, if one exists, before the base class cleans up the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region " Windows Form Designer generated code "

        //Init UI Contorls
        private void InitializeComponent()
        {
            this.lblHost = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtHost = new System.Windows.Forms.TextBox();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.lblPort2 = new System.Windows.Forms.Label();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.chkEnableSSL = new System.Windows.Forms.CheckBox();
            this.numCmdTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblCmdTimeout = new System.Windows.Forms.Label();
            this.lblCmdTimeoutNo = new System.Windows.Forms.Label();
            this.chkRetainSameConn = new System.Windows.Forms.CheckBox();
            this.cboPooling = new System.Windows.Forms.ComboBox();
            this.lblPooling = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkGreenPlumUseEmail = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grpGreenPlumOptions = new System.Windows.Forms.Panel();
            this.lnkGreenplumInfo = new System.Windows.Forms.LinkLabel();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.cboEncoding = new System.Windows.Forms.ComboBox();
            this.chkTcpKeepAlive = new System.Windows.Forms.CheckBox();
            this.grpTcpKeepAlive = new System.Windows.Forms.Panel();
            this.lblTcpKeepAliveInterval = new System.Windows.Forms.Label();
            this.numTcpKeepAliveInterval = new System.Windows.Forms.NumericUpDown();
            this.lblTcoKeepAliveIntervalNo = new System.Windows.Forms.Label();
            this.lblTcpKeepAliveTime = new System.Windows.Forms.Label();
            this.numTcpKeepAliveTime = new System.Windows.Forms.NumericUpDown();
            this.lblTcpKeepAliveTimeNo = new System.Windows.Forms.Label();
            this.grpGreenplumEnterprisePwd = new System.Windows.Forms.Panel();
            this.lblGreenplumCredPwd = new System.Windows.Forms.Label();
            this.txtGreenplumCredPwd = new System.Windows.Forms.TextBox();
            this.chkGreenplumCredPwd = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.clientCertSettingsUI1 = new TelriTor.Common.UI.Controls.ClientCertificateSettings();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lblClientCert = new System.Windows.Forms.LinkLabel();
            this.txtClientCertCommon = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCmdTimeout)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpGreenPlumOptions.SuspendLayout();
            this.grpTcpKeepAlive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTcpKeepAliveInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTcpKeepAliveTime)).BeginInit();
            this.grpGreenplumEnterprisePwd.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(6, 39);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(60, 13);
            this.lblHost.TabIndex = 18;
            this.lblHost.Text = "User Name";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(6, 67);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(53, 13);
            this.lblUserName.TabIndex = 20;
            this.lblUserName.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(121, 64);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(156, 20);
            this.txtPassword.TabIndex = 21;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(121, 36);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(156, 20);
            this.txtUserName.TabIndex = 19;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 123);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 25;
            this.lblPassword.Text = "Database";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(6, 12);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 29;
            this.lblPort.Text = "Server";
            // 
            // txtHost
            // 
            this.txtHost.Location = new System.Drawing.Point(121, 9);
            this.txtHost.Name = "txtHost";
            this.txtHost.Size = new System.Drawing.Size(156, 20);
            this.txtHost.TabIndex = 30;
            this.txtHost.Text = "http://localhost";
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(6, 149);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(242, 13);
            this.lblTimeout.TabIndex = 32;
            this.lblTimeout.Text = "Connection Timeout (sec)[0-Infinite] : (" + (char)(0x21B3) + " Increase if on Remote Server)";
            // 
            // numTimeout
            // 
            this.numTimeout.Location = new System.Drawing.Point(121, 147);
            this.numTimeout.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.Size = new System.Drawing.Size(83, 20);
            this.numTimeout.TabIndex = 33;
            this.numTimeout.Tag = "";
            this.numTimeout.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(121, 92);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(83, 20);
            this.numPort.TabIndex = 35;
            this.numPort.Value = new decimal(new int[] {
            5439,
            0,
            0,
            0});
            // 
            // lblPort2
            // 
            this.lblPort2.AutoSize = true;
            this.lblPort2.Location = new System.Drawing.Point(6, 94);
            this.lblPort2.Name = "lblPort2";
            this.lblPort2.Size = new System.Drawing.Size(26, 13);
            this.lblPort2.TabIndex = 34;
            this.lblPort2.Text = "Port";
            // 
            // txtDBName
            // 
            this.txtDBName.Location = new System.Drawing.Point(121, 120);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new System.Drawing.Size(156, 20);
            this.txtDBName.TabIndex = 23;
            this.txtDBName.Text = "media5";
            // 
            // chkEnableSSL
            // 
            this.chkEnableSSL.AutoSize = true;
            this.chkEnableSSL.Checked = true;
            this.chkEnableSSL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableSSL.Location = new System.Drawing.Point(288, 12);
            this.chkEnableSSL.Name = "chkEnableSSL";
            this.chkEnableSSL.Size = new System.Drawing.Size(82, 17);
            this.chkEnableSSL.TabIndex = 36;
            this.chkEnableSSL.Text = "Enable SSL Encrypt";
            this.chkEnableSSL.UseVisualStyleBackColor = true;
            // 
            // numCmdTimeout
            // 
            this.numCmdTimeout.Location = new System.Drawing.Point(121, 173);
            this.numCmdTimeout.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.numCmdTimeout.Name = "numCmdTimeout";
            this.numCmdTimeout.Size = new System.Drawing.Size(83, 20);
            this.numCmdTimeout.TabIndex = 38;
            this.numCmdTimeout.Tag = "";
            // 
            // lblCmdTimeout
            // 
            this.lblCmdTimeout.AutoSize = true;
            this.lblCmdTimeout.Location = new System.Drawing.Point(6, 175);
            this.lblCmdTimeout.Name = "lblCmdTimeout";
            this.lblCmdTimeout.Size = new System.Drawing.Size(241, 13);
            this.lblCmdTimeout.TabIndex = 37;
            this.lblCmdTimeout.Text = "Command Timeout (sec)[0-Infinite] : (" + (char)(0x21B3) + " Increase if on Remote Server)";
            // 
            // lblCmdTimeoutNo
            // 
            this.lblCmdTimeoutNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblCmdTimeoutNo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCmdTimeoutNo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCmdTimeoutNo.Location = new System.Drawing.Point(3, 225);
            this.lblCmdTimeoutNo.Name = "lblCmdTimeoutNo";
            this.lblCmdTimeoutNo.Padding = new System.Windows.Forms.Padding(3);
            this.lblCmdTimeoutNo.Size = new System.Drawing.Size(463, 62);
            this.lblCmdTimeoutNo.TabIndex = 39;
            this.lblCmdTimeoutNo.Text = A.a.go(200966);
            // 
            // chkRetainSameConn
            // 
            this.chkRetainSameConn.AutoSize = true;
            this.chkRetainSameConn.Location = new System.Drawing.Point(12, 11);
            this.chkRetainSameConn.Name = "chkRetainSameConn";
            this.chkRetainSameConn.Size = new System.Drawing.Size(241, 17);
            this.chkRetainSameConn.TabIndex = 40;
            this.chkRetainSameConn.Text = A.a.go(201310);
            this.chkRetainSameConn.UseVisualStyleBackColor = true;
            // 
            // cboPooling
            // 
            this.cboPooling.FormattingEnabled = true;
            this.cboPooling.Items.AddRange(new object[] {
            "",
            "True",
            "False"});
            this.cboPooling.Location = new System.Drawing.Point(146, 34);
            this.cboPooling.Name = "cboPooling";
            this.cboPooling.Size = new System.Drawing.Size(112, 21);
            this.cboPooling.TabIndex = 41;
            // 
            // lblPooling
            // 
            this.lblPooling.AutoSize = true;
            this.lblPooling.Location = new System.Drawing.Point(9, 37);
            this.lblPooling.Name = "lblPooling";
            this.lblPooling.Size = new System.Drawing.Size(99, 13);
            this.lblPooling.TabIndex = 42;
            this.lblPooling.Text = A.a.go(201435);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(7, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(477, 316);
            this.tabControl1.TabIndex = 43;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chkGreenPlumUseEmail);
            this.tabPage1.Controls.Add(this.lblPort);
            this.tabPage1.Controls.Add(this.lblPassword);
            this.tabPage1.Controls.Add(this.txtDBName);
            this.tabPage1.Controls.Add(this.txtUserName);
            this.tabPage1.Controls.Add(this.lblCmdTimeoutNo);
            this.tabPage1.Controls.Add(this.txtPassword);
            this.tabPage1.Controls.Add(this.numCmdTimeout);
            this.tabPage1.Controls.Add(this.lblUserName);
            this.tabPage1.Controls.Add(this.lblCmdTimeout);
            this.tabPage1.Controls.Add(this.lblHost);
            this.tabPage1.Controls.Add(this.chkEnableSSL);
            this.tabPage1.Controls.Add(this.txtHost);
            this.tabPage1.Controls.Add(this.numPort);
            this.tabPage1.Controls.Add(this.lblPort2);
            this.tabPage1.Controls.Add(this.numTimeout);
            this.tabPage1.Controls.Add(this.lblTimeout);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(469, 290);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Connection";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chkGreenPlumUseEmail
            // 
            this.chkGreenPlumUseEmail.AutoSize = true;
            this.chkGreenPlumUseEmail.Location = new System.Drawing.Point(288, 38);
            this.chkGreenPlumUseEmail.Name = "chkGreenPlumUseEmail";
            this.chkGreenPlumUseEmail.Size = new System.Drawing.Size(170, 17);
            this.chkGreenPlumUseEmail.TabIndex = 40;
            this.chkGreenPlumUseEmail.Text = "Use Email Auth";
            this.chkGreenPlumUseEmail.UseVisualStyleBackColor = true;
            this.chkGreenPlumUseEmail.Visible = false;
            this.chkGreenPlumUseEmail.CheckedChanged += new System.EventHandler(this.OnUIInputChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpGreenPlumOptions);
            this.tabPage2.Controls.Add(this.chkRetainSameConn);
            this.tabPage2.Controls.Add(this.lblPooling);
            this.tabPage2.Controls.Add(this.cboPooling);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(469, 290);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // grpGreenPlumOptions
            // 
            this.grpGreenPlumOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpGreenPlumOptions.Controls.Add(this.lnkGreenplumInfo);
            this.grpGreenPlumOptions.Controls.Add(this.lblEncoding);
            this.grpGreenPlumOptions.Controls.Add(this.cboEncoding);
            this.grpGreenPlumOptions.Controls.Add(this.chkTcpKeepAlive);
            this.grpGreenPlumOptions.Controls.Add(this.grpTcpKeepAlive);
            this.grpGreenPlumOptions.Controls.Add(this.grpGreenplumEnterprisePwd);
            this.grpGreenPlumOptions.Location = new System.Drawing.Point(6, 61);
            this.grpGreenPlumOptions.Name = "grpGreenPlumOptions";
            this.grpGreenPlumOptions.Size = new System.Drawing.Size(457, 223);
            this.grpGreenPlumOptions.TabIndex = 47;
            // 
            // lnkGreenplumInfo
            // 
            this.lnkGreenplumInfo.AutoSize = true;
            this.lnkGreenplumInfo.Location = new System.Drawing.Point(140, 198);
            this.lnkGreenplumInfo.Name = "lnkGreenplumInfo";
            this.lnkGreenplumInfo.Size = new System.Drawing.Size(65, 13);
            this.lnkGreenplumInfo.TabIndex = 51;
            this.lnkGreenplumInfo.TabStop = true;
            this.lnkGreenplumInfo.Text = "Know more";
            this.lnkGreenplumInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGreenplumInfo_LinkClicked);
            // 
            // lblEncoding
            // 
            this.lblEncoding.AutoSize = true;
            this.lblEncoding.Location = new System.Drawing.Point(6, 173);
            this.lblEncoding.Name = "lblEncoding";
            this.lblEncoding.Size = new System.Drawing.Size(104, 13);
            this.lblEncoding.TabIndex = 50;
            this.lblEncoding.Text = "Encoding (PostgreSql)";
            // 
            // cboEncoding
            // 
            this.cboEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEncoding.FormattingEnabled = true;
            this.cboEncoding.Location = new System.Drawing.Point(140, 170);
            this.cboEncoding.Name = "cboEncoding";
            this.cboEncoding.Size = new System.Drawing.Size(307, 21);
            this.cboEncoding.TabIndex = 49;
            // 
            // chkTcpKeepAlive
            // 
            this.chkTcpKeepAlive.AutoSize = true;
            this.chkTcpKeepAlive.Location = new System.Drawing.Point(6, 9);
            this.chkTcpKeepAlive.Name = "chkTcpKeepAlive";
            this.chkTcpKeepAlive.Size = new System.Drawing.Size(464, 17);
            this.chkTcpKeepAlive.TabIndex = 48;
            this.chkTcpKeepAlive.Text = "TCP Keep-Alive On";
            this.chkTcpKeepAlive.UseVisualStyleBackColor = true;
            this.chkTcpKeepAlive.CheckedChanged += new System.EventHandler(this.OnTcpUIInputChanged);
            // 
            // grpTcpKeepAlive
            // 
            this.grpTcpKeepAlive.Controls.Add(this.lblTcpKeepAliveInterval);
            this.grpTcpKeepAlive.Controls.Add(this.numTcpKeepAliveInterval);
            this.grpTcpKeepAlive.Controls.Add(this.lblTcoKeepAliveIntervalNo);
            this.grpTcpKeepAlive.Controls.Add(this.lblTcpKeepAliveTime);
            this.grpTcpKeepAlive.Controls.Add(this.numTcpKeepAliveTime);
            this.grpTcpKeepAlive.Controls.Add(this.lblTcpKeepAliveTimeNo);
            this.grpTcpKeepAlive.Enabled = false;
            this.grpTcpKeepAlive.Location = new System.Drawing.Point(4, 31);
            this.grpTcpKeepAlive.Name = "grpTcpKeepAlive";
            this.grpTcpKeepAlive.Size = new System.Drawing.Size(443, 55);
            this.grpTcpKeepAlive.TabIndex = 47;
            // 
            // lblTcpKeepAliveInterval
            // 
            this.lblTcpKeepAliveInterval.AutoSize = true;
            this.lblTcpKeepAliveInterval.Location = new System.Drawing.Point(18, 32);
            this.lblTcpKeepAliveInterval.Name = "lblTcpKeepAliveInterval";
            this.lblTcpKeepAliveInterval.Size = new System.Drawing.Size(166, 13);
            this.lblTcpKeepAliveInterval.TabIndex = 47;
            this.lblTcpKeepAliveInterval.Text = "Keep-Alive Ping Interval (ms) : ";
            // 
            // numTcpKeepAliveInterval
            // 
            this.numTcpKeepAliveInterval.Location = new System.Drawing.Point(208, 30);
            this.numTcpKeepAliveInterval.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numTcpKeepAliveInterval.Name = "numTcpKeepAliveInterval";
            this.numTcpKeepAliveInterval.Size = new System.Drawing.Size(61, 20);
            this.numTcpKeepAliveInterval.TabIndex = 48;
            // 
            // lblTcoKeepAliveIntervalNo
            // 
            this.lblTcoKeepAliveIntervalNo.AutoSize = true;
            this.lblTcoKeepAliveIntervalNo.Location = new System.Drawing.Point(275, 32);
            this.lblTcoKeepAliveIntervalNo.Name = "lblTcoKeepAliveIntervalNo";
            this.lblTcoKeepAliveIntervalNo.Size = new System.Drawing.Size(138, 13);
            this.lblTcoKeepAliveIntervalNo.TabIndex = 49;
            this.lblTcoKeepAliveIntervalNo.Text = "[1000-65535] ; Default=1000";
            // 
            // lblTcpKeepAliveTime
            // 
            this.lblTcpKeepAliveTime.AutoSize = true;
            this.lblTcpKeepAliveTime.Location = new System.Drawing.Point(18, 8);
            this.lblTcpKeepAliveTime.Name = "lblTcpKeepAliveTime";
            this.lblTcpKeepAliveTime.Size = new System.Drawing.Size(171, 13);
            this.lblTcpKeepAliveTime.TabIndex = 44;
            this.lblTcpKeepAliveTime.Text = "Keep-Alive After Idle Time (ms) : ";
            // 
            // numTcpKeepAliveTime
            // 
            this.numTcpKeepAliveTime.Location = new System.Drawing.Point(208, 6);
            this.numTcpKeepAliveTime.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numTcpKeepAliveTime.Name = "numTcpKeepAliveTime";
            this.numTcpKeepAliveTime.Size = new System.Drawing.Size(61, 20);
            this.numTcpKeepAliveTime.TabIndex = 45;
            // 
            // lblTcpKeepAliveTimeNo
            // 
            this.lblTcpKeepAliveTimeNo.AutoSize = true;
            this.lblTcpKeepAliveTimeNo.Location = new System.Drawing.Point(275, 8);
            this.lblTcpKeepAliveTimeNo.Name = "lblTcpKeepAliveTimeNo";
            this.lblTcpKeepAliveTimeNo.Size = new System.Drawing.Size(142, 13);
            this.lblTcpKeepAliveTimeNo.TabIndex = 46;
            this.lblTcpKeepAliveTimeNo.Text = "[1000-65535] ; Default=65535";
            // 
            // grpGreenplumEnterprisePwd
            // 
            this.grpGreenplumEnterprisePwd.Controls.Add(this.lblGreenplumCredPwd);
            this.grpGreenplumEnterprisePwd.Controls.Add(this.txtGreenplumCredPwd);
            this.grpGreenplumEnterprisePwd.Controls.Add(this.chkGreenplumCredPwd);
            this.grpGreenplumEnterprisePwd.Location = new System.Drawing.Point(0, 88);
            this.grpGreenplumEnterprisePwd.Name = "grpGreenplumEnterprisePwd";
            this.grpGreenplumEnterprisePwd.Size = new System.Drawing.Size(450, 74);
            this.grpGreenplumEnterprisePwd.TabIndex = 43;
            this.grpGreenplumEnterprisePwd.Visible = false;
            // 
            // lblGreenplumCredPwd
            // 
            this.lblGreenplumCredPwd.AutoSize = true;
            this.lblGreenplumCredPwd.Location = new System.Drawing.Point(3, 44);
            this.lblGreenplumCredPwd.Name = "lblGreenplumCredPwd";
            this.lblGreenplumCredPwd.Size = new System.Drawing.Size(119, 13);
            this.lblGreenplumCredPwd.TabIndex = 43;
            this.lblGreenplumCredPwd.Text = "Alternate DB Password";
            // 
            // txtGreenplumCredPwd
            // 
            this.txtGreenplumCredPwd.Location = new System.Drawing.Point(140, 41);
            this.txtGreenplumCredPwd.Name = "txtGreenplumCredPwd";
            this.txtGreenplumCredPwd.PasswordChar = '*';
            this.txtGreenplumCredPwd.Size = new System.Drawing.Size(121, 20);
            this.txtGreenplumCredPwd.TabIndex = 1;
            // 
            // chkGreenplumCredPwd
            // 
            this.chkGreenplumCredPwd.AutoSize = true;
            this.chkGreenplumCredPwd.Location = new System.Drawing.Point(6, 14);
            this.chkGreenplumCredPwd.Name = "chkGreenplumCredPwd";
            this.chkGreenplumCredPwd.Size = new System.Drawing.Size(94, 17);
            this.chkGreenplumCredPwd.TabIndex = 0;
            this.chkGreenplumCredPwd.Text = "Auth with PWD";
            this.chkGreenplumCredPwd.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.clientCertSettingsUI1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(469, 290);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "SSL Client Cert";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // clientCertSettingsUI1
            // 
            this.clientCertSettingsUI1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientCertSettingsUI1.Location = new System.Drawing.Point(3, 3);
            this.clientCertSettingsUI1.Name = "clientCertSettingsUI1";
            this.clientCertSettingsUI1.Size = new System.Drawing.Size(463, 284);
            this.clientCertSettingsUI1.TabIndex = 0;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.txtClientCertCommon);
            this.tabPage4.Controls.Add(this.lblClientCert);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(469, 290);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "SSL Custom Cert";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lblClientCert
            // 
            this.lblClientCert.AutoSize = true;
            this.lblClientCert.Location = new System.Drawing.Point(25, 24);
            this.lblClientCert.Name = "lblClientCert";
            this.lblClientCert.Size = new System.Drawing.Size(258, 13);
            this.lblClientCert.TabIndex = 0;
            this.lblClientCert.TabStop = true;
            this.lblClientCert.Text = "Supported Certificate Custom_Environment_Variables";
            this.lblClientCert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnClickLink);
            // 
            // txtClientCertCommon
            // 
            this.txtClientCertCommon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtClientCertCommon.Location = new System.Drawing.Point(28, 49);
            this.txtClientCertCommon.Name = "txtClientCertCommon";
            this.txtClientCertCommon.ReadOnly = true;
            this.txtClientCertCommon.Size = new System.Drawing.Size(404, 20);
            this.txtClientCertCommon.TabIndex = 1;
            this.txtClientCertCommon.Text = "SSL,F:\\Data\\LiveSite\\Live\\Application\\bin\\Client\\public.key,F:\\Data\\LiveSite\\Live\\" +
    "Application\\bin\\Client\\private.key";
            // 
            // AmazonRedshiftConnectionManagerPage
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "AmazonRedshiftConnectionManagerPage";
            this.Size = new System.Drawing.Size(490, 364);
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCmdTimeout)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.grpGreenPlumOptions.ResumeLayout(false);
            this.grpGreenPlumOptions.PerformLayout();
            this.grpTcpKeepAlive.ResumeLayout(false);
            this.grpTcpKeepAlive.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTcpKeepAliveInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTcpKeepAliveTime)).EndInit();
            this.grpGreenplumEnterprisePwd.ResumeLayout(false);
            this.grpGreenplumEnterprisePwd.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtHost;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.NumericUpDown numTimeout;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Label lblPort2;
        private System.Windows.Forms.TextBox txtDBName;
        private System.Windows.Forms.CheckBox chkEnableSSL;
        private System.Windows.Forms.NumericUpDown numCmdTimeout;
        private System.Windows.Forms.Label lblCmdTimeout;
        private System.Windows.Forms.Label lblCmdTimeoutNo;
        private System.Windows.Forms.CheckBox chkRetainSameConn;
        private System.Windows.Forms.ComboBox cboPooling;
        private System.Windows.Forms.Label lblPooling;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox chkGreenPlumUseEmail;
        /// <summary>
        /// Lives on the "SSL Client Cert" tab. LoadUI hands it the bag's ClientCertificateInfo, and
        /// SaveUI calls its SaveSettings.
        /// </summary>
        private TelriTor.Common.UI.Controls.ClientCertificateSettings clientCertSettingsUI1;
        /// <summary>
        /// Holds the keep-alive, alternate-password, encoding and info-link controls. LoadUI hides
        /// the whole panel when the bag is legacy.
        /// </summary>
        private System.Windows.Forms.Panel grpGreenPlumOptions;
        private System.Windows.Forms.CheckBox chkTcpKeepAlive;
        /// <summary>
        /// Contains both keep-alive timing inputs. Its Enabled state follows chkTcpKeepAlive
        /// through OnInitializeUIState.
        /// </summary>
        private System.Windows.Forms.Panel grpTcpKeepAlive;
        private System.Windows.Forms.Label lblTcpKeepAliveInterval;
        private System.Windows.Forms.NumericUpDown numTcpKeepAliveInterval;
        private System.Windows.Forms.Label lblTcoKeepAliveIntervalNo;
        private System.Windows.Forms.Label lblTcpKeepAliveTime;
        private System.Windows.Forms.NumericUpDown numTcpKeepAliveTime;
        private System.Windows.Forms.Label lblTcpKeepAliveTimeNo;
        private System.Windows.Forms.LinkLabel lnkGreenplumInfo;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.ComboBox cboEncoding;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.LinkLabel lblClientCert;
        /// <summary>
        /// Read-only text set in the designer. It is neither loaded from nor saved to the bag.
        /// </summary>
        private System.Windows.Forms.TextBox txtClientCertCommon;
        /// <summary>
        /// Starts hidden; LoadUI shows it only when isPgSql is true and the bag is not legacy.
        /// </summary>
        private System.Windows.Forms.Panel grpGreenplumEnterprisePwd;
        private System.Windows.Forms.Label lblGreenplumCredPwd;
        private System.Windows.Forms.TextBox txtGreenplumCredPwd;
        private System.Windows.Forms.CheckBox chkGreenplumCredPwd;
        #endregion
    }


}
