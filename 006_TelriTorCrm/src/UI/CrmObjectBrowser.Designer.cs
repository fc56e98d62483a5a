#pragma warning disable 618
namespace TelriTor.Crm.UI {
    partial class CrmObjectBrowser {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btLoad = new System.Windows.Forms.Button();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.itemSelectionTreeView1 = new TelriTor.Common.UI.Controls.ItemSelectionTreeView();
            this.cbFullMetadataTree = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pgrdTableMetadata = new System.Windows.Forms.PropertyGrid();
            this.lzcComboTables = new TelriTor.Common.UI.Controls.LazyLoadCombo();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(266, 367);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btLoad);
            this.tabPage3.Controls.Add(this.tabControl2);
            this.tabPage3.Controls.Add(this.lzcComboTables);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(258, 341);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Table Info";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btLoad
            // 
            this.btLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btLoad.Location = new System.Drawing.Point(215, 2);
            this.btLoad.Name = "btLoad";
            this.btLoad.Size = new System.Drawing.Size(39, 23);
            this.btLoad.TabIndex = 35;
            this.btLoad.Text = "Refresh";
            this.btLoad.UseVisualStyleBackColor = true;
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Controls.Add(this.tabPage2);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(3, 30);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(252, 308);
            this.tabControl2.TabIndex = 34;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.itemSelectionTreeView1);
            this.tabPage1.Controls.Add(this.cbFullMetadataTree);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(244, 282);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Columns";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // itemSelectionTreeView1
            // 
            this.itemSelectionTreeView1.AllowNoSelection = false;
            this.itemSelectionTreeView1.AllowOnlyChildSelection = false;
            this.itemSelectionTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemSelectionTreeView1.EnsureSelectedItemsVisible = false;
            this.itemSelectionTreeView1.ExpandAll = false;
            this.itemSelectionTreeView1.FooterText = null;
            this.itemSelectionTreeView1.HeaderLinkText = null;
            this.itemSelectionTreeView1.HeaderLinkUrl = null;
            this.itemSelectionTreeView1.HeaderText = "Table Columns";
            this.itemSelectionTreeView1.Location = new System.Drawing.Point(3, 3);
            this.itemSelectionTreeView1.MaxCheckedItems = 0;
            this.itemSelectionTreeView1.Name = "itemSelectionTreeView1";
            this.itemSelectionTreeView1.ReturnMode = TelriTor.Common.TreeViewReturnMode.AllPlatformSupportedTags;
            this.itemSelectionTreeView1.ShowCheckBoxes = false;
            this.itemSelectionTreeView1.ShowFooter = false;
            this.itemSelectionTreeView1.ShowHeader = false;
            this.itemSelectionTreeView1.ShowHeaderLink = false;
            this.itemSelectionTreeView1.ShowPropertyGrid = false;
            this.itemSelectionTreeView1.ShowSelectionInfo = true;
            this.itemSelectionTreeView1.Size = new System.Drawing.Size(238, 249);
            this.itemSelectionTreeView1.TabIndex = 0;
            this.itemSelectionTreeView1.InsertClicked += new System.EventHandler<System.Windows.Forms.TreeViewEventArgs>(this.itemSelectionTreeView1_InsertClicked);
            // 
            // cbFullMetadataTree
            // 
            this.cbFullMetadataTree.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cbFullMetadataTree.Location = new System.Drawing.Point(3, 252);
            this.cbFullMetadataTree.Name = "cbFullMetadataTree";
            this.cbFullMetadataTree.Size = new System.Drawing.Size(238, 27);
            this.cbFullMetadataTree.TabIndex = 33;
            this.cbFullMetadataTree.Text = "Show full Tree";
            this.cbFullMetadataTree.UseVisualStyleBackColor = true;
            this.cbFullMetadataTree.CheckedChanged += new System.EventHandler(this.cbFullMetadataTree_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.pgrdTableMetadata);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(244, 282);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Table Metadata";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // pgrdTableMetadata
            // 
            this.pgrdTableMetadata.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgrdTableMetadata.Location = new System.Drawing.Point(3, 3);
            this.pgrdTableMetadata.Name = "pgrdTableMetadata";
            this.pgrdTableMetadata.Size = new System.Drawing.Size(238, 276);
            this.pgrdTableMetadata.TabIndex = 0;
            // 
            // lzcComboTables
            // 
            this.lzcComboTables.AlwaysWaitForLoad = true;
            this.lzcComboTables.Dock = System.Windows.Forms.DockStyle.Top;
            this.lzcComboTables.DropDownHeight = 106;
            this.lzcComboTables.DropDownWidth = 226;
            this.lzcComboTables.Location = new System.Drawing.Point(3, 3);
            this.lzcComboTables.Name = "lzcComboTables";
            this.lzcComboTables.SelectedIndex = -1;
            this.lzcComboTables.SelectedItem = null;
            this.lzcComboTables.ShowCreateNew = false;
            this.lzcComboTables.Size = new System.Drawing.Size(252, 27);
            this.lzcComboTables.TabIndex = 32;
            this.lzcComboTables.SelectedIndexChanged += new System.EventHandler(this.lzcComboTables_SelectedIndexChanged);
            this.lzcComboTables.TextChanged += new System.EventHandler(this.lzcComboTables_ComboTextChanged);
            // 
            // CrmObjectBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "CrmObjectBrowser";
            this.Size = new System.Drawing.Size(266, 367);
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.CheckBox cbFullMetadataTree;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btLoad;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage1;
        private TelriTor.Common.UI.Controls.ItemSelectionTreeView itemSelectionTreeView1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.PropertyGrid pgrdTableMetadata;
        private TelriTor.Common.UI.Controls.LazyLoadCombo lzcComboTables;

    }
}
#pragma warning restore 618
