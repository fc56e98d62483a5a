using System.Drawing;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// The Tree View Control
    /// </summary>
    public partial class ItemSelectionTreeView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TreeView treeView1;
        private Panel panBottom;
        private Panel panTop;
        private Label lblHeader;
        private TextBox txtFooter;
        private SplitContainer splitContainer;
        private TextBox txtSelInfo;
        private Panel panSearch;
        private Button btnGetNodes;
        private Label lblScanLimit;
        private NumericUpDown nudScanLimit;
        private Panel panSearchFilter;
        private WaterMarkTextBox txtSearch;
        private Button cmdSearchClr;
        private Button cmdSearchRun;
        private CheckBox chkSearchApplyData;
        private PropertyGrid.PropertyGridEx propertyGridEx1;
        private Button cmdInsert;
        private LinkLabel headerLinkLabel;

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
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.panBottom = new System.Windows.Forms.Panel();
            this.txtFooter = new System.Windows.Forms.TextBox();
            this.panTop = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.headerLinkLabel = new System.Windows.Forms.LinkLabel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.cmdInsert = new System.Windows.Forms.Button();
            this.panSearchFilter = new System.Windows.Forms.Panel();
            this.chkSearchApplyData = new System.Windows.Forms.CheckBox();
            this.cmdSearchRun = new System.Windows.Forms.Button();
            this.cmdSearchClr = new System.Windows.Forms.Button();
            this.txtSearch = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.panSearch = new System.Windows.Forms.Panel();
            this.btnGetNodes = new System.Windows.Forms.Button();
            this.lblScanLimit = new System.Windows.Forms.Label();
            this.nudScanLimit = new System.Windows.Forms.NumericUpDown();
            this.txtSelInfo = new System.Windows.Forms.TextBox();
            this.propertyGridEx1 = new PropertyGrid.PropertyGridEx();
            this.panBottom.SuspendLayout();
            this.panTop.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panSearchFilter.SuspendLayout();
            this.panSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScanLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(0, 31);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(368, 111);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.txtFooter);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 315);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(368, 36);
            this.panBottom.TabIndex = 1;
            // 
            // txtFooter
            // 
            this.txtFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFooter.Location = new System.Drawing.Point(0, 0);
            this.txtFooter.Multiline = true;
            this.txtFooter.Name = "txtFooter";
            this.txtFooter.ReadOnly = true;
            this.txtFooter.Size = new System.Drawing.Size(368, 36);
            this.txtFooter.TabIndex = 0;
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.lblHeader);
            this.panTop.Controls.Add(this.headerLinkLabel);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(368, 49);
            this.panTop.TabIndex = 2;
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Padding = new System.Windows.Forms.Padding(3);
            this.lblHeader.Size = new System.Drawing.Size(368, 33);
            this.lblHeader.TabIndex = 0;
            // 
            // headerLinkLabel
            // 
            this.headerLinkLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.headerLinkLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.headerLinkLabel.Location = new System.Drawing.Point(0, 33);
            this.headerLinkLabel.Name = "headerLinkLabel";
            this.headerLinkLabel.Size = new System.Drawing.Size(368, 16);
            this.headerLinkLabel.TabIndex = 1;
            this.headerLinkLabel.TabStop = true;
            this.headerLinkLabel.Text = "Info Link";
            this.headerLinkLabel.Visible = false;
            this.headerLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.headerLinkLabel_LinkClicked);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(0, 49);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.cmdInsert);
            this.splitContainer.Panel1.Controls.Add(this.treeView1);
            this.splitContainer.Panel1.Controls.Add(this.panSearchFilter);
            this.splitContainer.Panel1.Controls.Add(this.panSearch);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.txtSelInfo);
            this.splitContainer.Panel2.Controls.Add(this.propertyGridEx1);
            this.splitContainer.Size = new System.Drawing.Size(368, 266);
            this.splitContainer.SplitterDistance = 173;
            this.splitContainer.TabIndex = 4;
            // 
            // cmdInsert
            // 
            this.cmdInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdInsert.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdInsert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdInsert.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdInsert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdInsert.Location = new System.Drawing.Point(294, 57);
            this.cmdInsert.Name = "cmdInsert";
            this.cmdInsert.Size = new System.Drawing.Size(53, 23);
            this.cmdInsert.TabIndex = 3;
            this.cmdInsert.Text = "Insert";
            this.cmdInsert.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdInsert.UseVisualStyleBackColor = false;
            this.cmdInsert.Visible = false;
            this.cmdInsert.Click += new System.EventHandler(this.cmdInsert_Click);
            // 
            // panSearchFilter
            // 
            this.panSearchFilter.Controls.Add(this.chkSearchApplyData);
            this.panSearchFilter.Controls.Add(this.cmdSearchRun);
            this.panSearchFilter.Controls.Add(this.cmdSearchClr);
            this.panSearchFilter.Controls.Add(this.txtSearch);
            this.panSearchFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panSearchFilter.Location = new System.Drawing.Point(0, 0);
            this.panSearchFilter.Name = "panSearchFilter";
            this.panSearchFilter.Size = new System.Drawing.Size(368, 31);
            this.panSearchFilter.TabIndex = 2;
            // 
            // chkSearchApplyData
            // 
            this.chkSearchApplyData.AutoSize = true;
            this.chkSearchApplyData.Checked = true;
            this.chkSearchApplyData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSearchApplyData.Location = new System.Drawing.Point(255, 8);
            this.chkSearchApplyData.Name = "chkSearchApplyData";
            this.chkSearchApplyData.Size = new System.Drawing.Size(114, 17);
            this.chkSearchApplyData.TabIndex = 6;
            this.chkSearchApplyData.Text = "Search in tag data";
            this.chkSearchApplyData.UseVisualStyleBackColor = true;
            // 
            // cmdSearchRun
            // 
            this.cmdSearchRun.Enabled = false;
            this.cmdSearchRun.Image = global::App.EmbeddedResources.filter;
            this.cmdSearchRun.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdSearchRun.Location = new System.Drawing.Point(137, 4);
            this.cmdSearchRun.Name = "cmdSearchRun";
            this.cmdSearchRun.Size = new System.Drawing.Size(54, 23);
            this.cmdSearchRun.TabIndex = 5;
            this.cmdSearchRun.Text = "Run";
            this.cmdSearchRun.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdSearchRun.UseVisualStyleBackColor = true;
            this.cmdSearchRun.Click += new System.EventHandler(this.cmdSearchRun_Click);
            // 
            // cmdSearchClr
            // 
            this.cmdSearchClr.Image = global::App.EmbeddedResources.filter_clear;
            this.cmdSearchClr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdSearchClr.Location = new System.Drawing.Point(195, 4);
            this.cmdSearchClr.Name = "cmdSearchClr";
            this.cmdSearchClr.Size = new System.Drawing.Size(54, 23);
            this.cmdSearchClr.TabIndex = 4;
            this.cmdSearchClr.Text = "Clear";
            this.cmdSearchClr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdSearchClr.UseVisualStyleBackColor = true;
            this.cmdSearchClr.Visible = false;
            this.cmdSearchClr.Click += new System.EventHandler(this.cmdSearchClr_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtSearch.Location = new System.Drawing.Point(2, 5);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(131, 20);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtSearch.WaterMarkText = "Enter Search Keyword";
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // panSearch
            // 
            this.panSearch.Controls.Add(this.btnGetNodes);
            this.panSearch.Controls.Add(this.lblScanLimit);
            this.panSearch.Controls.Add(this.nudScanLimit);
            this.panSearch.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panSearch.Location = new System.Drawing.Point(0, 142);
            this.panSearch.Name = "panSearch";
            this.panSearch.Size = new System.Drawing.Size(368, 31);
            this.panSearch.TabIndex = 1;
            this.panSearch.Visible = false;
            // 
            // btnGetNodes
            // 
            this.btnGetNodes.Location = new System.Drawing.Point(152, 3);
            this.btnGetNodes.Name = "btnGetNodes";
            this.btnGetNodes.Size = new System.Drawing.Size(75, 23);
            this.btnGetNodes.TabIndex = 2;
            this.btnGetNodes.Text = "Get Items";
            this.btnGetNodes.UseVisualStyleBackColor = true;
            this.btnGetNodes.Click += new System.EventHandler(this.btnGetNodes_Click);
            // 
            // lblScanLimit
            // 
            this.lblScanLimit.AutoSize = true;
            this.lblScanLimit.Location = new System.Drawing.Point(6, 8);
            this.lblScanLimit.Name = "lblScanLimit";
            this.lblScanLimit.Size = new System.Drawing.Size(56, 13);
            this.lblScanLimit.TabIndex = 1;
            this.lblScanLimit.Text = "Scan Limit";
            // 
            // nudScanLimit
            // 
            this.nudScanLimit.Location = new System.Drawing.Point(68, 5);
            this.nudScanLimit.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudScanLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScanLimit.Name = "nudScanLimit";
            this.nudScanLimit.Size = new System.Drawing.Size(77, 20);
            this.nudScanLimit.TabIndex = 0;
            this.nudScanLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtSelInfo
            // 
            this.txtSelInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtSelInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSelInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSelInfo.Location = new System.Drawing.Point(0, 0);
            this.txtSelInfo.Multiline = true;
            this.txtSelInfo.Name = "txtSelInfo";
            this.txtSelInfo.ReadOnly = true;
            this.txtSelInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSelInfo.Size = new System.Drawing.Size(368, 89);
            this.txtSelInfo.TabIndex = 4;
            // 
            // propertyGridEx1
            // 
            this.propertyGridEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridEx1.HelpVisible = false;
            this.propertyGridEx1.Location = new System.Drawing.Point(0, 0);
            this.propertyGridEx1.Name = "propertyGridEx1";
            this.propertyGridEx1.Size = new System.Drawing.Size(368, 89);
            this.propertyGridEx1.TabIndex = 5;
            this.propertyGridEx1.ToolbarVisible = false;
            // 
            // ItemSelectionTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panTop);
            this.Controls.Add(this.panBottom);
            this.Name = "ItemSelectionTreeView";
            this.Size = new System.Drawing.Size(368, 351);
            this.panBottom.ResumeLayout(false);
            this.panBottom.PerformLayout();
            this.panTop.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.panSearchFilter.ResumeLayout(false);
            this.panSearchFilter.PerformLayout();
            this.panSearch.ResumeLayout(false);
            this.panSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScanLimit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
