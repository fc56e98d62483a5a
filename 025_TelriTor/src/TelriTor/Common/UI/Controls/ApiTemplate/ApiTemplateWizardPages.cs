/*
 * Defines API-template wizard pages: a base control that keeps the wizard host and reads the
 * shared connection and config from its value, and a first page for choosing an auth connection.
 * That page fills its connection control from the shared connection, saves back through it, and
 * gets validity from the control's own check. Each edit re-validates and shows or hides the bottom
 * message panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;

namespace TelriTor.Common.UI.Controls.ApiTemplate
{
    // Thin wrapper base for our page so wizard can set context
    public class ApiTemplateWizardPageBase : UserControl
    {
        private readonly WizardHost   _Main; // host to read/write shared bag
        /// <summary>
        /// This constructor leaves the host null, so Connection and Config cannot be read on such
        /// an instance.
        /// </summary>
        public ApiTemplateWizardPageBase() {}

        public ApiTemplateWizardPageBase(WizardHost host)
        {
            _Main = host;
        }

        public WizardHost Host => _Main;

        // Shared connection and config taken from the wizard value
        public IRestConnection Connection => ((BrowseFormReturnArgApiTemplate)Host.Value).Connection;
        /// <summary>
        /// Each access re-reads Host.Value, and the cast fails unless the value is a
        /// BrowseFormReturnArgApiTemplate.
        /// </summary>
        public IApiConfig Config => ((BrowseFormReturnArgApiTemplate)Host.Value).Config;
    }

    // ------------------ Page 1: Select Auth Connection ------------------
    public class ApiTemplateWizardPageSelectAuth : ApiTemplateWizardPageBase, IWizardPage
    {
        private string      _vMsg;
        private IContainer components;
        private RestConnectionControl restConnectionControl1;
        private InfoPanel infoPanel1;

        public ApiTemplateWizardPageSelectAuth(WizardHost host) : base(host)
        {
            InitializeComponent();
        }


        // UI surface
        public UserControl Content => this;
        /// <summary>
        /// The boolean results of the control's LoadUI and SaveUI are discarded.
        /// </summary>
        public void LoadUI() {  bool r = restConnectionControl1.LoadUI(this.Connection); }
        public void SaveUI() { bool r = restConnectionControl1.SaveUI(); }
        public void Cancel() { }

        
        // Validation gates
        public bool IsBusy => false;
        /// <summary>
        /// Validation runs on every read and stores its message, so ValidationMessage holds the
        /// text from the latest PageValid read.
        /// </summary>
        public bool PageValid => restConnectionControl1.ValidateUI(out _vMsg);
        public IApiAuth SelectedAuth => restConnectionControl1.SelectedAuth;
        public string ValidationMessage => _vMsg;

       
        // Chrome
        public string Title => "Select Auth Connection";
        public string Description => "Select Auth Connection you want to use for API Integration";

        private void restConnectionControl1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                string msg;
                // The panel shows only while input is invalid; an exception here is swallowed and
                // leaves the panel unchanged.
                bool valid = restConnectionControl1.ValidateUI(out msg);

                infoPanel1.Visible = !valid;
                infoPanel1.Message = msg;
            }
            catch (Exception)
            {

            }
        }

        // Dispose designer components if any
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            restConnectionControl1 = new RestConnectionControl();
            infoPanel1 = new InfoPanel();
            SuspendLayout();
            // 
            // restConnectionControl1
            // 
            restConnectionControl1.Dock = DockStyle.Fill;
            restConnectionControl1.Location = new Point(0, 0);
            restConnectionControl1.Name = "restConnectionControl1";
            restConnectionControl1.SelectedAccessToken = "";
            restConnectionControl1.SelectedApiConfigFile = "";
            restConnectionControl1.SelectedApiProvider = TelriTor.Common.Connectivity.Api.ApiProvider.AmazonS3;
            restConnectionControl1.SelectedClientId = "";
            restConnectionControl1.SelectedClientSecret = "";
            restConnectionControl1.SelectedPassword = "";
            restConnectionControl1.SelectedRefreshToken = "";
            restConnectionControl1.SelectedUserName = "";
            restConnectionControl1.Size = new Size(801, 383);
            restConnectionControl1.TabIndex = 0;
            restConnectionControl1.ValueChanged += restConnectionControl1_ValueChanged;
            // 
            // infoPanel1
            // 
            infoPanel1.BackColor = Color.LightGoldenrodYellow;
            infoPanel1.BorderStyle = BorderStyle.Fixed3D;
            infoPanel1.Dock = DockStyle.Bottom;
            infoPanel1.EnableLite3DStyle = false;
            infoPanel1.ImageKey = "error";
            infoPanel1.Location = new Point(0, 383);
            infoPanel1.Message = "Choose SSAS Connection";
            infoPanel1.MessageBackColor = Color.LightGoldenrodYellow;
            infoPanel1.MessageForeColor = Color.Maroon;
            infoPanel1.Name = "infoPanel1";
            infoPanel1.ReadMoreLink = "";
            infoPanel1.Size = new Size(801, 42);
            infoPanel1.TabIndex = 1;
            infoPanel1.Visible = false;
            // 
            // ApiTemplateWizardPageSelectAuth
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(restConnectionControl1);
            Controls.Add(infoPanel1);
            Name = "ApiTemplateWizardPageSelectAuth";
            Size = new Size(801, 425);
            ResumeLayout(false);
        }
    }
}
