namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    partial class AzureStorageTaskAdvancedPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblPermission = new System.Windows.Forms.Label();
            this.cmbPermission = new System.Windows.Forms.ComboBox();
            this.lblSpacer = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPermission
            // 
            this.lblPermission.AutoSize = true;
            this.lblPermission.Location = new System.Drawing.Point(5, 5);
            this.lblPermission.Name = "lblPermission";
            this.lblPermission.Size = new System.Drawing.Size(57, 13);
            this.lblPermission.TabIndex = 38;
            this.lblPermission.Text = "Permission";
            // 
            // cmbPermission
            // 
            this.cmbPermission.FormattingEnabled = true;
            this.cmbPermission.Location = new System.Drawing.Point(114, 2);
            this.cmbPermission.Name = "cmbPermission";
            this.cmbPermission.Size = new System.Drawing.Size(219, 21);
            this.cmbPermission.TabIndex = 39;
            // 
            // lblSpacer
            // 
            this.lblSpacer.Location = new System.Drawing.Point(5, 41);
            this.lblSpacer.Name = "lblSpacer";
            this.lblSpacer.Size = new System.Drawing.Size(100, 23);
            this.lblSpacer.TabIndex = 40;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblInfo.BackColor = System.Drawing.Color.Honeydew;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInfo.Location = new System.Drawing.Point(5, 31);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Padding = new System.Windows.Forms.Padding(2, 2, 0, 0);
            this.lblInfo.Size = new System.Drawing.Size(325, 59);
            this.lblInfo.TabIndex = 45;
            this.lblInfo.Text = "";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AzureStorageTaskAdvancedPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblSpacer);
            this.Controls.Add(this.lblPermission);
            this.Controls.Add(this.cmbPermission);
            this.Name = "AzureStorageTaskAdvancedPage";
            this.Size = new System.Drawing.Size(336, 208);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPermission;
        private System.Windows.Forms.ComboBox cmbPermission;
        private System.Windows.Forms.Label lblSpacer;
        private System.Windows.Forms.Label lblInfo;
    }
}
