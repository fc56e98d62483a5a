using System;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.Web;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Panel that edits the web-proxy part of one ProxyInfo (what ProxyInfo.ToWebProxy reads).
    /// LoadSettings binds the instance and SaveSettings writes the edits back into that same instance.
    /// </summary>
    public class ProxySettings : UserControl
    {
        /// <summary>
        /// True until the constructor ends and again while LoadSettings fills the boxes, so
        /// chk_CheckedChanged skips ApplyUISettings for each box set.
        /// </summary>
        private bool initLock = true;
        private ProxyInfo ProxyInfo;

        private CheckBox chkEnableProxy;
        private CheckBox chkDoNotUseDefaultProxy;
        private GroupBox grpProxy;
        private Label lblProxyUrl;
        private TextBox txtProxyUrl;
        private CheckBox chkUseCreds;
        private Label lblProxyUser;
        private TextBox txtProxyUser;
        private Label lblProxyPassword;
        private TextBox txtProxyPassword;

        public ProxySettings()
        {
            InitializeComponent();

            initLock = false;
        }

        /// <summary>
        /// Builds a new object from the current control values on every read. It is not the
        /// instance passed to LoadSettings.
        /// </summary>
        public ProxyInfo SelectedProxyInfo => new ProxyInfo
                                              {
                                                  EnableProxy          = chkEnableProxy.Checked,
                                                  ProxyUrl             = txtProxyUrl.Text,
                                                  ProxyUseCreds        = chkUseCreds.Checked,
                                                  ProxyUser            = txtProxyUser.Text,
                                                  ProxyPassword        = txtProxyPassword.Text,
                                                  DoNotUseDefaultProxy = chkDoNotUseDefaultProxy.Checked
                                              };

        /// <summary>
        /// A null info is swapped for a default one, so SaveSettings then writes into an object the
        /// caller doesn't hold.
        /// </summary>
        public void LoadSettings(ProxyInfo info)
        {
            if (info == null) info = new ProxyInfo();

            // Setting each check box raises CheckedChanged. The lock keeps ApplyUISettings from
            // running on half-loaded values.
            initLock = true;

            this.ProxyInfo = info;

            chkEnableProxy.Checked = ProxyInfo.EnableProxy;
            txtProxyUrl.Text = ProxyInfo.ProxyUrl;
            chkUseCreds.Checked = ProxyInfo.ProxyUseCreds;
            txtProxyUser.Text = ProxyInfo.ProxyUser;
            txtProxyPassword.Text = ProxyInfo.ProxyPassword;
            chkDoNotUseDefaultProxy.Checked = ProxyInfo.DoNotUseDefaultProxy;

            // Runs once, after every value is loaded.
            ApplyUISettings();

            initLock = false;
        }

        /// <summary>
        /// Copies into the object given to LoadSettings. LoadSettings must run first.
        /// </summary>
        public void SaveSettings()
        {
            // Read once, then copied field by field, so the caller's reference stays the same
            // object.
            var proxyInfo = SelectedProxyInfo;
            ProxyInfo.EnableProxy = proxyInfo.EnableProxy;
            ProxyInfo.ProxyUrl = proxyInfo.ProxyUrl;
            ProxyInfo.ProxyUseCreds = proxyInfo.ProxyUseCreds;
            ProxyInfo.ProxyUser = proxyInfo.ProxyUser;
            ProxyInfo.ProxyPassword = proxyInfo.ProxyPassword;
            ProxyInfo.DoNotUseDefaultProxy = proxyInfo.DoNotUseDefaultProxy;
        }

        void ApplyUISettings()
        {
            grpProxy.Enabled = chkEnableProxy.Checked;
            // Without a proxy of its own, the choice is between the system default proxy and none.
            chkDoNotUseDefaultProxy.Enabled = !chkEnableProxy.Checked;
            // Follows chkUseCreds even while the group is disabled. The group's Enabled still
            // disables its children.
            txtProxyUser.Enabled = txtProxyPassword.Enabled = chkUseCreds.Checked;
        }

        void chk_CheckedChanged(object sender, EventArgs e)
        {
            if (initLock) return;
            try
            {
                ApplyUISettings();
            }
            catch (Exception ex)
            {
                // Shown to the user rather than thrown out of an event handler.
                UIHelper.ShowException(ex, this);
            }
        }

        private void InitializeComponent()
        {
            this.chkEnableProxy = new CheckBox();
            this.chkDoNotUseDefaultProxy = new CheckBox();
            this.grpProxy = new GroupBox();
            this.lblProxyUrl = new Label();
            this.txtProxyUrl = new TextBox();
            this.chkUseCreds = new CheckBox();
            this.lblProxyUser = new Label();
            this.txtProxyUser = new TextBox();
            this.lblProxyPassword = new Label();
            this.txtProxyPassword = new TextBox();
            this.grpProxy.SuspendLayout();
            this.SuspendLayout();

            this.chkEnableProxy.AutoSize = true;
            this.chkEnableProxy.Location = new Point(8, 8);
            this.chkEnableProxy.Name = "chkEnableProxy";
            this.chkEnableProxy.Text = "Use Proxy Server";
            this.chkEnableProxy.CheckedChanged += new EventHandler(this.chk_CheckedChanged);

            this.grpProxy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpProxy.Location = new Point(8, 32);
            this.grpProxy.Name = "grpProxy";
            this.grpProxy.Size = new Size(420, 130);
            this.grpProxy.Text = "Proxy Settings";
            this.grpProxy.Controls.AddRange(new Control[] { lblProxyUrl, txtProxyUrl, chkUseCreds, lblProxyUser, txtProxyUser, lblProxyPassword, txtProxyPassword });

            this.lblProxyUrl.AutoSize = true;
            this.lblProxyUrl.Location = new Point(10, 25);
            this.lblProxyUrl.Text = "Address (e.g. http://myproxy:8080)";
            this.txtProxyUrl.Location = new Point(200, 22);
            this.txtProxyUrl.Name = "txtProxyUrl";
            this.txtProxyUrl.Size = new Size(210, 20);

            this.chkUseCreds.AutoSize = true;
            this.chkUseCreds.Location = new Point(10, 50);
            this.chkUseCreds.Name = "chkUseCreds";
            this.chkUseCreds.Text = "Proxy needs credentials";
            this.chkUseCreds.CheckedChanged += new EventHandler(this.chk_CheckedChanged);

            this.lblProxyUser.AutoSize = true;
            this.lblProxyUser.Location = new Point(10, 77);
            this.lblProxyUser.Text = "User Name";
            this.txtProxyUser.Location = new Point(200, 74);
            this.txtProxyUser.Name = "txtProxyUser";
            this.txtProxyUser.Size = new Size(210, 20);

            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.Location = new Point(10, 103);
            this.lblProxyPassword.Text = "Password";
            this.txtProxyPassword.Location = new Point(200, 100);
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.Size = new Size(210, 20);
            this.txtProxyPassword.UseSystemPasswordChar = true;

            this.chkDoNotUseDefaultProxy.AutoSize = true;
            this.chkDoNotUseDefaultProxy.Location = new Point(8, 170);
            this.chkDoNotUseDefaultProxy.Name = "chkDoNotUseDefaultProxy";
            this.chkDoNotUseDefaultProxy.Text = "Do not use the system default proxy";

            this.Controls.Add(this.chkEnableProxy);
            this.Controls.Add(this.grpProxy);
            this.Controls.Add(this.chkDoNotUseDefaultProxy);
            this.Name = "ProxySettings";
            this.Size = new Size(440, 200);
            this.grpProxy.ResumeLayout(false);
            this.grpProxy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
