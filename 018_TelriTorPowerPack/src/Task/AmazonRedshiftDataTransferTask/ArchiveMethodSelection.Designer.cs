namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    partial class ArchiveMethodSelection
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.ailtxbHF = new TelriTor.Common.UI.Controls.PathTextBox();
            this.lblHFDestArchiveFolder = new System.Windows.Forms.Label();
            this.lbkldsfjds = new System.Windows.Forms.Label();
            this.cboArchiveMethod = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // ailtxbHF
            // 
            this.ailtxbHF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ailtxbHF.Location = new System.Drawing.Point(93, 34);
            this.ailtxbHF.Name = "ailtxbHF";
            this.ailtxbHF.Size = new System.Drawing.Size(319, 22);
            this.ailtxbHF.TabIndex = 24;
            // 
            // lblHFDestArchiveFolder
            // 
            this.lblHFDestArchiveFolder.AutoSize = true;
            this.lblHFDestArchiveFolder.Location = new System.Drawing.Point(5, 35);
            this.lblHFDestArchiveFolder.Name = "lblHFDestArchiveFolder";
            this.lblHFDestArchiveFolder.Size = new System.Drawing.Size(75, 13);
            this.lblHFDestArchiveFolder.TabIndex = 23;
            this.lblHFDestArchiveFolder.Text = "Archive Folder";
            // 
            // lbkldsfjds
            // 
            this.lbkldsfjds.AutoSize = true;
            this.lbkldsfjds.Location = new System.Drawing.Point(5, 6);
            this.lbkldsfjds.Name = "lbkldsfjds";
            this.lbkldsfjds.Size = new System.Drawing.Size(82, 13);
            this.lbkldsfjds.TabIndex = 22;
            this.lbkldsfjds.Text = "Archive Method";
            // 
            // cboArchiveMethod
            // 
            this.cboArchiveMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArchiveMethod.FormattingEnabled = true;
            this.cboArchiveMethod.Location = new System.Drawing.Point(93, 3);
            this.cboArchiveMethod.Name = "cboArchiveMethod";
            this.cboArchiveMethod.Size = new System.Drawing.Size(219, 21);
            this.cboArchiveMethod.TabIndex = 21;
            // 
            // ArchiveMethodSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.ailtxbHF);
            this.Controls.Add(this.lblHFDestArchiveFolder);
            this.Controls.Add(this.lbkldsfjds);
            this.Controls.Add(this.cboArchiveMethod);
            this.Name = "ArchiveMethodSelection";
            this.Size = new System.Drawing.Size(418, 64);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private TelriTor.Common.UI.Controls.PathTextBox ailtxbHF;
        private System.Windows.Forms.Label lblHFDestArchiveFolder;
        private System.Windows.Forms.Label lbkldsfjds;
        private System.Windows.Forms.ComboBox cboArchiveMethod;

    }
}
