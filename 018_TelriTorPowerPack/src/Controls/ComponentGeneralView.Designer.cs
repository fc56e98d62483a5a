namespace TelriTor.PowerPack.Controls
{
    partial class ComponentGeneralView
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.TabPage tabOverview;
        private System.Windows.Forms.RichTextBox rtbInfo;
        private System.Windows.Forms.TabPage tabUsage;
        private System.Windows.Forms.RichTextBox rtbUsage;
        private System.Windows.Forms.TabPage tabHelp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComponentGeneralView));
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.tabOverview = new System.Windows.Forms.TabPage();
            this.rtbInfo = new System.Windows.Forms.RichTextBox();
            this.tabUsage = new System.Windows.Forms.TabPage();
            this.rtbUsage = new System.Windows.Forms.RichTextBox();
            this.tabHelp = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.tabMain.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabOverview.SuspendLayout();
            this.tabUsage.SuspendLayout();
            this.tabHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabGeneral);
            this.tabMain.Controls.Add(this.tabOverview);
            this.tabMain.Controls.Add(this.tabUsage);
            this.tabMain.Controls.Add(this.tabHelp);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(353, 187);
            this.tabMain.TabIndex = 2;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.propertyGrid1);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeneral.Size = new System.Drawing.Size(345, 161);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(3, 3);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(339, 155);
            this.propertyGrid1.TabIndex = 0;
            // 
            // tabOverview
            // 
            this.tabOverview.Controls.Add(this.rtbInfo);
            this.tabOverview.Location = new System.Drawing.Point(4, 22);
            this.tabOverview.Name = "tabOverview";
            this.tabOverview.Padding = new System.Windows.Forms.Padding(3);
            this.tabOverview.Size = new System.Drawing.Size(345, 161);
            this.tabOverview.TabIndex = 1;
            this.tabOverview.Text = "Info";
            this.tabOverview.UseVisualStyleBackColor = true;
            // 
            // rtbInfo
            // 
            this.rtbInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbInfo.Location = new System.Drawing.Point(3, 3);
            this.rtbInfo.Name = "rtbInfo";
            this.rtbInfo.Size = new System.Drawing.Size(339, 155);
            this.rtbInfo.TabIndex = 0;
            this.rtbInfo.Text = resources.GetString("rtbInfo.Text");
            // 
            // tabUsage
            // 
            this.tabUsage.Controls.Add(this.rtbUsage);
            this.tabUsage.Location = new System.Drawing.Point(4, 22);
            this.tabUsage.Name = "tabUsage";
            this.tabUsage.Padding = new System.Windows.Forms.Padding(3);
            this.tabUsage.Size = new System.Drawing.Size(345, 161);
            this.tabUsage.TabIndex = 2;
            this.tabUsage.Text = "Usage";
            this.tabUsage.UseVisualStyleBackColor = true;
            // 
            // rtbUsage
            // 
            this.rtbUsage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbUsage.Location = new System.Drawing.Point(3, 3);
            this.rtbUsage.Name = "rtbUsage";
            this.rtbUsage.Size = new System.Drawing.Size(339, 155);
            this.rtbUsage.TabIndex = 1;
            this.rtbUsage.Text = "";
            // 
            // tabHelp
            // 
            this.tabHelp.Controls.Add(this.label1);
            this.tabHelp.Controls.Add(this.linkLabel1);
            this.tabHelp.Location = new System.Drawing.Point(4, 22);
            this.tabHelp.Name = "tabHelp";
            this.tabHelp.Padding = new System.Windows.Forms.Padding(3);
            this.tabHelp.Size = new System.Drawing.Size(345, 161);
            this.tabHelp.TabIndex = 3;
            this.tabHelp.Text = "Help";
            this.tabHelp.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(328, 69);
            this.label1.TabIndex = 1;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(8, 90);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(331, 13);
            this.linkLabel1.TabIndex = 0;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://vendor.example/products/help/";
            // 
            // ComponentGeneralView
            // 
            this.Controls.Add(this.tabMain);
            this.Name = "ComponentGeneralView";
            this.Size = new System.Drawing.Size(353, 187);
            this.tabMain.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabOverview.ResumeLayout(false);
            this.tabUsage.ResumeLayout(false);
            this.tabHelp.ResumeLayout(false);
            this.tabHelp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
