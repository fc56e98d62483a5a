using System;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.IO;
using TelriTor.Common.Web;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Panel that edits the socket-proxy part of a ProxyInfo (type, host, port, authentication,
    /// user, password, domain), written from its caller, the FTP connection control. Without the
    /// enable option the proxy is on whenever a type other than None is chosen.
    /// </summary>
    public class SocketProxySettings : UserControl
    {
        /// <summary>
        /// True until the constructor loads the combos and again during LoadSettings, so
        /// value_Changed ignores change events raised while values are set.
        /// </summary>
        private bool initLock = true;
        private bool showEnableProxyOption = true;

        private CheckBox chkEnableProxy;
        private ComboBox cboProxyType;
        private TextBox txtProxyHost;
        private NumericUpDown numProxyPort;
        private ComboBox cboAuthMode;
        private TextBox txtProxyUser;
        private TextBox txtProxyPassword;
        private TextBox txtProxyDomain;

        public SocketProxySettings()
        {
            InitializeComponent();
            UIHelper.LoadComboFromEnum(cboProxyType, typeof(SocketProxyType), SocketProxyType.None);
            UIHelper.LoadComboFromEnum(cboAuthMode, typeof(SocketProxyAuthMode), SocketProxyAuthMode.Basic);
            initLock = false;
            // Sets the initial state. With None selected, every proxy field is disabled.
            ApplyUISettings();
        }

        public bool ShowEnableProxyOption
        {
            get { return showEnableProxyOption; }
            set
            {
                showEnableProxyOption = value;
                chkEnableProxy.Visible = value;
                // Re-evaluated because hiding the option makes the check box's state ignored.
                ApplyUISettings();
            }
        }

        private SocketProxyType SelectedProxyType
        {
            // Unboxes SelectedValue. ApplyUISettings checks SelectedValue for null before reading
            // this.
            get { return (SocketProxyType)cboProxyType.SelectedValue; }
        }

        /// <summary>
        /// Builds a new object from the current control values on every read.
        /// </summary>
        public ProxyInfo SelectedProxyInfo => new ProxyInfo
                                              {
                                                  EnableProxy = ShowEnableProxyOption ? chkEnableProxy.Checked : SelectedProxyType != SocketProxyType.None,
                                                  ProxyType = SelectedProxyType,
                                                  ProxyHost = txtProxyHost.Text,
                                                  ProxyPort = (int)numProxyPort.Value,
                                                  ProxyAuthMode = (SocketProxyAuthMode)cboAuthMode.SelectedValue,
                                                  ProxyUser = txtProxyUser.Text,
                                                  ProxyPassword = txtProxyPassword.Text,
                                                  ProxyDomain = txtProxyDomain.Text
                                              };

        /// <summary>
        /// A null info shows the defaults of a new ProxyInfo.
        /// </summary>
        public void LoadSettings(ProxyInfo info)
        {
            if (info == null) info = new ProxyInfo();

            initLock = true;
            chkEnableProxy.Checked = info.EnableProxy;
            UIHelper.LoadComboFromEnum(cboProxyType, typeof(SocketProxyType), info.ProxyType);
            txtProxyHost.Text = info.ProxyHost;
            // Clamped because Value throws ArgumentOutOfRangeException outside Minimum (0 by
            // default) to Maximum (65535). For example, -1 becomes 0 and 70000 becomes 65535.
            numProxyPort.Value = Math.Max(numProxyPort.Minimum, Math.Min(numProxyPort.Maximum, info.ProxyPort));
            UIHelper.LoadComboFromEnum(cboAuthMode, typeof(SocketProxyAuthMode), info.ProxyAuthMode);
            txtProxyUser.Text = info.ProxyUser;
            txtProxyPassword.Text = info.ProxyPassword;
            txtProxyDomain.Text = info.ProxyDomain;
            initLock = false;

            // Runs once with every value loaded. value_Changed was skipped during the load.
            ApplyUISettings();
        }

        /// <summary>
        /// The proxy fields are editable only for a proxy type other than None (and, with the
        /// enable option shown, when it is checked).
        /// </summary>
        void ApplyUISettings()
        {
            // With the option hidden, the check box is ignored. The null check covers a combo with
            // no selection.
            bool on = (!ShowEnableProxyOption || chkEnableProxy.Checked) && cboProxyType.SelectedValue != null && SelectedProxyType != SocketProxyType.None;
            // The type combo stays usable with None chosen, so a type can still be picked. Only
            // the enable check box gates it.
            cboProxyType.Enabled = !ShowEnableProxyOption || chkEnableProxy.Checked;
            txtProxyHost.Enabled = numProxyPort.Enabled = cboAuthMode.Enabled = on;
            txtProxyUser.Enabled = txtProxyPassword.Enabled = txtProxyDomain.Enabled = on;
        }

        void value_Changed(object sender, EventArgs e)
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
            this.cboProxyType = new ComboBox();
            this.txtProxyHost = new TextBox();
            this.numProxyPort = new NumericUpDown();
            this.cboAuthMode = new ComboBox();
            this.txtProxyUser = new TextBox();
            this.txtProxyPassword = new TextBox();
            this.txtProxyDomain = new TextBox();
            this.SuspendLayout();

            this.chkEnableProxy.AutoSize = true;
            this.chkEnableProxy.Location = new Point(8, 8);
            this.chkEnableProxy.Name = "chkEnableProxy";
            this.chkEnableProxy.Text = "Use Proxy Server";
            this.chkEnableProxy.CheckedChanged += new EventHandler(this.value_Changed);

            this.cboProxyType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboProxyType.SelectedIndexChanged += new EventHandler(this.value_Changed);
            this.cboAuthMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.numProxyPort.Maximum = 65535;
            this.txtProxyPassword.UseSystemPasswordChar = true;

            var rows = new[]
            {
                new { Label = "Proxy Type", Input = (Control)cboProxyType },
                new { Label = "Proxy Host", Input = (Control)txtProxyHost },
                new { Label = "Proxy Port", Input = (Control)numProxyPort },
                new { Label = "Authentication", Input = (Control)cboAuthMode },
                new { Label = "User Name", Input = (Control)txtProxyUser },
                new { Label = "Password", Input = (Control)txtProxyPassword },
                new { Label = "Domain", Input = (Control)txtProxyDomain }
            };
            for (int i = 0; i < rows.Length; i++)
            {
                this.Controls.Add(new Label { Text = rows[i].Label, AutoSize = true, Location = new Point(8, 37 + i * 26) });
                rows[i].Input.Location = new Point(120, 34 + i * 26);
                rows[i].Input.Size = new Size(220, 20);
                this.Controls.Add(rows[i].Input);
            }

            this.Controls.Add(this.chkEnableProxy);
            this.Name = "SocketProxySettings";
            this.Size = new Size(352, 225);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
