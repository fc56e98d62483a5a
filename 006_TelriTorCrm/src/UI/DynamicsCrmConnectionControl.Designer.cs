namespace TelriTor.Crm.UI
{
    partial class DynamicsCrmConnectionControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicsCrmConnectionControl));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.lblApiType = new System.Windows.Forms.Label();
            this.cmbApiType = new System.Windows.Forms.ComboBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlOrganization = new System.Windows.Forms.Panel();
            this.cmbOrgName = new System.Windows.Forms.ComboBox();
            this.btnRefreshOrgs = new System.Windows.Forms.Button();
            this.txtOrganizationId = new System.Windows.Forms.Label();
            this.lblOrgName = new System.Windows.Forms.Label();
            this.lblOrgServiceUrl = new System.Windows.Forms.Label();
            this.chkOrgInfo = new System.Windows.Forms.CheckBox();
            this.lnkOrgUrlHelp = new System.Windows.Forms.LinkLabel();
            this.txtOrgServiceUrl = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.pnlCredentials = new System.Windows.Forms.Panel();
            this.linkRdAccess = new System.Windows.Forms.LinkLabel();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtDomain = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.lblPwd = new System.Windows.Forms.Label();
            this.txtUID = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.txtPWD = new System.Windows.Forms.TextBox();
            this.txtClientSecret = new System.Windows.Forms.TextBox();
            this.txtClientID = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.txtTimeoutSec = new System.Windows.Forms.NumericUpDown();
            this.chkUseIntegratedAuth = new System.Windows.Forms.CheckBox();
            this.pnlDiscovery = new System.Windows.Forms.Panel();
            this.chkDiscoMan = new System.Windows.Forms.CheckBox();
            this.txtDiscoUrl = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblDiscoUrl = new System.Windows.Forms.Label();
            this.lnkDiscoUrlHelp = new System.Windows.Forms.LinkLabel();
            this.pnlAutoMode = new System.Windows.Forms.Panel();
            this.lblRegion = new System.Windows.Forms.Label();
            this.cmbRegion = new System.Windows.Forms.ComboBox();
            this.pnlServer = new System.Windows.Forms.Panel();
            this.chkDatabaseUseSSL = new System.Windows.Forms.CheckBox();
            this.txtDBPort = new System.Windows.Forms.NumericUpDown();
            this.lblServer = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtDBServer = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblAuthType = new System.Windows.Forms.Label();
            this.cmbAuthType = new System.Windows.Forms.ComboBox();
            this.tabProxy = new System.Windows.Forms.TabPage();
            this._proxyControl = new TelriTor.Common.UI.Controls.ProxySettings();
            this.tabRetry = new System.Windows.Forms.TabPage();
            this._retryControl = new TelriTor.Common.UI.Controls.RetrySettingsControl();
            this.tabAdvanced = new System.Windows.Forms.TabPage();
            this.txtTokenUrl = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblTokenUrl = new System.Windows.Forms.Label();
            this.chkLoadExtended = new System.Windows.Forms.CheckBox();
            this._toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlOrganization.SuspendLayout();
            this.pnlCredentials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeoutSec)).BeginInit();
            this.pnlDiscovery.SuspendLayout();
            this.pnlAutoMode.SuspendLayout();
            this.pnlServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDBPort)).BeginInit();
            this.tabProxy.SuspendLayout();
            this.tabRetry.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabProxy);
            this.tabControl1.Controls.Add(this.tabRetry);
            this.tabControl1.Controls.Add(this.tabAdvanced);
            this.tabControl1.Location = new System.Drawing.Point(5, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(654, 387);
            this.tabControl1.TabIndex = 38;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.lblApiType);
            this.tabGeneral.Controls.Add(this.cmbApiType);
            this.tabGeneral.Controls.Add(this.pnlMain);
            this.tabGeneral.Controls.Add(this.lblAuthType);
            this.tabGeneral.Controls.Add(this.cmbAuthType);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(646, 361);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // lblApiType
            // 
            this.lblApiType.AutoSize = true;
            this.lblApiType.Location = new System.Drawing.Point(309, 11);
            this.lblApiType.Name = "lblApiType";
            this.lblApiType.Size = new System.Drawing.Size(65, 13);
            this.lblApiType.TabIndex = 74;
            this.lblApiType.Text = "API Type";
            this.lblApiType.Visible = false;
            // 
            // cmbApiType
            // 
            this.cmbApiType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApiType.DropDownWidth = 350;
            this.cmbApiType.FormattingEnabled = true;
            this.cmbApiType.Location = new System.Drawing.Point(380, 8);
            this.cmbApiType.Name = "cmbApiType";
            this.cmbApiType.Size = new System.Drawing.Size(141, 21);
            this.cmbApiType.TabIndex = 73;
            this.cmbApiType.Visible = false;
            this.cmbApiType.SelectedIndexChanged += new System.EventHandler(this.cmbApiType_SelectedIndexChanged);
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Controls.Add(this.pnlOrganization);
            this.pnlMain.Controls.Add(this.pnlCredentials);
            this.pnlMain.Controls.Add(this.lblTimeout);
            this.pnlMain.Controls.Add(this.txtTimeoutSec);
            this.pnlMain.Controls.Add(this.chkUseIntegratedAuth);
            this.pnlMain.Controls.Add(this.pnlDiscovery);
            this.pnlMain.Controls.Add(this.pnlAutoMode);
            this.pnlMain.Controls.Add(this.pnlServer);
            this.pnlMain.Location = new System.Drawing.Point(4, 35);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(640, 313);
            this.pnlMain.TabIndex = 72;
            // 
            // pnlOrganization
            // 
            this.pnlOrganization.Controls.Add(this.cmbOrgName);
            this.pnlOrganization.Controls.Add(this.btnRefreshOrgs);
            this.pnlOrganization.Controls.Add(this.txtOrganizationId);
            this.pnlOrganization.Controls.Add(this.lblOrgName);
            this.pnlOrganization.Controls.Add(this.lblOrgServiceUrl);
            this.pnlOrganization.Controls.Add(this.chkOrgInfo);
            this.pnlOrganization.Controls.Add(this.lnkOrgUrlHelp);
            this.pnlOrganization.Controls.Add(this.txtOrgServiceUrl);
            this.pnlOrganization.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOrganization.Location = new System.Drawing.Point(0, 222);
            this.pnlOrganization.Name = "pnlOrganization";
            this.pnlOrganization.Size = new System.Drawing.Size(640, 58);
            this.pnlOrganization.TabIndex = 73;
            // 
            // cmbOrgName
            // 
            this.cmbOrgName.FormattingEnabled = true;
            this.cmbOrgName.Location = new System.Drawing.Point(128, 6);
            this.cmbOrgName.Name = "cmbOrgName";
            this.cmbOrgName.Size = new System.Drawing.Size(210, 21);
            this.cmbOrgName.TabIndex = 77;
            this.cmbOrgName.DropDown += new System.EventHandler(this.cmbOrgName_DropDown);
            this.cmbOrgName.SelectedIndexChanged += new System.EventHandler(this.cmbOrgName_SelectedIndexChanged);
            this.cmbOrgName.TextChanged += new System.EventHandler(this.cmbOrgName_TextChanged);
            // 
            // btnRefreshOrgs
            // 
            this.btnRefreshOrgs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefreshOrgs.Location = new System.Drawing.Point(344, 6);
            this.btnRefreshOrgs.Name = "btnRefreshOrgs";
            this.btnRefreshOrgs.Size = new System.Drawing.Size(24, 21);
            this.btnRefreshOrgs.TabIndex = 76;
            this.btnRefreshOrgs.UseVisualStyleBackColor = true;
            this.btnRefreshOrgs.Click += new System.EventHandler(this.btnRefreshOrgs_Click);
            // 
            // txtOrganizationId
            // 
            this.txtOrganizationId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOrganizationId.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtOrganizationId.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            this.txtOrganizationId.Location = new System.Drawing.Point(377, 5);
            this.txtOrganizationId.Name = "txtOrganizationId";
            this.txtOrganizationId.Padding = new System.Windows.Forms.Padding(2);
            this.txtOrganizationId.Size = new System.Drawing.Size(246, 22);
            this.txtOrganizationId.TabIndex = 75;
            // 
            // lblOrgName
            // 
            this.lblOrgName.AutoSize = true;
            this.lblOrgName.Location = new System.Drawing.Point(9, 11);
            this.lblOrgName.Name = "lblOrgName";
            this.lblOrgName.Size = new System.Drawing.Size(69, 13);
            this.lblOrgName.TabIndex = 69;
            this.lblOrgName.Text = "Organization";
            // 
            // lblOrgServiceUrl
            // 
            this.lblOrgServiceUrl.AutoSize = true;
            this.lblOrgServiceUrl.Location = new System.Drawing.Point(9, 35);
            this.lblOrgServiceUrl.Name = "lblOrgServiceUrl";
            this.lblOrgServiceUrl.Size = new System.Drawing.Size(82, 13);
            this.lblOrgServiceUrl.TabIndex = 72;
            this.lblOrgServiceUrl.Text = "Service URL";
            // 
            // chkOrgInfo
            // 
            this.chkOrgInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkOrgInfo.AutoSize = true;
            this.chkOrgInfo.Location = new System.Drawing.Point(565, 35);
            this.chkOrgInfo.Name = "chkOrgInfo";
            this.chkOrgInfo.Size = new System.Drawing.Size(74, 17);
            this.chkOrgInfo.TabIndex = 74;
            this.chkOrgInfo.Text = "Override";
            this.chkOrgInfo.UseVisualStyleBackColor = true;
            this.chkOrgInfo.CheckedChanged += new System.EventHandler(this.chkOrgInfo_CheckedChanged);
            // 
            // lnkOrgUrlHelp
            // 
            this.lnkOrgUrlHelp.AutoSize = true;
            this.lnkOrgUrlHelp.Location = new System.Drawing.Point(93, 35);
            this.lnkOrgUrlHelp.Name = "lnkOrgUrlHelp";
            this.lnkOrgUrlHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkOrgUrlHelp.TabIndex = 70;
            this.lnkOrgUrlHelp.TabStop = true;
            this.lnkOrgUrlHelp.Text = "?";
            this._toolTip1.SetToolTip(this.lnkOrgUrlHelp, resources.GetString("lnkOrgUrlHelp.ToolTip"));
            this.lnkOrgUrlHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOrgUrlHelp_LinkClicked);
            // 
            // txtOrgServiceUrl
            // 
            this.txtOrgServiceUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOrgServiceUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtOrgServiceUrl.ForeColor = System.Drawing.Color.Maroon;
            this.txtOrgServiceUrl.Location = new System.Drawing.Point(128, 32);
            this.txtOrgServiceUrl.Name = "txtOrgServiceUrl";
            this.txtOrgServiceUrl.Size = new System.Drawing.Size(423, 20);
            this.txtOrgServiceUrl.TabIndex = 73;
            this.txtOrgServiceUrl.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtOrgServiceUrl.WaterMarkText = "Organization service URL (built automatically unless overridden)";
            // 
            // pnlCredentials
            // 
            this.pnlCredentials.Controls.Add(this.linkRdAccess);
            this.pnlCredentials.Controls.Add(this.lblDomain);
            this.pnlCredentials.Controls.Add(this.txtDomain);
            this.pnlCredentials.Controls.Add(this.lblLogin);
            this.pnlCredentials.Controls.Add(this.lblPwd);
            this.pnlCredentials.Controls.Add(this.txtUID);
            this.pnlCredentials.Controls.Add(this.txtPWD);
            this.pnlCredentials.Controls.Add(this.txtClientSecret);
            this.pnlCredentials.Controls.Add(this.txtClientID);
            this.pnlCredentials.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCredentials.Location = new System.Drawing.Point(0, 142);
            this.pnlCredentials.Name = "pnlCredentials";
            this.pnlCredentials.Size = new System.Drawing.Size(640, 80);
            this.pnlCredentials.TabIndex = 40;
            // 
            // linkRdAccess
            // 
            this.linkRdAccess.AutoSize = true;
            this.linkRdAccess.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.linkRdAccess.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.linkRdAccess.Location = new System.Drawing.Point(432, 3);
            this.linkRdAccess.Name = "linkRdAccess";
            this.linkRdAccess.Padding = new System.Windows.Forms.Padding(2);
            this.linkRdAccess.Size = new System.Drawing.Size(90, 19);
            this.linkRdAccess.TabIndex = 43;
            this.linkRdAccess.TabStop = true;
            this.linkRdAccess.Text = "Access rights";
            this.linkRdAccess.Visible = false;
            this.linkRdAccess.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRdAccess_LinkClicked);
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(9, 58);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDomain.TabIndex = 25;
            this.lblDomain.Text = "Domain";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(128, 55);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(298, 20);
            this.txtDomain.TabIndex = 26;
            this.txtDomain.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtDomain.WaterMarkText = null;
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Location = new System.Drawing.Point(9, 6);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(63, 13);
            this.lblLogin.TabIndex = 18;
            this.lblLogin.Text = "Username";
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Location = new System.Drawing.Point(9, 32);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(56, 13);
            this.lblPwd.TabIndex = 20;
            this.lblPwd.Text = "Password";
            // 
            // txtUID
            // 
            this.txtUID.Location = new System.Drawing.Point(128, 3);
            this.txtUID.Name = "txtUID";
            this.txtUID.Size = new System.Drawing.Size(298, 20);
            this.txtUID.TabIndex = 19;
            this.txtUID.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtUID.WaterMarkText = "Enter user name";
            // 
            // txtPWD
            // 
            this.txtPWD.Location = new System.Drawing.Point(128, 29);
            this.txtPWD.Name = "txtPWD";
            this.txtPWD.PasswordChar = '*';
            this.txtPWD.Size = new System.Drawing.Size(298, 20);
            this.txtPWD.TabIndex = 21;
            // 
            // txtClientSecret
            // 
            this.txtClientSecret.Location = new System.Drawing.Point(128, 29);
            this.txtClientSecret.Name = "txtClientSecret";
            this.txtClientSecret.PasswordChar = '*';
            this.txtClientSecret.Size = new System.Drawing.Size(298, 20);
            this.txtClientSecret.TabIndex = 28;
            // 
            // txtClientID
            // 
            this.txtClientID.Location = new System.Drawing.Point(128, 3);
            this.txtClientID.Name = "txtClientID";
            this.txtClientID.Size = new System.Drawing.Size(298, 20);
            this.txtClientID.TabIndex = 27;
            this.txtClientID.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtClientID.WaterMarkText = "Enter client id";
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(9, 286);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(99, 13);
            this.lblTimeout.TabIndex = 50;
            this.lblTimeout.Text = "Timeout (seconds)";
            // 
            // txtTimeoutSec
            // 
            this.txtTimeoutSec.Location = new System.Drawing.Point(128, 284);
            this.txtTimeoutSec.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.txtTimeoutSec.Name = "txtTimeoutSec";
            this.txtTimeoutSec.Size = new System.Drawing.Size(88, 20);
            this.txtTimeoutSec.TabIndex = 51;
            this.txtTimeoutSec.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            // 
            // chkUseIntegratedAuth
            // 
            this.chkUseIntegratedAuth.AutoSize = true;
            this.chkUseIntegratedAuth.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkUseIntegratedAuth.Location = new System.Drawing.Point(0, 115);
            this.chkUseIntegratedAuth.Margin = new System.Windows.Forms.Padding(0);
            this.chkUseIntegratedAuth.Name = "chkUseIntegratedAuth";
            this.chkUseIntegratedAuth.Padding = new System.Windows.Forms.Padding(12, 5, 0, 5);
            this.chkUseIntegratedAuth.Size = new System.Drawing.Size(640, 27);
            this.chkUseIntegratedAuth.TabIndex = 62;
            this.chkUseIntegratedAuth.Text = "Use Windows integrated authentication";
            this.chkUseIntegratedAuth.UseVisualStyleBackColor = true;
            this.chkUseIntegratedAuth.CheckedChanged += new System.EventHandler(this.More_ValueChanged);
            // 
            // pnlDiscovery
            // 
            this.pnlDiscovery.Controls.Add(this.chkDiscoMan);
            this.pnlDiscovery.Controls.Add(this.txtDiscoUrl);
            this.pnlDiscovery.Controls.Add(this.lblDiscoUrl);
            this.pnlDiscovery.Controls.Add(this.lnkDiscoUrlHelp);
            this.pnlDiscovery.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiscovery.Location = new System.Drawing.Point(0, 82);
            this.pnlDiscovery.Name = "pnlDiscovery";
            this.pnlDiscovery.Size = new System.Drawing.Size(640, 33);
            this.pnlDiscovery.TabIndex = 73;
            // 
            // chkDiscoMan
            // 
            this.chkDiscoMan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDiscoMan.AutoSize = true;
            this.chkDiscoMan.Location = new System.Drawing.Point(565, 9);
            this.chkDiscoMan.Name = "chkDiscoMan";
            this.chkDiscoMan.Size = new System.Drawing.Size(74, 17);
            this.chkDiscoMan.TabIndex = 76;
            this.chkDiscoMan.Text = "Override";
            this.chkDiscoMan.UseVisualStyleBackColor = true;
            this.chkDiscoMan.CheckedChanged += new System.EventHandler(this.chkDiscoMan_CheckedChanged);
            // 
            // txtDiscoUrl
            // 
            this.txtDiscoUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiscoUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtDiscoUrl.ForeColor = System.Drawing.Color.Maroon;
            this.txtDiscoUrl.Location = new System.Drawing.Point(128, 6);
            this.txtDiscoUrl.Name = "txtDiscoUrl";
            this.txtDiscoUrl.Size = new System.Drawing.Size(423, 20);
            this.txtDiscoUrl.TabIndex = 75;
            this.txtDiscoUrl.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtDiscoUrl.WaterMarkText = "Discovery service URL (built automatically unless overridden)";
            // 
            // lblDiscoUrl
            // 
            this.lblDiscoUrl.AutoSize = true;
            this.lblDiscoUrl.Location = new System.Drawing.Point(9, 9);
            this.lblDiscoUrl.Name = "lblDiscoUrl";
            this.lblDiscoUrl.Size = new System.Drawing.Size(73, 13);
            this.lblDiscoUrl.TabIndex = 65;
            this.lblDiscoUrl.Text = "Discovery URL";
            // 
            // lnkDiscoUrlHelp
            // 
            this.lnkDiscoUrlHelp.AutoSize = true;
            this.lnkDiscoUrlHelp.Location = new System.Drawing.Point(88, 9);
            this.lnkDiscoUrlHelp.Name = "lnkDiscoUrlHelp";
            this.lnkDiscoUrlHelp.Size = new System.Drawing.Size(19, 13);
            this.lnkDiscoUrlHelp.TabIndex = 66;
            this.lnkDiscoUrlHelp.TabStop = true;
            this.lnkDiscoUrlHelp.Text = "?";
            this._toolTip1.SetToolTip(this.lnkDiscoUrlHelp, resources.GetString("lnkDiscoUrlHelp.ToolTip"));
            this.lnkDiscoUrlHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDiscoUrlHelp_LinkClicked);
            // 
            // pnlAutoMode
            // 
            this.pnlAutoMode.Controls.Add(this.lblRegion);
            this.pnlAutoMode.Controls.Add(this.cmbRegion);
            this.pnlAutoMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAutoMode.Location = new System.Drawing.Point(0, 51);
            this.pnlAutoMode.Name = "pnlAutoMode";
            this.pnlAutoMode.Size = new System.Drawing.Size(640, 31);
            this.pnlAutoMode.TabIndex = 73;
            // 
            // lblRegion
            // 
            this.lblRegion.AutoSize = true;
            this.lblRegion.Location = new System.Drawing.Point(9, 8);
            this.lblRegion.Name = "lblRegion";
            this.lblRegion.Size = new System.Drawing.Size(77, 13);
            this.lblRegion.TabIndex = 63;
            this.lblRegion.Text = "Online Region";
            // 
            // cmbRegion
            // 
            this.cmbRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRegion.DropDownWidth = 380;
            this.cmbRegion.FormattingEnabled = true;
            this.cmbRegion.Location = new System.Drawing.Point(128, 5);
            this.cmbRegion.Name = "cmbRegion";
            this.cmbRegion.Size = new System.Drawing.Size(298, 21);
            this.cmbRegion.TabIndex = 62;
            this.cmbRegion.SelectedIndexChanged += new System.EventHandler(this.cmbRegion_SelectedIndexChanged);
            // 
            // pnlServer
            // 
            this.pnlServer.Controls.Add(this.chkDatabaseUseSSL);
            this.pnlServer.Controls.Add(this.txtDBPort);
            this.pnlServer.Controls.Add(this.lblServer);
            this.pnlServer.Controls.Add(this.lblPort);
            this.pnlServer.Controls.Add(this.txtDBServer);
            this.pnlServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlServer.Location = new System.Drawing.Point(0, 0);
            this.pnlServer.Name = "pnlServer";
            this.pnlServer.Size = new System.Drawing.Size(640, 51);
            this.pnlServer.TabIndex = 68;
            this.pnlServer.Visible = false;
            // 
            // chkDatabaseUseSSL
            // 
            this.chkDatabaseUseSSL.AutoSize = true;
            this.chkDatabaseUseSSL.Location = new System.Drawing.Point(128, 30);
            this.chkDatabaseUseSSL.Name = "chkDatabaseUseSSL";
            this.chkDatabaseUseSSL.Size = new System.Drawing.Size(114, 17);
            this.chkDatabaseUseSSL.TabIndex = 63;
            this.chkDatabaseUseSSL.Text = "Use SSL";
            this.chkDatabaseUseSSL.ThreeState = true;
            this.chkDatabaseUseSSL.UseVisualStyleBackColor = true;
            this.chkDatabaseUseSSL.CheckedChanged += new System.EventHandler(this.chkDatabaseUseSSL_CheckedChanged);
            // 
            // txtDBPort
            // 
            this.txtDBPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDBPort.Location = new System.Drawing.Point(553, 4);
            this.txtDBPort.Maximum = new decimal(new int[] {
            65534,
            0,
            0,
            0});
            this.txtDBPort.Name = "txtDBPort";
            this.txtDBPort.Size = new System.Drawing.Size(66, 20);
            this.txtDBPort.TabIndex = 52;
            this.txtDBPort.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.txtDBPort.ValueChanged += new System.EventHandler(this.txtDBPort_ValueChanged);
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 6);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(41, 13);
            this.lblServer.TabIndex = 18;
            this.lblServer.Text = "Server";
            // 
            // lblPort
            // 
            this.lblPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(518, 6);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 20;
            this.lblPort.Text = "Port";
            // 
            // txtDBServer
            // 
            this.txtDBServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDBServer.Location = new System.Drawing.Point(128, 3);
            this.txtDBServer.Name = "txtDBServer";
            this.txtDBServer.Size = new System.Drawing.Size(375, 20);
            this.txtDBServer.TabIndex = 19;
            this.txtDBServer.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtDBServer.WaterMarkText = "Enter server name";
            // 
            // lblAuthType
            // 
            this.lblAuthType.AutoSize = true;
            this.lblAuthType.Location = new System.Drawing.Point(15, 11);
            this.lblAuthType.Name = "lblAuthType";
            this.lblAuthType.Size = new System.Drawing.Size(105, 13);
            this.lblAuthType.TabIndex = 61;
            this.lblAuthType.Text = "Authentication Type";
            // 
            // cmbAuthType
            // 
            this.cmbAuthType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAuthType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAuthType.DropDownWidth = 320;
            this.cmbAuthType.FormattingEnabled = true;
            this.cmbAuthType.Location = new System.Drawing.Point(132, 8);
            this.cmbAuthType.Name = "cmbAuthType";
            this.cmbAuthType.Size = new System.Drawing.Size(491, 21);
            this.cmbAuthType.TabIndex = 60;
            this.cmbAuthType.SelectedIndexChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // tabProxy
            // 
            this.tabProxy.Controls.Add(this._proxyControl);
            this.tabProxy.Location = new System.Drawing.Point(4, 22);
            this.tabProxy.Name = "tabProxy";
            this.tabProxy.Padding = new System.Windows.Forms.Padding(3);
            this.tabProxy.Size = new System.Drawing.Size(646, 361);
            this.tabProxy.TabIndex = 1;
            this.tabProxy.Text = "Proxy";
            this.tabProxy.UseVisualStyleBackColor = true;
            // 
            // _proxyControl
            // 
            this._proxyControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._proxyControl.Location = new System.Drawing.Point(3, 3);
            this._proxyControl.Name = "_proxyControl";
            this._proxyControl.Size = new System.Drawing.Size(640, 355);
            this._proxyControl.TabIndex = 39;
            // 
            // tabRetry
            // 
            this.tabRetry.Controls.Add(this._retryControl);
            this.tabRetry.Location = new System.Drawing.Point(4, 22);
            this.tabRetry.Name = "tabRetry";
            this.tabRetry.Padding = new System.Windows.Forms.Padding(3);
            this.tabRetry.Size = new System.Drawing.Size(646, 361);
            this.tabRetry.TabIndex = 2;
            this.tabRetry.Text = "Retry Settings";
            this.tabRetry.UseVisualStyleBackColor = true;
            // 
            // _retryControl
            // 
            this._retryControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._retryControl.Location = new System.Drawing.Point(3, 3);
            this._retryControl.Name = "_retryControl";
            this._retryControl.Size = new System.Drawing.Size(640, 355);
            this._retryControl.TabIndex = 0;
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.Add(this.txtTokenUrl);
            this.tabAdvanced.Controls.Add(this.lblTokenUrl);
            this.tabAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdvanced.Size = new System.Drawing.Size(646, 361);
            this.tabAdvanced.TabIndex = 3;
            this.tabAdvanced.Text = "Advanced";
            this.tabAdvanced.UseVisualStyleBackColor = true;
            // 
            // txtTokenUrl
            // 
            this.txtTokenUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTokenUrl.Location = new System.Drawing.Point(134, 19);
            this.txtTokenUrl.Name = "txtTokenUrl";
            this.txtTokenUrl.Size = new System.Drawing.Size(423, 20);
            this.txtTokenUrl.TabIndex = 77;
            this.txtTokenUrl.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtTokenUrl.WaterMarkText = "OAuth token URL (leave blank to use the default)";
            // 
            // lblTokenUrl
            // 
            this.lblTokenUrl.AutoSize = true;
            this.lblTokenUrl.Location = new System.Drawing.Point(15, 22);
            this.lblTokenUrl.Name = "lblTokenUrl";
            this.lblTokenUrl.Size = new System.Drawing.Size(104, 13);
            this.lblTokenUrl.TabIndex = 76;
            this.lblTokenUrl.Text = "OAuth Token URL";
            // 
            // chkLoadExtended
            // 
            this.chkLoadExtended.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkLoadExtended.AutoSize = true;
            this.chkLoadExtended.Location = new System.Drawing.Point(18, 393);
            this.chkLoadExtended.Name = "chkLoadExtended";
            this.chkLoadExtended.Size = new System.Drawing.Size(311, 17);
            this.chkLoadExtended.TabIndex = 41;
            this.chkLoadExtended.Text = "Load common attributes";
            this.chkLoadExtended.UseVisualStyleBackColor = true;
            this.chkLoadExtended.Visible = false;
            // 
            // _toolTip1
            // 
            this._toolTip1.AutoPopDelay = 50000;
            this._toolTip1.InitialDelay = 500;
            this._toolTip1.ReshowDelay = 100;
            // 
            // DynamicsCrmConnectionControl
            // 
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.chkLoadExtended);
            this.Name = "DynamicsCrmConnectionControl";
            this.Size = new System.Drawing.Size(667, 433);
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlOrganization.ResumeLayout(false);
            this.pnlOrganization.PerformLayout();
            this.pnlCredentials.ResumeLayout(false);
            this.pnlCredentials.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeoutSec)).EndInit();
            this.pnlDiscovery.ResumeLayout(false);
            this.pnlDiscovery.PerformLayout();
            this.pnlAutoMode.ResumeLayout(false);
            this.pnlAutoMode.PerformLayout();
            this.pnlServer.ResumeLayout(false);
            this.pnlServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDBPort)).EndInit();
            this.tabProxy.ResumeLayout(false);
            this.tabRetry.ResumeLayout(false);
            this.tabAdvanced.ResumeLayout(false);
            this.tabAdvanced.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabProxy;
        private TelriTor.Common.UI.Controls.ProxySettings _proxyControl;
        private System.Windows.Forms.Panel pnlCredentials;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.TextBox txtPWD;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtUID;
        private System.Windows.Forms.CheckBox chkLoadExtended;
        private System.Windows.Forms.NumericUpDown txtTimeoutSec;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.Label lblDomain;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtDomain;
        private System.Windows.Forms.Label lblAuthType;
        private System.Windows.Forms.ComboBox cmbAuthType;
        private System.Windows.Forms.CheckBox chkUseIntegratedAuth;
        private System.Windows.Forms.LinkLabel lnkDiscoUrlHelp;
        private System.Windows.Forms.Label lblDiscoUrl;
        private System.Windows.Forms.Panel pnlServer;
        private System.Windows.Forms.CheckBox chkDatabaseUseSSL;
        private System.Windows.Forms.NumericUpDown txtDBPort;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Label lblPort;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtDBServer;
        private System.Windows.Forms.LinkLabel lnkOrgUrlHelp;
        private System.Windows.Forms.Label lblOrgName;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlOrganization;
        private System.Windows.Forms.Panel pnlDiscovery;
        private System.Windows.Forms.CheckBox chkOrgInfo;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtOrgServiceUrl;
        private System.Windows.Forms.Label lblOrgServiceUrl;
        private System.Windows.Forms.Panel pnlAutoMode;
        private System.Windows.Forms.Label lblRegion;
        private System.Windows.Forms.ComboBox cmbRegion;
        private System.Windows.Forms.CheckBox chkDiscoMan;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtDiscoUrl;
        private System.Windows.Forms.Label txtOrganizationId;
        private System.Windows.Forms.Button btnRefreshOrgs;
        private System.Windows.Forms.ToolTip _toolTip1;
        private System.Windows.Forms.ComboBox cmbOrgName;
        private System.Windows.Forms.TabPage tabRetry;
        private TelriTor.Common.UI.Controls.RetrySettingsControl _retryControl;
        private System.Windows.Forms.Label lblApiType;
        private System.Windows.Forms.ComboBox cmbApiType;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtClientID;
        private System.Windows.Forms.TextBox txtClientSecret;
        private System.Windows.Forms.LinkLabel linkRdAccess;
        private System.Windows.Forms.TabPage tabAdvanced;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtTokenUrl;
        private System.Windows.Forms.Label lblTokenUrl;
    }
}
