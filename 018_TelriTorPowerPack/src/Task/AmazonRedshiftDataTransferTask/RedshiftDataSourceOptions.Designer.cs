namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    partial class RedshiftDataSourceOptions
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
            this.panDb = new System.Windows.Forms.Panel();
            this.lblConnection = new System.Windows.Forms.Label();
            this.panDbDetails = new System.Windows.Forms.Panel();
            this.panSource = new System.Windows.Forms.Panel();
            this.srcSqlEditor = new TelriTor.Common.UI.Controls.SyntaxEditor();
            this.lblSql = new System.Windows.Forms.Label();
            this.panTarget = new System.Windows.Forms.Panel();
            this.btnRefreshTables = new System.Windows.Forms.Button();
            this.chkIgnoreOnError = new System.Windows.Forms.CheckBox();
            this.chkTruncTgt = new System.Windows.Forms.CheckBox();
            this.lblColumnsInfo = new System.Windows.Forms.Label();
            this.txtColumns = new System.Windows.Forms.TextBox();
            this.lblColumns = new System.Windows.Forms.Label();
            this.lblTip = new System.Windows.Forms.Label();
            this.lblSchema = new System.Windows.Forms.Label();
            this.cbxtgtTable = new TelriTor.Common.UI.Controls.LazyLoadCombo();
            this.txtDestSchemaName = new System.Windows.Forms.TextBox();
            this.panFile = new System.Windows.Forms.Panel();
            this.chkAlreadyCompressed = new System.Windows.Forms.CheckBox();
            this.chkSubFolder = new System.Windows.Forms.CheckBox();
            this.lblWildcardInfo = new System.Windows.Forms.Label();
            this.lblSrcPath = new System.Windows.Forms.Label();
            this.txtSrcPath = new TelriTor.Common.UI.Controls.PathTextBox();
            this.grpExternalStage = new System.Windows.Forms.GroupBox();
            this.panStagePath = new System.Windows.Forms.Panel();
            this.lblStagePath = new System.Windows.Forms.Label();
            this.lblStageInfo = new System.Windows.Forms.Label();
            this.txtStageDir = new TelriTor.Common.UI.Controls.PathTextBox();
            this.panStageConnection = new System.Windows.Forms.Panel();
            this.lblStageConnection = new System.Windows.Forms.Label();
            this.chkCreateTgtTable = new System.Windows.Forms.CheckBox();
            this.cbxStageConnection = new TelriTor.PowerPack.Controls.ConnectionPicker();
            this.cbxSourceConnection = new TelriTor.PowerPack.Controls.ConnectionPicker();
            this.panDb.SuspendLayout();
            this.panDbDetails.SuspendLayout();
            this.panSource.SuspendLayout();
            this.panTarget.SuspendLayout();
            this.panFile.SuspendLayout();
            this.grpExternalStage.SuspendLayout();
            this.panStagePath.SuspendLayout();
            this.panStageConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // panDb
            // 
            this.panDb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panDb.Controls.Add(this.lblConnection);
            this.panDb.Controls.Add(this.cbxSourceConnection);
            this.panDb.Controls.Add(this.panDbDetails);
            this.panDb.Location = new System.Drawing.Point(3, 2);
            this.panDb.Name = "panDb";
            this.panDb.Size = new System.Drawing.Size(526, 244);
            this.panDb.TabIndex = 3;
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Location = new System.Drawing.Point(9, 16);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(61, 13);
            this.lblConnection.TabIndex = 5;
            this.lblConnection.Text = "Connection";
            // 
            // panDbDetails
            // 
            this.panDbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panDbDetails.Controls.Add(this.panTarget);
            this.panDbDetails.Controls.Add(this.panSource);
            this.panDbDetails.Controls.Add(this.lblSql);
            this.panDbDetails.Location = new System.Drawing.Point(4, 36);
            this.panDbDetails.Name = "panDbDetails";
            this.panDbDetails.Size = new System.Drawing.Size(518, 205);
            this.panDbDetails.TabIndex = 33;
            // 
            // panSource
            // 
            this.panSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panSource.Controls.Add(this.srcSqlEditor);
            this.panSource.Location = new System.Drawing.Point(81, 7);
            this.panSource.Name = "panSource";
            this.panSource.Size = new System.Drawing.Size(426, 195);
            this.panSource.TabIndex = 35;
            // 
            // srcSqlEditor
            // 
            this.srcSqlEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.srcSqlEditor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.srcSqlEditor.IsReadOnly = false;
            this.srcSqlEditor.Language = TelriTor.Common.Language.None;
            this.srcSqlEditor.Location = new System.Drawing.Point(4, 3);
            this.srcSqlEditor.Name = "srcSqlEditor";
            this.srcSqlEditor.ShowPlaceholders = false;
            this.srcSqlEditor.Size = new System.Drawing.Size(420, 189);
            this.srcSqlEditor.SyntaxBoxBackColor = System.Drawing.SystemColors.Control;
            this.srcSqlEditor.SyntaxBoxText = "";
            this.srcSqlEditor.TabIndex = 7;
            this.srcSqlEditor.TextEditEnabled = true;
            // 
            // lblSql
            // 
            this.lblSql.AutoSize = true;
            this.lblSql.Location = new System.Drawing.Point(4, 9);
            this.lblSql.Name = "lblSql";
            this.lblSql.Size = new System.Drawing.Size(53, 13);
            this.lblSql.TabIndex = 6;
            this.lblSql.Text = "Read SQL";
            // 
            // panTarget
            // 
            this.panTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panTarget.Controls.Add(this.chkCreateTgtTable);
            this.panTarget.Controls.Add(this.btnRefreshTables);
            this.panTarget.Controls.Add(this.chkIgnoreOnError);
            this.panTarget.Controls.Add(this.chkTruncTgt);
            this.panTarget.Controls.Add(this.lblColumnsInfo);
            this.panTarget.Controls.Add(this.txtColumns);
            this.panTarget.Controls.Add(this.lblColumns);
            this.panTarget.Controls.Add(this.lblTip);
            this.panTarget.Controls.Add(this.lblSchema);
            this.panTarget.Controls.Add(this.cbxtgtTable);
            this.panTarget.Controls.Add(this.txtDestSchemaName);
            this.panTarget.Location = new System.Drawing.Point(81, 7);
            this.panTarget.Name = "panTarget";
            this.panTarget.Size = new System.Drawing.Size(423, 195);
            this.panTarget.TabIndex = 34;
            // 
            // btnRefreshTables
            // 
            this.btnRefreshTables.Image = global::TelriTor.PowerPack.Images.Refresh16;
            this.btnRefreshTables.Location = new System.Drawing.Point(235, 3);
            this.btnRefreshTables.Name = "btnRefreshTables";
            this.btnRefreshTables.Size = new System.Drawing.Size(26, 21);
            this.btnRefreshTables.TabIndex = 54;
            this.btnRefreshTables.UseVisualStyleBackColor = true;
            this.btnRefreshTables.Click += new System.EventHandler(this.LoadDbPath);
            // 
            // chkIgnoreOnError
            // 
            this.chkIgnoreOnError.AutoSize = true;
            this.chkIgnoreOnError.Location = new System.Drawing.Point(194, 168);
            this.chkIgnoreOnError.Name = "chkIgnoreOnError";
            this.chkIgnoreOnError.Size = new System.Drawing.Size(214, 17);
            this.chkIgnoreOnError.TabIndex = 40;
            this.chkIgnoreOnError.Text = "Ignore on any error during truncate/delete";
            this.chkIgnoreOnError.UseVisualStyleBackColor = true;
            // 
            // chkTruncTgt
            // 
            this.chkTruncTgt.AutoSize = true;
            this.chkTruncTgt.Location = new System.Drawing.Point(7, 168);
            this.chkTruncTgt.Name = "chkTruncTgt";
            this.chkTruncTgt.Size = new System.Drawing.Size(181, 17);
            this.chkTruncTgt.TabIndex = 39;
            this.chkTruncTgt.Text = "Truncate Destination Before Load";
            this.chkTruncTgt.UseVisualStyleBackColor = true;
            this.chkTruncTgt.CheckedChanged += new System.EventHandler(this.RefreshState);
            // 
            // lblColumnsInfo
            // 
            this.lblColumnsInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblColumnsInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblColumnsInfo.Location = new System.Drawing.Point(3, 136);
            this.lblColumnsInfo.Name = "lblColumnsInfo";
            this.lblColumnsInfo.Size = new System.Drawing.Size(417, 32);
            this.lblColumnsInfo.TabIndex = 38;
            this.lblColumnsInfo.Text = "This will be ignored if “Create Missing Table is NOT checked” or “Destination Tab" +
    "le is NOT empty”";
            // 
            // txtColumns
            // 
            this.txtColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColumns.Location = new System.Drawing.Point(6, 113);
            this.txtColumns.Name = "txtColumns";
            this.txtColumns.Size = new System.Drawing.Size(414, 20);
            this.txtColumns.TabIndex = 37;
            // 
            // lblColumns
            // 
            this.lblColumns.AutoSize = true;
            this.lblColumns.Location = new System.Drawing.Point(5, 96);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(175, 13);
            this.lblColumns.TabIndex = 36;
            this.lblColumns.Text = "Column List for Create Table (Optional)";
            // 
            // lblTip
            // 
            this.lblTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTip.ForeColor = System.Drawing.Color.Maroon;
            this.lblTip.Location = new System.Drawing.Point(3, 30);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(417, 42);
            this.lblTip.TabIndex = 35;
            this.lblTip.Text = "Tip : To support file error handling, ignore duplicate keys, wildcard columns an" +
    "d auto-create table, Use Flat File WITHOUT first row as column names\r\n";
            // 
            // lblSchema
            // 
            this.lblSchema.AutoSize = true;
            this.lblSchema.Location = new System.Drawing.Point(267, 9);
            this.lblSchema.Name = "lblSchema";
            this.lblSchema.Size = new System.Drawing.Size(71, 13);
            this.lblSchema.TabIndex = 34;
            this.lblSchema.Text = "Target Schema";
            // 
            // cbxtgtTable
            // 
            this.cbxtgtTable.AlwaysWaitForLoad = true;
            this.cbxtgtTable.DropDownHeight = 106;
            this.cbxtgtTable.DropDownWidth = 450;
            this.cbxtgtTable.Location = new System.Drawing.Point(6, 3);
            this.cbxtgtTable.Name = "cbxtgtTable";
            this.cbxtgtTable.SelectedIndex = -1;
            this.cbxtgtTable.SelectedItem = null;
            this.cbxtgtTable.ShowCreateNew = true;
            this.cbxtgtTable.Size = new System.Drawing.Size(226, 25);
            this.cbxtgtTable.TabIndex = 32;
            this.cbxtgtTable.SelectedIndexChanged += new System.EventHandler(this.cbxtgtTable_SelectedIndexChanged);
            // 
            // txtDestSchemaName
            // 
            this.txtDestSchemaName.Location = new System.Drawing.Point(342, 3);
            this.txtDestSchemaName.Name = "txtDestSchemaName";
            this.txtDestSchemaName.Size = new System.Drawing.Size(73, 20);
            this.txtDestSchemaName.TabIndex = 33;
            // 
            // panFile
            // 
            this.panFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panFile.Controls.Add(this.chkAlreadyCompressed);
            this.panFile.Controls.Add(this.chkSubFolder);
            this.panFile.Controls.Add(this.lblWildcardInfo);
            this.panFile.Controls.Add(this.lblSrcPath);
            this.panFile.Controls.Add(this.txtSrcPath);
            this.panFile.Location = new System.Drawing.Point(3, 2);
            this.panFile.Name = "panFile";
            this.panFile.Size = new System.Drawing.Size(526, 244);
            this.panFile.TabIndex = 4;
            // 
            // chkAlreadyCompressed
            // 
            this.chkAlreadyCompressed.AutoSize = true;
            this.chkAlreadyCompressed.Location = new System.Drawing.Point(92, 78);
            this.chkAlreadyCompressed.Name = "chkAlreadyCompressed";
            this.chkAlreadyCompressed.Size = new System.Drawing.Size(156, 17);
            this.chkAlreadyCompressed.TabIndex = 8;
            this.chkAlreadyCompressed.Text = "File Content is Compressed";
            this.chkAlreadyCompressed.UseVisualStyleBackColor = true;
            this.chkAlreadyCompressed.CheckedChanged += new System.EventHandler(this.chkAlreadyCompressed_CheckedChanged);
            // 
            // chkSubFolder
            // 
            this.chkSubFolder.AutoSize = true;
            this.chkSubFolder.Location = new System.Drawing.Point(92, 55);
            this.chkSubFolder.Name = "chkSubFolder";
            this.chkSubFolder.Size = new System.Drawing.Size(100, 17);
            this.chkSubFolder.TabIndex = 7;
            this.chkSubFolder.Text = "Include Subfolders";
            this.chkSubFolder.UseVisualStyleBackColor = true;
            // 
            // lblWildcardInfo
            // 
            this.lblWildcardInfo.AutoSize = true;
            this.lblWildcardInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblWildcardInfo.Location = new System.Drawing.Point(92, 36);
            this.lblWildcardInfo.Name = "lblWildcardInfo";
            this.lblWildcardInfo.Size = new System.Drawing.Size(261, 13);
            this.lblWildcardInfo.TabIndex = 6;
            this.lblWildcardInfo.Text = "Mixture of * ? wildcards or [ Folder/FileName.ext ] is allowed";
            // 
            // lblSrcPath
            // 
            this.lblSrcPath.AutoSize = true;
            this.lblSrcPath.Location = new System.Drawing.Point(8, 15);
            this.lblSrcPath.Name = "lblSrcPath";
            this.lblSrcPath.Size = new System.Drawing.Size(59, 13);
            this.lblSrcPath.TabIndex = 5;
            this.lblSrcPath.Text = "Source Path";
            // 
            // txtSrcPath
            // 
            this.txtSrcPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSrcPath.Location = new System.Drawing.Point(92, 11);
            this.txtSrcPath.Name = "txtSrcPath";
            this.txtSrcPath.Size = new System.Drawing.Size(416, 22);
            this.txtSrcPath.SupportPlaceHolders = false;
            this.txtSrcPath.TabIndex = 0;
            this.txtSrcPath.WaterMarkText = "";
            // 
            // grpExternalStage
            // 
            this.grpExternalStage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpExternalStage.Controls.Add(this.panStagePath);
            this.grpExternalStage.Controls.Add(this.panStageConnection);
            this.grpExternalStage.Location = new System.Drawing.Point(8, 255);
            this.grpExternalStage.Name = "grpExternalStage";
            this.grpExternalStage.Size = new System.Drawing.Size(517, 113);
            this.grpExternalStage.TabIndex = 15;
            this.grpExternalStage.TabStop = false;
            this.grpExternalStage.Text = "Destination / Staging Tables";
            // 
            // panStagePath
            // 
            this.panStagePath.Controls.Add(this.lblStagePath);
            this.panStagePath.Controls.Add(this.lblStageInfo);
            this.panStagePath.Controls.Add(this.txtStageDir);
            this.panStagePath.Dock = System.Windows.Forms.DockStyle.Top;
            this.panStagePath.Location = new System.Drawing.Point(3, 58);
            this.panStagePath.Name = "panStagePath";
            this.panStagePath.Size = new System.Drawing.Size(511, 50);
            this.panStagePath.TabIndex = 15;
            // 
            // lblStagePath
            // 
            this.lblStagePath.AutoSize = true;
            this.lblStagePath.Location = new System.Drawing.Point(13, 11);
            this.lblStagePath.Name = "lblStagePath";
            this.lblStagePath.Size = new System.Drawing.Size(67, 13);
            this.lblStagePath.TabIndex = 10;
            this.lblStagePath.Text = "Staging Path";
            // 
            // lblStageInfo
            // 
            this.lblStageInfo.AutoSize = true;
            this.lblStageInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblStageInfo.Location = new System.Drawing.Point(84, 32);
            this.lblStageInfo.Name = "lblStageInfo";
            this.lblStageInfo.Size = new System.Drawing.Size(322, 13);
            this.lblStageInfo.TabIndex = 11;
            this.lblStageInfo.Text = "Used for secure credentials to access storage service (Like S3) ";
            // 
            // txtStageDir
            // 
            this.txtStageDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStageDir.Location = new System.Drawing.Point(87, 7);
            this.txtStageDir.Name = "txtStageDir";
            this.txtStageDir.Size = new System.Drawing.Size(413, 23);
            this.txtStageDir.SupportPlaceHolders = false;
            this.txtStageDir.TabIndex = 9;
            this.txtStageDir.WaterMarkText = "";
            // 
            // panStageConnection
            // 
            this.panStageConnection.Controls.Add(this.cbxStageConnection);
            this.panStageConnection.Controls.Add(this.lblStageConnection);
            this.panStageConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.panStageConnection.Location = new System.Drawing.Point(3, 16);
            this.panStageConnection.Name = "panStageConnection";
            this.panStageConnection.Size = new System.Drawing.Size(511, 42);
            this.panStageConnection.TabIndex = 14;
            // 
            // lblStageConnection
            // 
            this.lblStageConnection.AutoSize = true;
            this.lblStageConnection.Location = new System.Drawing.Point(13, 15);
            this.lblStageConnection.Name = "lblStageConnection";
            this.lblStageConnection.Size = new System.Drawing.Size(61, 13);
            this.lblStageConnection.TabIndex = 13;
            this.lblStageConnection.Text = "Connection";
            // 
            // chkCreateTgtTable
            // 
            this.chkCreateTgtTable.AutoSize = true;
            this.chkCreateTgtTable.Location = new System.Drawing.Point(7, 74);
            this.chkCreateTgtTable.Name = "chkCreateTgtTable";
            this.chkCreateTgtTable.Size = new System.Drawing.Size(278, 17);
            this.chkCreateTgtTable.TabIndex = 55;
            this.chkCreateTgtTable.Text = "Create Missing Table (Auto Create table when necessary)";
            this.chkCreateTgtTable.UseVisualStyleBackColor = true;
            // 
            // cbxStageConnection
            // 
            this.cbxStageConnection.AddCreateNew = false;
            this.cbxStageConnection.ConnectionTypes = "";
            this.cbxStageConnection.Location = new System.Drawing.Point(87, 9);
            this.cbxStageConnection.Name = "cbxStageConnection";
            this.cbxStageConnection.Size = new System.Drawing.Size(285, 24);
            this.cbxStageConnection.TabIndex = 12;
            // 
            // cbxSourceConnection
            // 
            this.cbxSourceConnection.AddCreateNew = false;
            this.cbxSourceConnection.ConnectionTypes = "";
            this.cbxSourceConnection.Location = new System.Drawing.Point(92, 9);
            this.cbxSourceConnection.Name = "cbxSourceConnection";
            this.cbxSourceConnection.Size = new System.Drawing.Size(267, 24);
            this.cbxSourceConnection.TabIndex = 0;
            // 
            // RedshiftDataSourceOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.grpExternalStage);
            this.Controls.Add(this.panDb);
            this.Controls.Add(this.panFile);
            this.Name = "RedshiftDataSourceOptions";
            this.Size = new System.Drawing.Size(532, 375);
            this.panDb.ResumeLayout(false);
            this.panDb.PerformLayout();
            this.panDbDetails.ResumeLayout(false);
            this.panDbDetails.PerformLayout();
            this.panSource.ResumeLayout(false);
            this.panTarget.ResumeLayout(false);
            this.panTarget.PerformLayout();
            this.panFile.ResumeLayout(false);
            this.panFile.PerformLayout();
            this.grpExternalStage.ResumeLayout(false);
            this.panStagePath.ResumeLayout(false);
            this.panStagePath.PerformLayout();
            this.panStageConnection.ResumeLayout(false);
            this.panStageConnection.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion

        private System.Windows.Forms.Panel panFile;
        private System.Windows.Forms.CheckBox chkAlreadyCompressed;
        private System.Windows.Forms.CheckBox chkSubFolder;
        private System.Windows.Forms.Label lblWildcardInfo;
        private System.Windows.Forms.Label lblSrcPath;
        private TelriTor.Common.UI.Controls.PathTextBox txtSrcPath;
        private System.Windows.Forms.Panel panDb;
        private System.Windows.Forms.Label lblSql;
        private System.Windows.Forms.Label lblConnection;
        private TelriTor.PowerPack.Controls.ConnectionPicker cbxSourceConnection;
        private TelriTor.Common.UI.Controls.SyntaxEditor srcSqlEditor;
        private TelriTor.Common.UI.Controls.LazyLoadCombo cbxtgtTable;
        private System.Windows.Forms.GroupBox grpExternalStage;
        private System.Windows.Forms.Label lblStageConnection;
        private TelriTor.Common.UI.Controls.PathTextBox txtStageDir;
        private TelriTor.PowerPack.Controls.ConnectionPicker cbxStageConnection;
        private System.Windows.Forms.Label lblStagePath;
        private System.Windows.Forms.Label lblStageInfo;
        private System.Windows.Forms.Panel panDbDetails;
        private System.Windows.Forms.Panel panStageConnection;
        private System.Windows.Forms.Panel panStagePath;
        private System.Windows.Forms.Panel panTarget;
        private System.Windows.Forms.Label lblTip;
        private System.Windows.Forms.Label lblSchema;
        private System.Windows.Forms.TextBox txtDestSchemaName;
        private System.Windows.Forms.Label lblColumnsInfo;
        private System.Windows.Forms.TextBox txtColumns;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.CheckBox chkTruncTgt;
        private System.Windows.Forms.CheckBox chkIgnoreOnError;
        internal System.Windows.Forms.Button btnRefreshTables;
        private System.Windows.Forms.Panel panSource;
        private System.Windows.Forms.CheckBox chkCreateTgtTable;

	}
}
