namespace TelriTor.PowerPack.Controls
{
    partial class ComponentErrorHandlingView
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentErrorHandlingView));
            this.cmbErrorRowType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbTruncationRow = new System.Windows.Forms.ComboBox();
            this.infoPanel1 = new TelriTor.Common.UI.Controls.InfoPanel();
            this.SuspendLayout();
            // 
            // cmbErrorRowType
            // 
            this.cmbErrorRowType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbErrorRowType.FormattingEnabled = true;
            this.cmbErrorRowType.Location = new System.Drawing.Point(3, 20);
            this.cmbErrorRowType.Name = "cmbErrorRowType";
            this.cmbErrorRowType.Size = new System.Drawing.Size(206, 21);
            this.cmbErrorRowType.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Error row handling:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Truncation row handling:";
            // 
            // cmbTruncationRow
            // 
            this.cmbTruncationRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTruncationRow.FormattingEnabled = true;
            this.cmbTruncationRow.Location = new System.Drawing.Point(3, 66);
            this.cmbTruncationRow.Name = "cmbTruncationRow";
            this.cmbTruncationRow.Size = new System.Drawing.Size(206, 21);
            this.cmbTruncationRow.TabIndex = 2;
            // 
            // infoPanel1
            // 
            this.infoPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanel1.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.EnableLite3DStyle = true;
            this.infoPanel1.ImageKey = "";
            this.infoPanel1.Location = new System.Drawing.Point(5, 94);
            this.infoPanel1.Message = resources.GetString("infoPanel1.Message");
            this.infoPanel1.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanel1.Name = "infoPanel1";
            this.infoPanel1.ReadMoreLink = "";
            this.infoPanel1.Size = new System.Drawing.Size(342, 54);
            this.infoPanel1.TabIndex = 4;
            // 
            // ComponentErrorHandlingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.infoPanel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbTruncationRow);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbErrorRowType);
            this.Name = "ComponentErrorHandlingView";
            this.Size = new System.Drawing.Size(353, 187);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cmbErrorRowType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbTruncationRow;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanel1;
    }
}
