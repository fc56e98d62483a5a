namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    partial class AmazonStorageTaskAdvancedPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblBasicPermissions;
        private System.Windows.Forms.ComboBox cmbStorageClass;
        private System.Windows.Forms.Label lblStorageClass;
        private System.Windows.Forms.ComboBox cmbBasicPermissions;
        private System.Windows.Forms.ComboBox cmbEncryption;
        private System.Windows.Forms.Label lblEncryption;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblGrants;
        private System.Windows.Forms.TextBox txtGantList;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblGrantsNote;
        private System.Windows.Forms.LinkLabel lnlPermissionHelp;
        private TelriTor.PowerPack.Controls.PathSelection PathSelection1;
        private System.Windows.Forms.GroupBox gbEncryptiondata;
        private System.Windows.Forms.Button btnCreateNewKey;
        private System.Windows.Forms.NumericUpDown nudKeyLength;
        private System.Windows.Forms.Label lblKeyLength;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AmazonStorageTaskAdvancedPage));
            this.lblBasicPermissions = new System.Windows.Forms.Label();
            this.cmbStorageClass = new System.Windows.Forms.ComboBox();
            this.lblStorageClass = new System.Windows.Forms.Label();
            this.cmbBasicPermissions = new System.Windows.Forms.ComboBox();
            this.cmbEncryption = new System.Windows.Forms.ComboBox();
            this.lblEncryption = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblGrants = new System.Windows.Forms.Label();
            this.txtGantList = new System.Windows.Forms.TextBox();
            this.lblGrantsNote = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lnlPermissionHelp = new System.Windows.Forms.LinkLabel();
            this.gbEncryptiondata = new System.Windows.Forms.GroupBox();
            this.nudKeyLength = new System.Windows.Forms.NumericUpDown();
            this.lblKeyLength = new System.Windows.Forms.Label();
            this.btnCreateNewKey = new System.Windows.Forms.Button();
            this.PathSelection1 = new TelriTor.PowerPack.Controls.PathSelection();
            this.gbEncryptiondata.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyLength)).BeginInit();
            this.SuspendLayout();
            // 
            // lblBasicPermissions
            // 
            this.lblBasicPermissions.AutoSize = true;
            this.lblBasicPermissions.Location = new System.Drawing.Point(5, 5);
            this.lblBasicPermissions.Name = "lblBasicPermissions";
            this.lblBasicPermissions.Size = new System.Drawing.Size(121, 13);
            this.lblBasicPermissions.TabIndex = 38;
            this.lblBasicPermissions.Text = "Basic Permissions";
            // 
            // cmbStorageClass
            // 
            this.cmbStorageClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbStorageClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStorageClass.FormattingEnabled = true;
            this.cmbStorageClass.Location = new System.Drawing.Point(126, 83);
            this.cmbStorageClass.Name = "cmbStorageClass";
            this.cmbStorageClass.Size = new System.Drawing.Size(251, 21);
            this.cmbStorageClass.TabIndex = 41;
            // 
            // lblStorageClass
            // 
            this.lblStorageClass.AutoSize = true;
            this.lblStorageClass.Location = new System.Drawing.Point(5, 86);
            this.lblStorageClass.Name = "lblStorageClass";
            this.lblStorageClass.Size = new System.Drawing.Size(72, 13);
            this.lblStorageClass.TabIndex = 40;
            this.lblStorageClass.Text = "Storage Class";
            // 
            // cmbBasicPermissions
            // 
            this.cmbBasicPermissions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBasicPermissions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBasicPermissions.FormattingEnabled = true;
            this.cmbBasicPermissions.Location = new System.Drawing.Point(126, 2);
            this.cmbBasicPermissions.Name = "cmbBasicPermissions";
            this.cmbBasicPermissions.Size = new System.Drawing.Size(251, 21);
            this.cmbBasicPermissions.TabIndex = 39;
            // 
            // cmbEncryption
            // 
            this.cmbEncryption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbEncryption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncryption.FormattingEnabled = true;
            this.cmbEncryption.Location = new System.Drawing.Point(126, 110);
            this.cmbEncryption.Name = "cmbEncryption";
            this.cmbEncryption.Size = new System.Drawing.Size(251, 21);
            this.cmbEncryption.TabIndex = 43;
            this.cmbEncryption.SelectedIndexChanged += new System.EventHandler(this.cmbEncryption_SelectedIndexChanged);
            // 
            // lblEncryption
            // 
            this.lblEncryption.AutoSize = true;
            this.lblEncryption.Location = new System.Drawing.Point(5, 113);
            this.lblEncryption.Name = "lblEncryption";
            this.lblEncryption.Size = new System.Drawing.Size(87, 13);
            this.lblEncryption.TabIndex = 42;
            this.lblEncryption.Text = "Encryption Mode";
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.BackColor = System.Drawing.Color.Honeydew;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInfo.Location = new System.Drawing.Point(9, 231);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Padding = new System.Windows.Forms.Padding(2, 2, 0, 0);
            this.lblInfo.Size = new System.Drawing.Size(425, 62);
            this.lblInfo.TabIndex = 44;
            this.lblInfo.Text = "Permissions, grants, storage class and encryption settings apply to files written to the storage.";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGrants
            // 
            this.lblGrants.AutoSize = true;
            this.lblGrants.Location = new System.Drawing.Point(5, 34);
            this.lblGrants.Name = "lblGrants";
            this.lblGrants.Size = new System.Drawing.Size(38, 13);
            this.lblGrants.TabIndex = 45;
            this.lblGrants.Text = "Grants";
            // 
            // txtGantList
            // 
            this.txtGantList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGantList.Location = new System.Drawing.Point(126, 30);
            this.txtGantList.Name = "txtGantList";
            this.txtGantList.Size = new System.Drawing.Size(251, 20);
            this.txtGantList.TabIndex = 46;
            this.toolTip1.SetToolTip(this.txtGantList, resources.GetString("txtGantList.ToolTip"));
            // 
            // lblGrantsNote
            // 
            this.lblGrantsNote.AutoSize = true;
            this.lblGrantsNote.ForeColor = System.Drawing.Color.Maroon;
            this.lblGrantsNote.Location = new System.Drawing.Point(5, 56);
            this.lblGrantsNote.Name = "lblGrantsNote";
            this.lblGrantsNote.Size = new System.Drawing.Size(223, 13);
            this.lblGrantsNote.TabIndex = 47;
            this.lblGrantsNote.Text = "Separate multiple grants with comma";
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // lnlPermissionHelp
            // 
            this.lnlPermissionHelp.AutoSize = true;
            this.lnlPermissionHelp.Location = new System.Drawing.Point(235, 56);
            this.lnlPermissionHelp.Name = "lnlPermissionHelp";
            this.lnlPermissionHelp.Size = new System.Drawing.Size(65, 13);
            this.lnlPermissionHelp.TabIndex = 48;
            this.lnlPermissionHelp.TabStop = true;
            this.lnlPermissionHelp.Text = "Format Help";
            this.lnlPermissionHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnlPermissionHelp_LinkClicked);
            // 
            // gbEncryptiondata
            // 
            this.gbEncryptiondata.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbEncryptiondata.Controls.Add(this.nudKeyLength);
            this.gbEncryptiondata.Controls.Add(this.lblKeyLength);
            this.gbEncryptiondata.Controls.Add(this.btnCreateNewKey);
            this.gbEncryptiondata.Controls.Add(this.PathSelection1);
            this.gbEncryptiondata.Location = new System.Drawing.Point(8, 140);
            this.gbEncryptiondata.Name = "gbEncryptiondata";
            this.gbEncryptiondata.Size = new System.Drawing.Size(426, 81);
            this.gbEncryptiondata.TabIndex = 50;
            this.gbEncryptiondata.TabStop = false;
            this.gbEncryptiondata.Text = "Encryption Key";
            // 
            // nudKeyLength
            // 
            this.nudKeyLength.Location = new System.Drawing.Point(357, 20);
            this.nudKeyLength.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudKeyLength.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.nudKeyLength.Name = "nudKeyLength";
            this.nudKeyLength.Size = new System.Drawing.Size(62, 20);
            this.nudKeyLength.TabIndex = 52;
            this.nudKeyLength.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.nudKeyLength.Visible = false;
            // 
            // lblKeyLength
            // 
            this.lblKeyLength.AutoSize = true;
            this.lblKeyLength.Location = new System.Drawing.Point(337, -1);
            this.lblKeyLength.Name = "lblKeyLength";
            this.lblKeyLength.Size = new System.Drawing.Size(85, 13);
            this.lblKeyLength.TabIndex = 51;
            this.lblKeyLength.Text = "Key Length (bits)";
            this.lblKeyLength.Visible = false;
            // 
            // btnCreateNewKey
            // 
            this.btnCreateNewKey.Location = new System.Drawing.Point(264, 18);
            this.btnCreateNewKey.Name = "btnCreateNewKey";
            this.btnCreateNewKey.Size = new System.Drawing.Size(80, 23);
            this.btnCreateNewKey.TabIndex = 50;
            this.btnCreateNewKey.Text = "Create Key";
            this.btnCreateNewKey.UseVisualStyleBackColor = true;
            this.btnCreateNewKey.Click += new System.EventHandler(this.btnCreateNewKey_Click);
            // 
            // PathSelection1
            // 
            this.PathSelection1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PathSelection1.ConnectionLabel = "Key File Connection";
            this.PathSelection1.CurrentConnectionTypes = null;
            this.PathSelection1.DirectLabel = "Encryption Key";
            this.PathSelection1.IsMultiLineValueEdit = false;
            this.PathSelection1.Location = new System.Drawing.Point(6, 17);
            this.PathSelection1.MainConnectionLabel = "Connection";
            this.PathSelection1.MinimumSize = new System.Drawing.Size(160, 60);
            this.PathSelection1.Mode = TelriTor.Common.ValueAccessMode.DirectValue;
            this.PathSelection1.Name = "PathSelection1";
            this.PathSelection1.PathAccessModeLable = "Key Access Mode";
            this.PathSelection1.Size = new System.Drawing.Size(414, 60);
            this.PathSelection1.SupportCreateTargetFolder = false;
            this.PathSelection1.SupportDirect = true;
            this.PathSelection1.SupportMainConnection = false;
            this.PathSelection1.SupportOverwriteOption = false;
            this.PathSelection1.SupportPathConnection = true;
            this.PathSelection1.SupportPathPlaceholder = false;
            this.PathSelection1.SupportRecursiveOption = false;
            this.PathSelection1.SupportSecureEdit = false;
            this.PathSelection1.SupportVariable = true;
            this.PathSelection1.TabIndex = 49;
            this.PathSelection1.VariableLabel = "Key Variable";
            // 
            // AmazonStorageTaskAdvancedPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.gbEncryptiondata);
            this.Controls.Add(this.lnlPermissionHelp);
            this.Controls.Add(this.lblGrantsNote);
            this.Controls.Add(this.txtGantList);
            this.Controls.Add(this.lblGrants);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.cmbEncryption);
            this.Controls.Add(this.lblEncryption);
            this.Controls.Add(this.lblBasicPermissions);
            this.Controls.Add(this.cmbStorageClass);
            this.Controls.Add(this.lblStorageClass);
            this.Controls.Add(this.cmbBasicPermissions);
            this.Name = "AmazonStorageTaskAdvancedPage";
            this.Size = new System.Drawing.Size(441, 344);
            this.gbEncryptiondata.ResumeLayout(false);
            this.gbEncryptiondata.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudKeyLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
