/*
 * A WinForms page that edits an SMTPConnection held in the parent form's property bag. LoadUI
 * copies the connection's fields into the controls, SaveUI writes them back, and UpdateUI disables
 * the user and password boxes while anonymous authentication is ticked. The performInitialization
 * flag is raised during construction and during LoadUI, so the checkbox handler skips events
 * caused by filling controls from code. Two buttons fill in preset server, port and SSL values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager
{
    public class SMTPConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
    {
        /// <summary>
        /// True while controls are being filled from code. ctr_Changed returns at once while it is
        /// set, so LoadUI calls UpdateUI itself to apply the anonymous setting.
        /// </summary>
        private bool performInitialization;
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox textPassword;
        private TextBox textUser;
        private Label lblRemote;
        private Label label3;
        private TextBox textServer;
        private Label label5;
        private NumericUpDown numTimeout;
        private NumericUpDown numPort;
        private Label label7;
        private TextBox txtTestEmail;
        private CheckBox chkUseSSL;
        private Button cmdGmailSetting;
        private Button cmdYahooSettings;
        private Label label9;
        private CheckBox chkAnonymousAuth;

        public SMTPConnectionManagerPage(UIBase ui)
            : base(ui, "SMTP")
        {
            performInitialization = true;
            InitializeComponent();
            SetupUI();
            performInitialization = false;
        }
        private void SetupUI()
        {
            SetupEvents();
        }
        private void SetupEvents()
        {
        }

        public bool ValidateUI()
        {
            return true;
        }

        /// <summary>
        /// This is a direct cast, so a property bag of any other type throws InvalidCastException
        /// here.
        /// </summary>
        public SMTPConnection InnerConnection
        {
            get { return (SMTPConnection)ParentDTSForm.ConnectionPropBag; }
        }

        public bool LoadUI()
        {
            performInitialization = true;
            var conn = InnerConnection;
            textServer.Text = conn.SmtpServer;

            textUser.Text = conn.UserName;
            textPassword.Text = conn.Password;
            chkUseSSL.Checked = conn.EnableSsl;
            chkAnonymousAuth.Checked = conn.EnableAnonymousAuth;
            // The connection keeps the timeout in milliseconds and the box shows seconds, so 30000
            // becomes 30; SaveUI multiplies back by 1000. NumericUpDown.Value throws
            // ArgumentOutOfRangeException for values outside Minimum and Maximum, so a stored port
            // outside 1–65535 fails on the next line.
            numTimeout.Value = conn.Timeout / 1000;
            numPort.Value = conn.Port;
            txtTestEmail.Text = conn.TestEmail;
            UpdateUI();
            performInitialization = false;
            return true;
        }

        /// <summary>
        /// Writes every control back whether or not it is enabled, so a user and password left in
        /// disabled boxes are still saved when anonymous authentication is on.
        /// </summary>
        public bool SaveUI()
        {
            var conn = InnerConnection;

            conn.SmtpServer = textServer.Text;

            conn.UserName = textUser.Text;
            conn.Password = textPassword.Text;
            conn.EnableSsl = chkUseSSL.Checked;
            conn.EnableAnonymousAuth = chkAnonymousAuth.Checked;
            conn.Timeout = (int)numTimeout.Value * 1000;
            conn.Port = (int)numPort.Value;
            conn.TestEmail = txtTestEmail.Text;
            return true;
        }

        private void UpdateUI()
        {
            textUser.Enabled = !chkAnonymousAuth.Checked;
            textPassword.Enabled = !chkAnonymousAuth.Checked;
        }

        /// <summary>
        /// Presets the server, port 587 and SSL on, and puts a placeholder login in the user box.
        /// The password box is left untouched, and any exception is swallowed.
        /// </summary>
        private void cmdGmailSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.textServer.Text = "smtp.gmail.com";
                this.numPort.Value = 587;
                this.chkUseSSL.Checked = true;
                this.textUser.Text = "gmail_login@gmail.com";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Presets port 25 with SSL off and clears both the user and password boxes. Any exception
        /// is swallowed.
        /// </summary>
        private void cmdYahooSettings_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.textServer.Text = "smtp.mail.yahoo.com";
                this.numPort.Value = 25;
                this.chkUseSSL.Checked = false;
                this.textUser.Text = "";
                this.textPassword.Text = "";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hooked only to chkAnonymousAuth.CheckedChanged in InitializeComponent.
        /// </summary>
        private void ctr_Changed(object sender, EventArgs e)
        {
            if (performInitialization) return;
            try
            {
                UpdateUI();
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.textUser = new System.Windows.Forms.TextBox();
            this.lblRemote = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textServer = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTestEmail = new System.Windows.Forms.TextBox();
            this.chkUseSSL = new System.Windows.Forms.CheckBox();
            this.cmdGmailSetting = new System.Windows.Forms.Button();
            this.cmdYahooSettings = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.chkAnonymousAuth = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Username:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 20;
            this.label2.Text = "Password:";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(110, 108);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new System.Drawing.Size(167, 20);
            this.textPassword.TabIndex = 21;
            // 
            // textUser
            // 
            this.textUser.Location = new System.Drawing.Point(110, 82);
            this.textUser.Name = "textUser";
            this.textUser.Size = new System.Drawing.Size(167, 20);
            this.textUser.TabIndex = 19;
            // 
            // lblRemote
            // 
            this.lblRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRemote.AutoSize = true;
            this.lblRemote.Location = new System.Drawing.Point(4, 310);
            this.lblRemote.Name = "lblRemote";
            this.lblRemote.Size = new System.Drawing.Size(56, 13);
            this.lblRemote.TabIndex = 25;
            this.lblRemote.Text = "Test Email:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "SMTP Server:";
            // 
            // textServer
            // 
            this.textServer.Location = new System.Drawing.Point(110, 4);
            this.textServer.Name = "textServer";
            this.textServer.Size = new System.Drawing.Size(167, 20);
            this.textServer.TabIndex = 30;
            this.textServer.Text = "smtp.mail.yahoo.com";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 172);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 13);
            this.label5.TabIndex = 32;
            this.label5.Text = "Connection Timeout:";
            // 
            // numTimeout
            // 
            this.numTimeout.Location = new System.Drawing.Point(110, 168);
            this.numTimeout.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.Size = new System.Drawing.Size(88, 20);
            this.numTimeout.TabIndex = 33;
            this.numTimeout.Value = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(110, 137);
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
            this.numPort.Size = new System.Drawing.Size(88, 20);
            this.numPort.TabIndex = 35;
            this.numPort.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 141);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(26, 13);
            this.label7.TabIndex = 34;
            this.label7.Text = "Port";
            // 
            // txtTestEmail
            // 
            this.txtTestEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtTestEmail.Location = new System.Drawing.Point(110, 307);
            this.txtTestEmail.Name = "txtTestEmail";
            this.txtTestEmail.Size = new System.Drawing.Size(167, 20);
            this.txtTestEmail.TabIndex = 23;
            // 
            // chkUseSSL
            // 
            this.chkUseSSL.AutoSize = true;
            this.chkUseSSL.Location = new System.Drawing.Point(110, 30);
            this.chkUseSSL.Name = "chkUseSSL";
            this.chkUseSSL.Size = new System.Drawing.Size(82, 17);
            this.chkUseSSL.TabIndex = 36;
            this.chkUseSSL.Text = "Enable SSL";
            this.chkUseSSL.UseVisualStyleBackColor = true;
            // 
            // cmdGmailSetting
            // 
            this.cmdGmailSetting.Location = new System.Drawing.Point(110, 201);
            this.cmdGmailSetting.Name = "cmdGmailSetting";
            this.cmdGmailSetting.Size = new System.Drawing.Size(137, 23);
            this.cmdGmailSetting.TabIndex = 37;
            this.cmdGmailSetting.Text = "Apply Gmail Settings";
            this.cmdGmailSetting.UseVisualStyleBackColor = true;
            this.cmdGmailSetting.Click += new System.EventHandler(this.cmdGmailSetting_Click);
            // 
            // cmdYahooSettings
            // 
            this.cmdYahooSettings.Location = new System.Drawing.Point(254, 201);
            this.cmdYahooSettings.Name = "cmdYahooSettings";
            this.cmdYahooSettings.Size = new System.Drawing.Size(103, 23);
            this.cmdYahooSettings.TabIndex = 38;
            this.cmdYahooSettings.Text = "Yahoo Settings";
            this.cmdYahooSettings.UseVisualStyleBackColor = true;
            this.cmdYahooSettings.Click += new System.EventHandler(this.cmdYahooSettings_Click);
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label9.Location = new System.Drawing.Point(7, 55);
            this.label9.Name = "label9";
            this.label9.Padding = new System.Windows.Forms.Padding(3);
            this.label9.Size = new System.Drawing.Size(352, 22);
            this.label9.TabIndex = 39;
            this.label9.Text = "Use Quick Access buttons below to setup settings for Gmail and Yahoo Mail";
            // 
            // chkAnonymousAuth
            // 
            this.chkAnonymousAuth.AutoSize = true;
            this.chkAnonymousAuth.Location = new System.Drawing.Point(198, 30);
            this.chkAnonymousAuth.Name = "chkAnonymousAuth";
            this.chkAnonymousAuth.Size = new System.Drawing.Size(152, 17);
            this.chkAnonymousAuth.TabIndex = 40;
            this.chkAnonymousAuth.Text = "Anonymous Authentication";
            this.chkAnonymousAuth.UseVisualStyleBackColor = true;
            this.chkAnonymousAuth.CheckedChanged += new System.EventHandler(this.ctr_Changed);
            // 
            // SMTPConnectionManagerPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chkAnonymousAuth);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cmdYahooSettings);
            this.Controls.Add(this.cmdGmailSetting);
            this.Controls.Add(this.chkUseSSL);
            this.Controls.Add(this.numPort);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.numTimeout);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textServer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textPassword);
            this.Controls.Add(this.textUser);
            this.Controls.Add(this.txtTestEmail);
            this.Controls.Add(this.lblRemote);
            this.Name = "SMTPConnectionManagerPage";
            this.Size = new System.Drawing.Size(366, 364);
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
