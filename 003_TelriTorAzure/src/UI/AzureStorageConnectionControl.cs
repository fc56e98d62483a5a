/*
 * A WinForms user control that edits an AzureStorageConnection in place. LoadUI copies the
 * connection's fields into the controls and keeps a reference to it, ValidateUI checks the fields
 * required by the chosen mode, and SaveUI writes the controls back into that same object along
 * with the timeout and proxy settings. Three radio buttons pick emulator, account credentials or
 * SAS, and RefreshUI enables the matching panel and toggles the Set Endpoints button. The _loading
 * flag keeps ValueChanged quiet while the constructor or LoadUI fills controls, and LoadUI must
 * run before SaveUI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Azure.Storage;

namespace TelriTor.Azure.UI
{
    public class AzureStorageConnectionControl : UserControl
    {
        /// <summary>
        /// True while controls are being filled in code; OnValueChanged and txtSasUrl_TextChanged
        /// check it so those fills raise no ValueChanged.
        /// </summary>
        private bool _loading = false;
        /// <summary>
        /// Set by LoadUI and modified by SaveUI; it stays null until LoadUI runs, and SaveUI
        /// dereferences it.
        /// </summary>
        TelriTor.Azure.Storage.AzureStorageConnection _connection;

        public event EventHandler ValueChanged;

        /// <summary>
        /// Raised from RefreshUI; it returns without raising while _loading is set or when nobody
        /// has subscribed.
        /// </summary>
        private void OnValueChanged()
        {
            if (_loading) return;
            if (ValueChanged == null) return;

            ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// _loading stays true across InitializeComponent and InitUI, so construction raises no
        /// ValueChanged.
        /// </summary>
        public AzureStorageConnectionControl()
        {
            _loading = true;
            InitializeComponent();
            InitUI();
            _loading = false;
        }

        private void InitUI()
        {
            HookupEvents();
        }

        /// <summary>
        /// All three radio buttons share one handler; checking one unchecks the previous one, so a
        /// single click fires it twice and refreshes twice.
        /// </summary>
        private void HookupEvents()
        {
            rbUseAzure.CheckedChanged += chkDevelopmentAccount_CheckedChanged;
            rbUseDev.CheckedChanged += chkDevelopmentAccount_CheckedChanged;
            rbUseSas.CheckedChanged += chkDevelopmentAccount_CheckedChanged;
        }

        /// <summary>
        /// Exceptions from RefreshUI, including any thrown by ValueChanged subscribers, are
        /// swallowed here.
        /// </summary>
        private void chkDevelopmentAccount_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshUI();
            }
            catch { }
        }

        /// <summary>
        /// isValid only ever goes from true to false. Each failing check overwrites msg, so when
        /// several fail, only the last message is returned.
        /// </summary>
        public bool ValidateUI(out string msg)
        {
            bool isValid = true;
            msg = String.Empty;
            // Account name and key are required only in credentials mode.
            if (rbUseAzure.Checked && String.IsNullOrEmpty(txtStorageAccount.Text))
                msg = SetErrorAndFlag("Please enter storage account name.", out isValid);
            if (rbUseAzure.Checked && String.IsNullOrEmpty(txtAccountKey.Text))
                msg = SetErrorAndFlag("Please enter storage account key.", out isValid);

            if (rbUseSas.Checked && String.IsNullOrEmpty(txtSasUrl.Text))
                msg = SetErrorAndFlag("Please enter Sas URL or Token.", out isValid);

            // A SAS value that is not a URI, such as a bare token, needs all three custom
            // endpoints; this is the same test NeedCustomEndpoint makes.
            if (rbUseSas.Checked && !String.IsNullOrEmpty(txtSasUrl.Text) && !txtSasUrl.Text.IsUri())
            {
                if (String.IsNullOrEmpty(txtCustBlobEndPoint.Text)
                    || String.IsNullOrEmpty(txtCustQueueEndPoint.Text)
                    || String.IsNullOrEmpty(txtCustTableEndPoint.Text))
                {
                    msg = SetErrorAndFlag("Please enter Custom Endpoints on Advanced Tab or Click [Set Endpoints] (next to SAS)",out isValid);
                }
            }

            return isValid;
        }

        public AzureStorageConnection InnerConnection { get { return _connection; } }

        /// <summary>
        /// Writes into the object returned by InnerConnection, so the instance passed to LoadUI is
        /// the one that changes; it does not call ValidateUI and returns true.
        /// </summary>
        public bool SaveUI()
        {
            var conn = InnerConnection;

            conn.UseDevelopmentStorage = rbUseDev.Checked;
            conn.AccountKey = txtAccountKey.Text;
            conn.AccountName = txtStorageAccount.Text;
            conn.UseSecureConnection = chkUseSecureConnection.Checked;

            // SAS mode blanks name and key and credentials mode blanks the signature; emulator
            // mode leaves SharedAccessSignature untouched while still copying name and key from
            // the text boxes.
            if (rbUseSas.Checked)
            {
                conn.SharedAccessSignature = txtSasUrl.Text;
                conn.AccountName = "";
                conn.AccountKey = "";
            }
            else if (!rbUseDev.Checked)
            {
                conn.SharedAccessSignature = "";
            }

            // This opens the account-name prompt in the middle of saving; if it is cancelled, the
            // text boxes are unchanged and any blank endpoints are saved blank.
            if (NeedCustomEndpoint()) {
                btnGenerateEndpoints_Click(null, null);  // Always set it just before Save
            }

            conn.CustomBlobEndPoint = txtCustBlobEndPoint.Text;
            conn.CustomQueueEndPoint = txtCustQueueEndPoint.Text;
            conn.CustomTableEndPoint = txtCustTableEndPoint.Text;
            conn.DevelopmentStorageProxyUri = txtDevProxyURL.Text;

            // Timeout options are written into conn itself, while the proxy control saves without
            // being given conn.
            this.timeoutOptions1.SaveOptions(conn);
            this.proxySettings1.SaveSettings();

            return true;
        }

        /// <summary>
        /// True only in SAS mode, with a non-URI value, while at least one custom endpoint is
        /// empty.
        /// </summary>
        private bool NeedCustomEndpoint() {
            return rbUseSas.Checked && !txtSasUrl.Text.IsUri() && IsAnyCustomEndpointNotSet();
        }

        private bool IsAnyCustomEndpointNotSet() {
            return String.IsNullOrEmpty(txtCustBlobEndPoint.Text)
                   || String.IsNullOrEmpty(txtCustQueueEndPoint.Text)
                   || String.IsNullOrEmpty(txtCustTableEndPoint.Text);
        }


        /// <summary>
        /// _loading stays true until after RefreshUI, so the radio and text assignments below raise
        /// no ValueChanged.
        /// </summary>
        public bool LoadUI(AzureStorageConnection conn)
        {
            _connection = conn;
            _loading = true;
            
            // Order matters: dev is set, credentials becomes its opposite, then SAS wins if a
            // signature exists. With UseDevelopmentStorage false and a non-empty signature,
            // rbUseAzure is checked first and then unchecked when rbUseSas is checked.
            rbUseDev.Checked = conn.UseDevelopmentStorage;
            rbUseAzure.Checked = !rbUseDev.Checked;
            rbUseSas.Checked = !conn.UseDevelopmentStorage && !String.IsNullOrEmpty(conn.SharedAccessSignature);
            
            txtAccountKey.Text = conn.AccountKey;
            txtStorageAccount.Text = conn.AccountName;
            chkUseSecureConnection.Checked = conn.UseSecureConnection;

            txtSasUrl.Text = conn.SharedAccessSignature;

            txtCustBlobEndPoint.Text = conn.CustomBlobEndPoint;
            txtCustQueueEndPoint.Text = conn.CustomQueueEndPoint;
            txtCustTableEndPoint.Text = conn.CustomTableEndPoint;
            txtDevProxyURL.Text = conn.DevelopmentStorageProxyUri;

            this.timeoutOptions1.LoadOptions(conn);
            proxySettings1.LoadSettings(conn.Proxy);

            RefreshUI();
            _loading = false;
            return true;
        }

        /// <summary>
        /// In emulator mode both panels are disabled; the Set Endpoints button is shown for a
        /// non-empty SAS value that does not parse as a URI.
        /// </summary>
        private void RefreshUI()
        {
            pnlUseAzure.Enabled = rbUseAzure.Checked;
            pnlSas.Enabled = rbUseSas.Checked;

            btnGenerateEndpoints.Visible = (rbUseSas.Checked
                                            && !String.IsNullOrEmpty(txtSasUrl.Text)
                                            && !txtSasUrl.Text.IsUri());

            OnValueChanged();
        }

        /// <summary>
        /// The link target is read from the label's Tag, set in InitializeComponent.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink((string)this.linkLabel1.Tag);
            }
            catch { }
        }

        /// <summary>
        /// Clears the flag and returns msg unchanged, so ValidateUI can record the message and mark
        /// failure in one assignment.
        /// </summary>
        public string SetErrorAndFlag(string msg, out bool successFlag)
        {
            successFlag = false;
            return msg; 
        }

        private void linkSas_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenUrl("https://docs.microsoft.com/en-us/azure/storage/common/storage-sas-overview");
            }
            catch { }
        }

        /// <summary>
        /// Runs from the button and from SaveUI with null arguments. The prompt is prefilled with
        /// the account name, and the confirmed value feeds the three static endpoint builders;
        /// cancel leaves the boxes alone and exceptions are swallowed.
        /// </summary>
        private void btnGenerateEndpoints_Click(object sender, EventArgs e)
        {
            try
            {
                object data;
                if (UIHelper.ShowInputSingle("Enter storage account name to set default Endpoints (or go to Advanced Tab).",
                        "Account Name", txtStorageAccount.Text, out data))
                {
                    txtCustBlobEndPoint.Text = AzureStorageConnection.GetCustomEndpointForBlob(data.ToString());
                    txtCustTableEndPoint.Text = AzureStorageConnection.GetCustomEndpointForTable(data.ToString());
                    txtCustQueueEndPoint.Text = AzureStorageConnection.GetCustomEndpointForQueue(data.ToString());
                }
            }
            catch { }
        }

        /// <summary>
        /// Guarded by _loading because LoadUI assigns txtSasUrl.Text.
        /// </summary>
        private void txtSasUrl_TextChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            try
            {
                RefreshUI();
            }
            catch (Exception) { }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container when disposing, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three tabs: General holds the mode radios, the credential and SAS panels and the
        /// timeout options; Advanced holds the custom endpoints and the dev proxy URL; Proxy holds
        /// the proxy settings. rbUseDev starts checked before HookupEvents attaches handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtStorageAccount = new System.Windows.Forms.TextBox();
            this.txtAccountKey = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbUseDev = new System.Windows.Forms.RadioButton();
            this.rbUseAzure = new System.Windows.Forms.RadioButton();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pnlUseAzure = new System.Windows.Forms.Panel();
            this.chkUseSecureConnection = new System.Windows.Forms.CheckBox();
            this.timeoutOptions1 = new TelriTor.Common.UI.Controls.TimeoutOptions();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbUseSas = new System.Windows.Forms.RadioButton();
            this.txtSasUrl = new System.Windows.Forms.TextBox();
            this.pnlSas = new System.Windows.Forms.Panel();
            this.btnGenerateEndpoints = new System.Windows.Forms.Button();
            this.linkSas = new System.Windows.Forms.LinkLabel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCustBlobEndPoint = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.txtDevProxyURL = new System.Windows.Forms.TextBox();
            this.txtCustQueueEndPoint = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.txtCustTableEndPoint = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.proxySettings1 = new TelriTor.Common.UI.Controls.ProxySettings();
            this.infoPanel1 = new TelriTor.Common.UI.Controls.InfoPanel();
            this.pnlUseAzure.SuspendLayout();
            this.pnlSas.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Storage Account";
            // 
            // txtStorageAccount
            // 
            this.txtStorageAccount.Location = new System.Drawing.Point(106, 7);
            this.txtStorageAccount.Name = "txtStorageAccount";
            this.txtStorageAccount.Size = new System.Drawing.Size(244, 20);
            this.txtStorageAccount.TabIndex = 1;
            // 
            // txtAccountKey
            // 
            this.txtAccountKey.Location = new System.Drawing.Point(106, 33);
            this.txtAccountKey.Name = "txtAccountKey";
            this.txtAccountKey.PasswordChar = '*';
            this.txtAccountKey.Size = new System.Drawing.Size(244, 20);
            this.txtAccountKey.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Account Key";
            // 
            // rbUseDev
            // 
            this.rbUseDev.AutoSize = true;
            this.rbUseDev.Checked = true;
            this.rbUseDev.Location = new System.Drawing.Point(6, 6);
            this.rbUseDev.Name = "rbUseDev";
            this.rbUseDev.Size = new System.Drawing.Size(219, 17);
            this.rbUseDev.TabIndex = 7;
            this.rbUseDev.TabStop = true;
            this.rbUseDev.Text = "Use the Microsoft Azure storage emulator";
            this.rbUseDev.UseVisualStyleBackColor = true;
            // 
            // rbUseAzure
            // 
            this.rbUseAzure.AutoSize = true;
            this.rbUseAzure.Location = new System.Drawing.Point(6, 30);
            this.rbUseAzure.Name = "rbUseAzure";
            this.rbUseAzure.Size = new System.Drawing.Size(178, 17);
            this.rbUseAzure.TabIndex = 7;
            this.rbUseAzure.Text = "Use storage account credentials";
            this.rbUseAzure.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(248, 8);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(68, 13);
            this.linkLabel1.TabIndex = 8;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Tag = "http://msdn.microsoft.com/en-us/library/azure/hh403989.aspx";
            this.linkLabel1.Text = "What is this?";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pnlUseAzure
            // 
            this.pnlUseAzure.Controls.Add(this.chkUseSecureConnection);
            this.pnlUseAzure.Controls.Add(this.label1);
            this.pnlUseAzure.Controls.Add(this.txtStorageAccount);
            this.pnlUseAzure.Controls.Add(this.label2);
            this.pnlUseAzure.Controls.Add(this.txtAccountKey);
            this.pnlUseAzure.Location = new System.Drawing.Point(21, 52);
            this.pnlUseAzure.Name = "pnlUseAzure";
            this.pnlUseAzure.Size = new System.Drawing.Size(458, 80);
            this.pnlUseAzure.TabIndex = 9;
            // 
            // chkUseSecureConnection
            // 
            this.chkUseSecureConnection.AutoSize = true;
            this.chkUseSecureConnection.Location = new System.Drawing.Point(106, 58);
            this.chkUseSecureConnection.Name = "chkUseSecureConnection";
            this.chkUseSecureConnection.Size = new System.Drawing.Size(183, 17);
            this.chkUseSecureConnection.TabIndex = 10;
            this.chkUseSecureConnection.Text = "Secure connection (Use HTTPS)";
            this.chkUseSecureConnection.UseVisualStyleBackColor = true;
            // 
            // timeoutOptions1
            // 
            this.timeoutOptions1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.timeoutOptions1.Location = new System.Drawing.Point(5, 206);
            this.timeoutOptions1.MaxParallelThreads = 0;
            this.timeoutOptions1.MaxRetryCount = 0;
            this.timeoutOptions1.Name = "timeoutOptions1";
            this.timeoutOptions1.RetryInterval = 3;
            this.timeoutOptions1.Size = new System.Drawing.Size(477, 157);
            this.timeoutOptions1.TabIndex = 10;
            this.timeoutOptions1.Timeout = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(11, 191);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(468, 7);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            // 
            // rbUseSas
            // 
            this.rbUseSas.AutoSize = true;
            this.rbUseSas.Location = new System.Drawing.Point(6, 138);
            this.rbUseSas.Name = "rbUseSas";
            this.rbUseSas.Size = new System.Drawing.Size(163, 17);
            this.rbUseSas.TabIndex = 19;
            this.rbUseSas.Text = "Use SAS URL or SAS Token";
            this.rbUseSas.UseVisualStyleBackColor = true;
            // 
            // txtSasUrl
            // 
            this.txtSasUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSasUrl.Location = new System.Drawing.Point(4, 6);
            this.txtSasUrl.Name = "txtSasUrl";
            this.txtSasUrl.PasswordChar = '*';
            this.txtSasUrl.Size = new System.Drawing.Size(328, 20);
            this.txtSasUrl.TabIndex = 20;
            this.txtSasUrl.TextChanged += new System.EventHandler(this.txtSasUrl_TextChanged);
            // 
            // pnlSas
            // 
            this.pnlSas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSas.Controls.Add(this.btnGenerateEndpoints);
            this.pnlSas.Controls.Add(this.txtSasUrl);
            this.pnlSas.Location = new System.Drawing.Point(23, 158);
            this.pnlSas.Name = "pnlSas";
            this.pnlSas.Size = new System.Drawing.Size(458, 33);
            this.pnlSas.TabIndex = 21;
            // 
            // btnGenerateEndpoints
            // 
            this.btnGenerateEndpoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGenerateEndpoints.Location = new System.Drawing.Point(338, 4);
            this.btnGenerateEndpoints.Name = "btnGenerateEndpoints";
            this.btnGenerateEndpoints.Size = new System.Drawing.Size(108, 23);
            this.btnGenerateEndpoints.TabIndex = 21;
            this.btnGenerateEndpoints.Text = "Set Endpoints";
            this.btnGenerateEndpoints.UseVisualStyleBackColor = true;
            this.btnGenerateEndpoints.Click += new System.EventHandler(this.btnGenerateEndpoints_Click);
            // 
            // linkSas
            // 
            this.linkSas.AutoSize = true;
            this.linkSas.Location = new System.Drawing.Point(188, 140);
            this.linkSas.Name = "linkSas";
            this.linkSas.Size = new System.Drawing.Size(68, 13);
            this.linkSas.TabIndex = 22;
            this.linkSas.TabStop = true;
            this.linkSas.Tag = "http://msdn.microsoft.com/en-us/library/azure/hh403989.aspx";
            this.linkSas.Text = "What is this?";
            this.linkSas.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSas_LinkClicked);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(7, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(495, 453);
            this.tabControl1.TabIndex = 23;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.rbUseDev);
            this.tabPage1.Controls.Add(this.linkSas);
            this.tabPage1.Controls.Add(this.rbUseAzure);
            this.tabPage1.Controls.Add(this.pnlSas);
            this.tabPage1.Controls.Add(this.linkLabel1);
            this.tabPage1.Controls.Add(this.rbUseSas);
            this.tabPage1.Controls.Add(this.pnlUseAzure);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.timeoutOptions1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(487, 427);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.txtCustBlobEndPoint);
            this.tabPage2.Controls.Add(this.txtDevProxyURL);
            this.tabPage2.Controls.Add(this.txtCustQueueEndPoint);
            this.tabPage2.Controls.Add(this.txtCustTableEndPoint);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(487, 427);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 92);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 13);
            this.label4.TabIndex = 30;
            this.label4.Text = "Development ProxyURL";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(123, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Custom Queue EndPoint";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 39);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(118, 13);
            this.label5.TabIndex = 24;
            this.label5.Text = "Custom Table EndPoint";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(112, 13);
            this.label6.TabIndex = 25;
            this.label6.Text = "Custom Blob EndPoint";
            // 
            // txtCustBlobEndPoint
            // 
            this.txtCustBlobEndPoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustBlobEndPoint.Location = new System.Drawing.Point(169, 11);
            this.txtCustBlobEndPoint.Name = "txtCustBlobEndPoint";
            this.txtCustBlobEndPoint.Size = new System.Drawing.Size(285, 20);
            this.txtCustBlobEndPoint.TabIndex = 26;
            this.txtCustBlobEndPoint.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            this.txtCustBlobEndPoint.WaterMarkText = "e.g. https://myaccount.blob.core.windows.net";
            // 
            // txtDevProxyURL
            // 
            this.txtDevProxyURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDevProxyURL.Location = new System.Drawing.Point(169, 88);
            this.txtDevProxyURL.Name = "txtDevProxyURL";
            this.txtDevProxyURL.Size = new System.Drawing.Size(285, 20);
            this.txtDevProxyURL.TabIndex = 27;
            // 
            // txtCustQueueEndPoint
            // 
            this.txtCustQueueEndPoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustQueueEndPoint.Location = new System.Drawing.Point(169, 62);
            this.txtCustQueueEndPoint.Name = "txtCustQueueEndPoint";
            this.txtCustQueueEndPoint.Size = new System.Drawing.Size(285, 20);
            this.txtCustQueueEndPoint.TabIndex = 28;
            this.txtCustQueueEndPoint.Text = "e.g. https://myaccount.queue.core.windows.net";
            this.txtCustQueueEndPoint.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            this.txtCustQueueEndPoint.WaterMarkText = "e.g. https://myaccount.queue.core.windows.net";
            // 
            // txtCustTableEndPoint
            // 
            this.txtCustTableEndPoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustTableEndPoint.Location = new System.Drawing.Point(169, 36);
            this.txtCustTableEndPoint.Name = "txtCustTableEndPoint";
            this.txtCustTableEndPoint.Size = new System.Drawing.Size(285, 20);
            this.txtCustTableEndPoint.TabIndex = 29;
            this.txtCustTableEndPoint.WaterMarkColor = System.Drawing.SystemColors.GrayText;
            this.txtCustTableEndPoint.WaterMarkText = "e.g. https://myaccount.table.core.windows.net";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.proxySettings1);
            this.tabPage3.Controls.Add(this.infoPanel1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(487, 427);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Proxy";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // proxySettings1
            // 
            this.proxySettings1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.proxySettings1.Location = new System.Drawing.Point(3, 45);
            this.proxySettings1.Name = "proxySettings1";
            this.proxySettings1.Size = new System.Drawing.Size(481, 379);
            this.proxySettings1.TabIndex = 0;
            // 
            // infoPanel1
            // 
            this.infoPanel1.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoPanel1.EnableLite3DStyle = true;
            this.infoPanel1.ImageKey = "";
            this.infoPanel1.Location = new System.Drawing.Point(3, 3);
            this.infoPanel1.Message = "Proxy settings on this UI affects all http requests happening in the current process.";
            this.infoPanel1.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanel1.Name = "infoPanel1";
            this.infoPanel1.ReadMoreLink = "";
            this.infoPanel1.Size = new System.Drawing.Size(481, 42);
            this.infoPanel1.TabIndex = 1;
            // 
            // AzureStorageConnectionControl
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "AzureStorageConnectionControl";
            this.Size = new System.Drawing.Size(509, 467);
            this.pnlUseAzure.ResumeLayout(false);
            this.pnlUseAzure.PerformLayout();
            this.pnlSas.ResumeLayout(false);
            this.pnlSas.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtStorageAccount;
        private System.Windows.Forms.TextBox txtAccountKey;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// The three mode radio buttons share tabPage1 as their parent, which makes them one
        /// exclusive group.
        /// </summary>
        private System.Windows.Forms.RadioButton rbUseDev;
        private System.Windows.Forms.RadioButton rbUseAzure;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Panel pnlUseAzure;
        private System.Windows.Forms.CheckBox chkUseSecureConnection;
        private TelriTor.Common.UI.Controls.TimeoutOptions timeoutOptions1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbUseSas;
        private System.Windows.Forms.TextBox txtSasUrl;
        private System.Windows.Forms.Panel pnlSas;
        private System.Windows.Forms.LinkLabel linkSas;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// The custom endpoint boxes are WaterMarkTextBox controls; SaveUI stores their Text values
        /// as the custom endpoints.
        /// </summary>
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtCustBlobEndPoint;
        private System.Windows.Forms.TextBox txtDevProxyURL;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtCustQueueEndPoint;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtCustTableEndPoint;
        private System.Windows.Forms.Button btnGenerateEndpoints;
        private System.Windows.Forms.TabPage tabPage3;
        private TelriTor.Common.UI.Controls.ProxySettings proxySettings1;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanel1;
    }
}
