/*
 * Edits a ClientCertificateInfo through a WinForms user control. LoadSettings copies the object
 * into the controls, the user changes them, and SaveSettings writes the control values back into
 * that same object. The storage-type combo chooses between file mode (a PEM or PFX path, plus a
 * password for PFX) and store mode (a store name, a thumbprint and a search box). Each handler
 * reruns ApplyUISettings to show, hide and enable controls from the current selections, but only
 * while initLock is false, so filling controls from code does not trigger it. The browse button
 * searches a Windows certificate store and copies the chosen certificate's thumbprint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.Web;

namespace TelriTor.Common.UI.Controls
{
    public class ClientCertificateSettings : UserControl
    {
        /// <summary>
        /// True while controls are filled from code, so the handlers return early and
        /// ApplyUISettings runs once at the end of LoadSettings instead of once per changed
        /// control.
        /// </summary>
        private bool initLock = true;
        /// <summary>
        /// Holds the object passed to LoadSettings, or a new one when null was passed. SaveSettings
        /// writes into it in place, so LoadSettings must run before SaveSettings or this is still
        /// null.
        /// </summary>
        private ClientCertificateInfo CertInfo;

        public ClientCertificateSettings()
        {
            InitializeComponent();

            initLock = false;
        }


        /// <summary>
        /// Builds a fresh snapshot from the controls on each read and leaves CertInfo untouched.
        /// File fields and store fields are both copied whatever the mode, so hidden values survive
        /// a mode switch.
        /// </summary>
        public ClientCertificateInfo SelectedCertInfo => new ClientCertificateInfo
                                                         {
                                                             EnableCertificate    = EnableCertificate,
                                                             CertificatePath      = txtCertfile.Text,
                                                             CertificatePassword  = txtCertPassword.Text,

                                                             Thumbprint           = txtCertThumb.Text,
                                                             StorageType          = CertStorageType,
                                                             StoreName            = CertStoreName
                                                         };




        bool EnableCertificate
        {
            get { return chkEnableCertificate.Checked; }
            set { chkEnableCertificate.Checked = value; }
        }


        CertificateStorageType CertStorageType
        {
            // SelectedValue is null until the combo is filled, so the type reads as NotSet until
            // then.
            get { return (CertificateStorageType)(cmbCertStorageType.SelectedValue ?? CertificateStorageType.NotSet); }
            set { cmbCertStorageType.SelectedValue = value; }
        }

        /// <summary>
        /// Read-only here; LoadSettings fills and selects the store combo. It reads None until
        /// then, which keeps store mode off.
        /// </summary>
        CertificateStoreName CertStoreName
        {
            get { return (CertificateStoreName)(cmbStoreType.SelectedValue ?? CertificateStoreName.None); }
        }

        public void LoadSettings(ClientCertificateInfo info)
        {
            // A null input loads the defaults of a new ClientCertificateInfo, which then becomes
            // CertInfo.
            if (info == null) info = new ClientCertificateInfo();

            initLock = true;

            this.CertInfo = info;

            EnableCertificate = CertInfo.EnableCertificate;
            txtCertfile.Text = CertInfo.CertificatePath;
            txtCertPassword.Text = CertInfo.CertificatePassword;

            txtCertThumb.Text = CertInfo.Thumbprint;
            // Filling the combos fires their selection events, and initLock keeps those events
            // from running ApplyUISettings against half-loaded values.
            UIHelper.LoadComboFromEnum(cmbCertStorageType, typeof(CertificateStorageType), CertInfo.StorageType);
            UIHelper.LoadComboFromEnum(cmbStoreType, typeof(CertificateStoreName), CertInfo.StoreName);

            // Runs one pass after every control holds its loaded value, so the layout matches the
            // loaded settings.
            ApplyUISettings();

            initLock = false;

        }


        public void SaveSettings()
        {
            // Copies field by field into the existing CertInfo rather than replacing it, so
            // anything holding that reference sees the saved values.
            var certInfo = SelectedCertInfo;
            CertInfo.EnableCertificate = certInfo.EnableCertificate;
            CertInfo.CertificatePath = certInfo.CertificatePath;
            CertInfo.CertificatePassword = certInfo.CertificatePassword;
            CertInfo.StoreName = certInfo.StoreName;
            CertInfo.StorageType = certInfo.StorageType;
            CertInfo.Thumbprint = certInfo.Thumbprint;
        }


        void ApplyUISettings()
        {
            // The enable checkbox sits outside the group box, so disabling the group never
            // disables the checkbox itself.
            grpClientCertificate.Enabled = chkEnableCertificate.Checked;
            // A PEM file takes no password, so the password field is hidden for that type
            // only.
            lblCertPassword.Visible = txtCertPassword.Visible = CertStorageType != CertificateStorageType.PemFile;

            // For example, PfxFile makes fileMode true, which shows the path and password panel
            // and hides the store panel. CurrentUser or LocalMachine make it false and do the
            // reverse. PemFile is file mode with the password hidden.
            bool fileMode = CertStorageType == CertificateStorageType.PfxFile ||
                            CertStorageType == CertificateStorageType.PemFile;

            if (fileMode)
            {
                // Set only in file mode, where the path box is visible.
                txtCertfile.SetBrowseActionForFilePick(false);
            }


            pnlThumPrintMode_.Visible = !fileMode;
            pnlThumbprintMode.Visible = fileMode;
            pnlThumbprintMode.Enabled = fileMode;

            // Browsing the store needs both a store name and a storage type other than NotSet.
            bool storeMode = CertStoreName != CertificateStoreName.None && CertStorageType != CertificateStorageType.NotSet;

            // The store combo unlocks as soon as a storage type is chosen, even with store name
            // None, so the user can pick a store. That choice fires
            // cmbStoreType_SelectedIndexChanged, which reruns this method and enables the search,
            // thumbprint and browse controls.
            cmbStoreType.Enabled = CertStorageType != CertificateStorageType.NotSet;
            txtFindThem.Enabled = storeMode;
            txtCertThumb.Enabled = storeMode;
            btnFindThem.Enabled = storeMode;

        }

        /// <summary>
        /// Opens the store with OpenFlags.MaxAllowed, gathers candidates and lets the user pick one
        /// in a modal selection dialog owned by this control. An empty findText lists every
        /// certificate. Otherwise a certificate matches when findText appears anywhere in its
        /// ToString() text, ignoring case. Returns null when the dialog returns nothing, as when
        /// the user cancels.
        /// </summary>
        X509Certificate2 FindCertificate(StoreName certStoreType, StoreLocation certStoreLoc, string findText = "")
        {


            X509Store store = null;
            X509Certificate2Collection certList = null;
            X509Certificate2Collection selected = null;

            store = new X509Store(certStoreType, certStoreLoc);
            store.Open(OpenFlags.MaxAllowed);
            certList = new X509Certificate2Collection();

            // Add any or specifi certificates to the collection, then open a selection dialog box.
            if (string.IsNullOrEmpty(findText))
            {
                certList.AddRange(store.Certificates);
            }
            else
            {
                X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    X509Certificate2 x509 = enumerator.Current;
                    if (x509.ToString().IndexOf(findText, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        certList.Add(x509);
                    }
                }

            }

            selected = X509Certificate2UI.SelectFromCollection(certList,
                "Select Certificate", "Select Certificate",
                X509SelectionFlag.SingleSelection, this.Handle);

            if (selected.Count <= 0)
                return null;

            return selected[0];
        }


        #region Routed Form Events


        void chkEnableCertificate_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored while initLock is set. Otherwise it reapplies the layout and shows any
            // exception instead of letting it escape the event.
            if (initLock) return;
            try
            {
                ApplyUISettings();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }

        }

        void cmbCertStorageType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (initLock)
            {
                return;
            }

            try
            {
                ApplyUISettings();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        void lblGetClientCertTool_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A failure to open the link is shown to the user rather than thrown.
            try
            {
                ProcessHelper.OpenZappyLink("cert-get-tool", "", "");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }


        /// <summary>
        /// Only the two store types map to a location. PfxFile, PemFile and NotSet throw, and
        /// btnFindThem_Click shows that as an error.
        /// </summary>
        StoreLocation GetStoreLoc()
        {
            if (CertStorageType == CertificateStorageType.LocalMachine)
            {
                return StoreLocation.LocalMachine;

            }
            else if (CertStorageType == CertificateStorageType.CurrentUser)
            {
                return StoreLocation.CurrentUser;
            }
            else
            {
                throw new NotSupportedException(CertStorageType.ToString());
            }
        }


        /// <summary>
        /// Parses the name of the selected CertificateStoreName as a StoreName. When parsing fails
        /// it throws NotSupportedException carrying that name, which btnFindThem_Click shows as an
        /// error.
        /// </summary>
        StoreName GetStoreName()
        {
            CertificateStoreName certStoreType;

            certStoreType = CertStoreName;
            StoreName result;
            if (EnumHelper.TryParse(certStoreType.ToString(), out result))
            {
                return result;
            }
            else
            {
                throw new NotSupportedException(certStoreType.ToString());
            }
        }

        void btnFindThem_Click(object sender, EventArgs e)
        {
            X509Certificate2 selectedCert;
            try
            {
                // GetStoreName runs before GetStoreLoc, so an unsupported store name is reported
                // first, and either exception lands in the catch below.
                selectedCert = this.FindCertificate(this.GetStoreName(),
                    this.GetStoreLoc(), this.txtFindThem.Text);
                // A cancelled or empty selection leaves the thumbprint box unchanged.
                if (selectedCert != null)
                {
                    txtCertThumb.Text = selectedCert.Thumbprint;
                }
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }

        }

        /// <summary>
        /// InitializeComponent wires this to the storage-type combo's SelectedIndexChanged, so
        /// picking a new storage type reruns ApplyUISettings.
        /// </summary>
        void cmbCertStorageType_SelectedValueChanged(object sender, EventArgs e)
        {
            if (initLock)
            {
                return;
            }
            try
            {
                ApplyUISettings();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }

        }



  /// <summary>
  /// Reruns ApplyUISettings when the store name changes, so choosing a store other than None turns
  /// on the search, thumbprint and browse controls.
  /// </summary>
  private void cmbStoreType_SelectedIndexChanged(object sender, EventArgs e)
  {
    if (initLock)
    {
      return;
    }
    try
    {
      ApplyUISettings();
    }
    catch (Exception ex)
    {
      UIHelper.ShowException(ex, this);
    }
  }

        #endregion

  /// <summary>
  /// Disposes the components container when one exists, then lets the base class dispose the child
  /// controls.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      var components = this.components;
      if (components != null)
        components.Dispose();
    }
    base.Dispose(disposing);
  }


  IContainer components;
  GroupBox grpClientCertificate;
  Label label2;
  CheckBox chkEnableCertificate;
  Label label3;
  PathTextBox txtCertfile;
  ComboBox cmbCertStorageType;
  LinkLabel lblGetClientCertTool;
  ComboBox cmbStoreType;
  Label label5;
  Label label10;
  TextBox txtFindThem;
  Panel pnlThumPrintMode_;
  WaterMarkTextBox txtCertThumb;
  Button btnFindThem;
  Label label9;
  Panel pnlThumbprintMode;
  TextBox txtCertPassword;
  Label lblCertPassword;

  /// <summary>
  /// Builds the layout, with the group box disabled until ApplyUISettings reads the checkbox. The
  /// two panels sit almost on top of each other inside the group, and ApplyUISettings shows only
  /// one at a time. pnlThumbprintMode holds the file path and password, and pnlThumPrintMode_ holds
  /// the store, search and thumbprint controls.
  /// </summary>
  void InitializeComponent()
  {
            this.grpClientCertificate = new System.Windows.Forms.GroupBox();
            this.lblGetClientCertTool = new System.Windows.Forms.LinkLabel();
            this.cmbCertStorageType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlThumbprintMode = new System.Windows.Forms.Panel();
            this.txtCertPassword = new System.Windows.Forms.TextBox();
            this.lblCertPassword = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCertfile = new TelriTor.Common.UI.Controls.PathTextBox();
            this.pnlThumPrintMode_ = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.btnFindThem = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCertThumb = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.cmbStoreType = new System.Windows.Forms.ComboBox();
            this.txtFindThem = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkEnableCertificate = new System.Windows.Forms.CheckBox();
            this.grpClientCertificate.SuspendLayout();
            this.pnlThumbprintMode.SuspendLayout();
            this.pnlThumPrintMode_.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpClientCertificate
            // 
            this.grpClientCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpClientCertificate.Controls.Add(this.lblGetClientCertTool);
            this.grpClientCertificate.Controls.Add(this.cmbCertStorageType);
            this.grpClientCertificate.Controls.Add(this.label2);
            this.grpClientCertificate.Controls.Add(this.pnlThumbprintMode);
            this.grpClientCertificate.Controls.Add(this.pnlThumPrintMode_);
            this.grpClientCertificate.Enabled = false;
            this.grpClientCertificate.Location = new System.Drawing.Point(13, 8);
            this.grpClientCertificate.Name = "grpClientCertificate";
            this.grpClientCertificate.Size = new System.Drawing.Size(445, 212);
            this.grpClientCertificate.TabIndex = 1;
            this.grpClientCertificate.TabStop = false;            
            // 
            // lblGetClientCertTool
            // 
            this.lblGetClientCertTool.AutoSize = true;
            this.lblGetClientCertTool.Location = new System.Drawing.Point(11, 170);
            this.lblGetClientCertTool.Name = "lblGetClientCertTool";
            this.lblGetClientCertTool.Size = new System.Drawing.Size(237, 13);
            this.lblGetClientCertTool.TabIndex = 2;
            this.lblGetClientCertTool.TabStop = true;
            this.lblGetClientCertTool.Text = "Click here to launch Get Client Certificate Tool";
            this.lblGetClientCertTool.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblGetClientCertTool_LinkClicked);
            // 
            // cmbCertStorageType
            // 
            this.cmbCertStorageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCertStorageType.FormattingEnabled = true;
            this.cmbCertStorageType.Location = new System.Drawing.Point(114, 28);
            this.cmbCertStorageType.Name = "cmbCertStorageType";
            this.cmbCertStorageType.Size = new System.Drawing.Size(199, 21);
            this.cmbCertStorageType.TabIndex = 13;
            this.cmbCertStorageType.SelectedIndexChanged += new System.EventHandler(this.cmbCertStorageType_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Certificate Storage :";
            // 
            // pnlThumbprintMode
            // 
            this.pnlThumbprintMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlThumbprintMode.Controls.Add(this.txtCertPassword);
            this.pnlThumbprintMode.Controls.Add(this.lblCertPassword);
            this.pnlThumbprintMode.Controls.Add(this.label3);
            this.pnlThumbprintMode.Controls.Add(this.txtCertfile);
            this.pnlThumbprintMode.Location = new System.Drawing.Point(9, 55);
            this.pnlThumbprintMode.Name = "pnlThumbprintMode";
            this.pnlThumbprintMode.Size = new System.Drawing.Size(423, 106);
            this.pnlThumbprintMode.TabIndex = 19;
            // 
            // txtCertPassword
            // 
            this.txtCertPassword.Location = new System.Drawing.Point(6, 70);
            this.txtCertPassword.Name = "txtCertPassword";
            this.txtCertPassword.PasswordChar = '*';
            this.txtCertPassword.Size = new System.Drawing.Size(102, 20);
            this.txtCertPassword.TabIndex = 14;
            // 
            // lblCertPassword
            // 
            this.lblCertPassword.AutoSize = true;
            this.lblCertPassword.Location = new System.Drawing.Point(2, 53);
            this.lblCertPassword.Name = "lblCertPassword";
            this.lblCertPassword.Size = new System.Drawing.Size(106, 13);
            this.lblCertPassword.TabIndex = 13;
            this.lblCertPassword.Text = "Cert/PFX Password";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(135, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Certificate Path (PEM/PFX):";
            // 
            // txtCertfile
            // 
            this.txtCertfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCertfile.Location = new System.Drawing.Point(6, 26);
            this.txtCertfile.Name = "txtCertfile";
            this.txtCertfile.Size = new System.Drawing.Size(412, 23);
            this.txtCertfile.SupportPlaceHolders = false;
            this.txtCertfile.TabIndex = 12;
            this.txtCertfile.WaterMarkText = "Enter /Select certificate file (PFX)";
            // 
            // pnlThumPrintMode_
            // 
            this.pnlThumPrintMode_.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlThumPrintMode_.Controls.Add(this.label9);
            this.pnlThumPrintMode_.Controls.Add(this.btnFindThem);
            this.pnlThumPrintMode_.Controls.Add(this.label5);
            this.pnlThumPrintMode_.Controls.Add(this.txtCertThumb);
            this.pnlThumPrintMode_.Controls.Add(this.cmbStoreType);
            this.pnlThumPrintMode_.Controls.Add(this.txtFindThem);
            this.pnlThumPrintMode_.Controls.Add(this.label10);
            this.pnlThumPrintMode_.Location = new System.Drawing.Point(9, 52);
            this.pnlThumPrintMode_.Name = "pnlThumPrintMode_";
            this.pnlThumPrintMode_.Size = new System.Drawing.Size(424, 109);
            this.pnlThumPrintMode_.TabIndex = 20;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(2, 67);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(156, 13);
            this.label9.TabIndex = 19;
            this.label9.Text = "Certificate Thumbprint (HEX):";
            // 
            // btnFindThem
            // 
            this.btnFindThem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFindThem.Location = new System.Drawing.Point(344, 82);
            this.btnFindThem.Name = "btnFindThem";
            this.btnFindThem.Size = new System.Drawing.Size(74, 23);
            this.btnFindThem.TabIndex = 1;
            this.btnFindThem.Text = "Browse...";
            this.btnFindThem.UseVisualStyleBackColor = true;
            this.btnFindThem.Click += new System.EventHandler(this.btnFindThem_Click);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(274, 37);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(153, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "Find Cert By Subject Name :";
            // 
            // txtCertThumb
            // 
            this.txtCertThumb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCertThumb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtCertThumb.Location = new System.Drawing.Point(6, 83);
            this.txtCertThumb.Name = "txtCertThumb";
            this.txtCertThumb.Size = new System.Drawing.Size(334, 20);
            this.txtCertThumb.TabIndex = 0;
            this.txtCertThumb.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtCertThumb.WaterMarkText = "Enter Certificate Thumbprint or Browse It";
            // 
            // cmbStoreType
            // 
            this.cmbStoreType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStoreType.FormattingEnabled = true;
            this.cmbStoreType.Location = new System.Drawing.Point(105, 4);
            this.cmbStoreType.Name = "cmbStoreType";
            this.cmbStoreType.Size = new System.Drawing.Size(199, 21);
            this.cmbStoreType.TabIndex = 15;
            this.cmbStoreType.SelectedIndexChanged += new System.EventHandler(this.cmbStoreType_SelectedIndexChanged);
            // 
            // txtFindThem
            // 
            this.txtFindThem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFindThem.Location = new System.Drawing.Point(278, 56);
            this.txtFindThem.Name = "txtFindThem";
            this.txtFindThem.Size = new System.Drawing.Size(140, 20);
            this.txtFindThem.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 7);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(88, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Certificate Store :";
            // 
            // chkEnableCertificate
            // 
            this.chkEnableCertificate.AutoSize = true;
            this.chkEnableCertificate.Location = new System.Drawing.Point(25, 6);
            this.chkEnableCertificate.Name = "chkEnableCertificate";
            this.chkEnableCertificate.Size = new System.Drawing.Size(124, 17);
            this.chkEnableCertificate.TabIndex = 0;
            this.chkEnableCertificate.Text = "Enable Certificate";
            this.chkEnableCertificate.UseVisualStyleBackColor = true;
            this.chkEnableCertificate.CheckedChanged += new System.EventHandler(this.chkEnableCertificate_CheckedChanged);
            // 
            // ClientCertificateSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chkEnableCertificate);
            this.Controls.Add(this.grpClientCertificate);
            this.Name = "ClientCertificateSettings";
            this.Size = new System.Drawing.Size(471, 269);
            this.grpClientCertificate.ResumeLayout(false);
            this.grpClientCertificate.PerformLayout();
            this.pnlThumbprintMode.ResumeLayout(false);
            this.pnlThumbprintMode.PerformLayout();
            this.pnlThumPrintMode_.ResumeLayout(false);
            this.pnlThumPrintMode_.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

  }
    }
}
