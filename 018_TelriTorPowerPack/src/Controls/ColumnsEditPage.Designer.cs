namespace TelriTor.PowerPack.Controls
{
    partial class ColumnsEditPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerPack.Controls.ColumnsEditPage));
            this.dataGrid1 = new TelriTor.Common.UI.Controls.DtsGrid.DtsCustomGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.numMaxScan = new System.Windows.Forms.NumericUpDown();
            this.btnScanCols = new System.Windows.Forms.Button();
            this.lblNewCols = new System.Windows.Forms.Label();
            this.lblWarn = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxScan)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AllowCopyPaste = true;
            this.dataGrid1.AllowDelete = true;
            this.dataGrid1.AllowImportExport = false;
            this.dataGrid1.AllowNew = true;
            this.dataGrid1.AllowRowOrder = true;
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.GridMode = TelriTor.PowerPack.Controls.DtsGrid.DtsGridMode.Default;
            this.dataGrid1.Location = new System.Drawing.Point(0, 36);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.dataGrid1.Size = new System.Drawing.Size(469, 133);
            this.dataGrid1.SupportColumnMetadataLock = false;
            this.dataGrid1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.numMaxScan);
            this.panel1.Controls.Add(this.btnScanCols);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 205);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(469, 28);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(73, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(184, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Max Rows to scan for Data Types :";
            // 
            // numMaxScan
            // 
            this.numMaxScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numMaxScan.Location = new System.Drawing.Point(271, 5);
            this.numMaxScan.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numMaxScan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMaxScan.Name = "numMaxScan";
            this.numMaxScan.Size = new System.Drawing.Size(61, 20);
            this.numMaxScan.TabIndex = 1;
            this.numMaxScan.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // btnScanCols
            // 
            this.btnScanCols.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScanCols.Location = new System.Drawing.Point(354, 3);
            this.btnScanCols.Name = "btnScanCols";
            this.btnScanCols.Size = new System.Drawing.Size(112, 23);
            this.btnScanCols.TabIndex = 0;
            this.btnScanCols.Text = "Get Latest Columns";
            this.btnScanCols.UseVisualStyleBackColor = true;
            this.btnScanCols.Click += new System.EventHandler(this.btnScanCols_Click);
            // 
            // lblNewCols
            // 
            this.lblNewCols.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblNewCols.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNewCols.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblNewCols.Location = new System.Drawing.Point(0, 169);
            this.lblNewCols.Name = "lblNewCols";
            this.lblNewCols.Padding = new System.Windows.Forms.Padding(3);
            this.lblNewCols.Size = new System.Drawing.Size(469, 36);
            this.lblNewCols.TabIndex = 2;
            this.lblNewCols.Text = resources.GetString("lblNewCols.Text");
            this.lblNewCols.Visible = false;
            // 
            // lblWarn
            // 
            this.lblWarn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblWarn.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblWarn.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWarn.Location = new System.Drawing.Point(0, 0);
            this.lblWarn.Name = "lblWarn";
            this.lblWarn.Padding = new System.Windows.Forms.Padding(3);
            this.lblWarn.Size = new System.Drawing.Size(469, 36);
            this.lblWarn.TabIndex = 3;
            this.lblWarn.Text = "DataSource is not set. Set valid DataSource if you need to detect columns";
            this.lblWarn.Visible = false;
            // 
            // ColumnsEditPage
            // 
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.lblWarn);
            this.Controls.Add(this.lblNewCols);
            this.Controls.Add(this.panel1);
            this.Name = "ColumnsEditPage";
            this.Size = new System.Drawing.Size(469, 233);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxScan)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private TelriTor.Common.UI.Controls.DtsGrid.DtsCustomGrid dataGrid1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnScanCols;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numMaxScan;
        private System.Windows.Forms.Label lblNewCols;
        private System.Windows.Forms.Label lblWarn;
    }
}
