/*
 * Keeps a list of MapConnection records in memory and stores them in one file as XML text wrapped
 * in Base64. LoadUI reads the file into _dataStore, falling back to an empty list when the file is
 * missing or cannot be read, and SaveUI writes the list back after creating its folder. The file
 * path is resolved on each access: an explicit SettingFilePath, else Connections.zproxy under
 * AppFolder, else under the roaming folder's TelriTor\AppName. _dataStore is assigned only by
 * LoadDataStore, so LoadUI must run before SaveUI for there to be a list to write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.IO;
using TelriTor.Common.Xml;
using TelriTor.Common.UI;
using TelriTor.Common.Util;

namespace TelriTor.Common.UI.Controls
{
    public partial class ConnectionEditorControl : UserControl
    {
        #region Fields

        /// <summary>
        /// When null or empty, AppFolder and SettingFilePath compute their defaults instead of
        /// returning these fields.
        /// </summary>
        string _appFolder = null;
        string _appName = null;
        string _settingFilePath = null;

        /// <summary>
        /// Replaced on each load by the deserialized list or a new empty one, and written out as a
        /// whole by SaveUI.
        /// </summary>
        List<MapConnection> _dataStore;
        private System.ComponentModel.IContainer components;
        private Button btnDeleteRow;
        private Button btnNewRow;
        private Button btnSetting;
        private Label lblSrvPath;
        private TreeView nodeTreeView1;
        private SplitContainer splitContainer1;
        private Panel panel3;
        private Panel panel5;
        private Panel panel4;
        private ComboBox cboConnType;
        private Label lblConnType;
        private Panel panel1;
        #endregion Fields 

        #region Properties (3) 

        /// <summary>
        /// Folder where the connection data is stored (under the roaming application data folder by default).
        /// </summary>
        public string AppFolder
        {
            get
            {
                try
                {

                    if (string.IsNullOrEmpty(_appFolder))
                    {
                        // With no folder set, the path is the roaming folder, then TelriTor, then
                        // AppName. AppName must be non-null here, because Path.Combine throws on a
                        // null part.
                        return Path.Combine(GetAppFolder(), this.AppName);

                    }
                    else
                    {
                        // A non-empty folder is returned as is, with no check that it exists.
                        return _appFolder;
                    }
                }
                catch (System.Exception throwEx)
                {
                    // Each member records the exception through ErrorReporter with this control as
                    // context, then throw; rethrows it with its original stack trace.
                    ErrorReporter.Err(throwEx, this);
                    throw;
                }
            }
        }

        public string AppName
        {
            get
            {
                try
                {
                    return _appName;
                }
                catch (System.Exception throwEx)
                {
                    ErrorReporter.Err(throwEx, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    _appName = value;
                }
                catch (System.Exception throwEx)
                {
                    ErrorReporter.Err(throwEx, this, value);
                    throw;
                }
            }
        }

        public string SettingFilePath
        {
            get
            {
                try
                {
                    // Example: with AppName "Demo" and no path set, the result is
                    // <roaming>\TelriTor\Demo\Connections.zproxy; the default is rebuilt on every
                    // get, so a later AppName change moves it.
                    if (string.IsNullOrEmpty(_settingFilePath))
                        return Path.Combine(AppFolder, "Connections.zproxy");
                    else
                        return _settingFilePath;
                }
                catch (System.Exception throwEx)
                {
                    ErrorReporter.Err(throwEx, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Assigning null or empty brings back the computed default path.
                    _settingFilePath = value;
                }
                catch (System.Exception throwEx)
                {
                    ErrorReporter.Err(throwEx, this, value);
                    throw;
                }
            }
        }

        #endregion Properties 
        private static string GetAppFolder()
        {
            try
            {
                // TelriTor is a fixed subfolder of the roaming application data folder, shared by
                // every AppName.
                return Path.Combine(KnownFolders.GetPath(KnownFolder.RoamingAppData), @"TelriTor");
            }
            catch (System.Exception throwEx)
            {
                ErrorReporter.Err(throwEx);
                throw;
            }
        }

        public void LoadUI()
        {
            try
            {
                LoadDataStore();
            }
            catch (Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this);
                throw;
            }
        }

        private void LoadDataStore()
        {
            // Declared outside the try so the outer catch can pass the path, the decoded text and
            // any handled inner exception to ErrorReporter.
            string filePath = null; string json = null; Exception ex = null;
            try
            {
                filePath = SettingFilePath;

                try
                {
                    if (FileHelper.FileExists(filePath))
                    {
                        // The file holds Base64 text; decoding yields XML, which is deserialized
                        // into the list.
                        json = CryptUtil.Base64Decode(FileHelper.ReadAllText(filePath));
                        _dataStore = XmlHelper.DeserializeFromString<List<MapConnection>>(json);
                    }
                    else
                    {
                        // A missing file is the normal first-run case and starts an empty list.
                        _dataStore = new List<MapConnection>();
                    }

                }
                catch (System.Exception igEx)
                {
                    // A read, decode or parse failure is shown to the user and replaced by an
                    // empty list instead of being thrown, so LoadUI still returns; a later SaveUI
                    // then overwrites that file at the same path.
                    ex = igEx;
                    UIHelper.ShowException(new Exception("Fail to load " + filePath + ".\nNew data store created. Reason : " + ex.Message), this);
                    _dataStore = new List<MapConnection>();
                }//Dont throw here let go ther default /blank datastore

            }
            catch (Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this, filePath, json, ex);
                throw;
            }
        }

        public void SaveUI()
        {
            string json = null;
            try
            {
                string filePath = SettingFilePath;
                // The folder chain may not exist yet on the first save, so it is created before
                // writing.
                FileHelper.CreateFolderOfFilePath(filePath);
                // XML then Base64, the reverse of the steps in LoadDataStore, so the file can be
                // read back.
                json = XmlHelper.SerializeObject(_dataStore);
                FileHelper.WriteToFile(filePath, CryptUtil.Base64Encode(json));
            }
            catch (Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this, json);
                throw;
            }
        }

        private void btnNewRow_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (System.Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this, sender, e);
                throw;
            }
        }

        private void btnSetting_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (System.Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this, sender, e);
                throw;
            }
        }

        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (System.Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this, sender, e);
                throw;
            }

        }
        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // disposing is true only for an explicit Dispose call, so the components container
                // is released then and not during finalization.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (System.Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this, disposing);
                throw;
            }
        }
        /// <summary>
        /// Called from the constructor to build the layout: a split container whose left half holds
        /// a toolbar panel docked above a tree view that fills the rest, and whose right half holds
        /// a connection type row above a filling panel. Layout is suspended while controls are
        /// added and resumed at the end, so docking is computed once.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.btnNewRow = new System.Windows.Forms.Button();
                this.btnSetting = new System.Windows.Forms.Button();
                this.btnDeleteRow = new System.Windows.Forms.Button();
                this.lblSrvPath = new System.Windows.Forms.Label();
                this.nodeTreeView1 = new System.Windows.Forms.TreeView();
                this.splitContainer1 = new System.Windows.Forms.SplitContainer();
                this.panel3 = new System.Windows.Forms.Panel();
                this.panel1 = new System.Windows.Forms.Panel();
                this.cboConnType = new System.Windows.Forms.ComboBox();
                this.lblConnType = new System.Windows.Forms.Label();
                this.panel5 = new System.Windows.Forms.Panel();
                this.panel4 = new System.Windows.Forms.Panel();
                this.splitContainer1.Panel1.SuspendLayout();
                this.splitContainer1.Panel2.SuspendLayout();
                this.splitContainer1.SuspendLayout();
                this.panel3.SuspendLayout();
                this.panel1.SuspendLayout();
                this.panel5.SuspendLayout();
                this.SuspendLayout();
                // 
                // btnNewRow
                // 
                this.btnNewRow.Enabled = false;
                this.btnNewRow.Image = EmbeddedResources.delete;
                this.btnNewRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.btnNewRow.Location = new System.Drawing.Point(125, 7);
                this.btnNewRow.Name = "btnNewRow";
                this.btnNewRow.Size = new System.Drawing.Size(61, 23);
                this.btnNewRow.TabIndex = 2;
                this.btnNewRow.Text = "New";
                this.btnNewRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                this.btnNewRow.UseVisualStyleBackColor = true;
                this.btnNewRow.Click += new System.EventHandler(this.btnNewRow_Click);
                // 
                // btnSetting
                // 
                this.btnSetting.Image = EmbeddedResources.AddIcon;
                this.btnSetting.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.btnSetting.Location = new System.Drawing.Point(70, 7);
                this.btnSetting.Name = "btnSetting";
                this.btnSetting.Size = new System.Drawing.Size(50, 23);
                this.btnSetting.TabIndex = 3;
                this.btnSetting.Text = "Add";
                this.btnSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                this.btnSetting.UseVisualStyleBackColor = true;
                this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
                // 
                // btnDeleteRow
                // 
                this.btnDeleteRow.Enabled = false;
                this.btnDeleteRow.Image = EmbeddedResources.EditIcon;
                this.btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                this.btnDeleteRow.Location = new System.Drawing.Point(191, 7);
                this.btnDeleteRow.Name = "btnDeleteRow";
                this.btnDeleteRow.Size = new System.Drawing.Size(71, 23);
                this.btnDeleteRow.TabIndex = 4;
                this.btnDeleteRow.Text = "Edit";
                this.btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                this.btnDeleteRow.UseVisualStyleBackColor = true;
                this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
                // 
                // lblSrvPath
                // 
                this.lblSrvPath.AutoSize = true;
                this.lblSrvPath.Location = new System.Drawing.Point(3, 12);
                this.lblSrvPath.Name = "lblSrvPath";
                this.lblSrvPath.Size = new System.Drawing.Size(64, 13);
                this.lblSrvPath.TabIndex = 5;
                this.lblSrvPath.Text = "Connections";
                // 
                // nodeTreeView1
                // 
                this.nodeTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.nodeTreeView1.Location = new System.Drawing.Point(0, 37);
                this.nodeTreeView1.Name = "nodeTreeView1";
                this.nodeTreeView1.Size = new System.Drawing.Size(266, 250);
                this.nodeTreeView1.TabIndex = 6;
                // 
                // splitContainer1
                // 
                this.splitContainer1.Location = new System.Drawing.Point(3, 3);
                this.splitContainer1.Name = "splitContainer1";
                // 
                // splitContainer1.Panel1
                // 
                this.splitContainer1.Panel1.Controls.Add(this.nodeTreeView1);
                this.splitContainer1.Panel1.Controls.Add(this.panel3);
                // 
                // splitContainer1.Panel2
                // 
                this.splitContainer1.Panel2.Controls.Add(this.panel5);
                this.splitContainer1.Panel2.Controls.Add(this.panel1);
                this.splitContainer1.Size = new System.Drawing.Size(521, 287);
                this.splitContainer1.SplitterDistance = 266;
                this.splitContainer1.TabIndex = 7;
                // 
                // panel3
                // 
                this.panel3.Controls.Add(this.lblSrvPath);
                this.panel3.Controls.Add(this.btnDeleteRow);
                this.panel3.Controls.Add(this.btnSetting);
                this.panel3.Controls.Add(this.btnNewRow);
                this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
                this.panel3.Location = new System.Drawing.Point(0, 0);
                this.panel3.Name = "panel3";
                this.panel3.Size = new System.Drawing.Size(266, 37);
                this.panel3.TabIndex = 7;
                // 
                // panel1
                // 
                this.panel1.Controls.Add(this.cboConnType);
                this.panel1.Controls.Add(this.lblConnType);
                this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
                this.panel1.Location = new System.Drawing.Point(0, 0);
                this.panel1.Name = "panel1";
                this.panel1.Size = new System.Drawing.Size(251, 42);
                this.panel1.TabIndex = 0;
                // 
                // cboConnType
                // 
                this.cboConnType.FormattingEnabled = true;
                this.cboConnType.Location = new System.Drawing.Point(100, 10);
                this.cboConnType.Name = "cboConnType";
                this.cboConnType.Size = new System.Drawing.Size(141, 21);
                this.cboConnType.TabIndex = 7;
                // 
                // lblConnType
                // 
                this.lblConnType.AutoSize = true;
                this.lblConnType.Location = new System.Drawing.Point(6, 15);
                this.lblConnType.Name = "lblConnType";
                this.lblConnType.Size = new System.Drawing.Size(94, 13);
                this.lblConnType.TabIndex = 6;
                this.lblConnType.Text = "Connection Type:";
                // 
                // panel5
                // 
                this.panel5.Controls.Add(this.panel4);
                this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panel5.Location = new System.Drawing.Point(0, 42);
                this.panel5.Name = "panel5";
                this.panel5.Size = new System.Drawing.Size(251, 245);
                this.panel5.TabIndex = 1;
                // 
                // panel4
                // 
                this.panel4.Location = new System.Drawing.Point(36, 25);
                this.panel4.Name = "panel4";
                this.panel4.Size = new System.Drawing.Size(200, 156);
                this.panel4.TabIndex = 0;
                // 
                // ConnectionEditorControl
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                this.Controls.Add(this.splitContainer1);
                this.Name = "ConnectionManagerControl";
                this.Size = new System.Drawing.Size(527, 294);
                this.splitContainer1.Panel1.ResumeLayout(false);
                this.splitContainer1.Panel2.ResumeLayout(false);
                this.splitContainer1.ResumeLayout(false);
                this.panel3.ResumeLayout(false);
                this.panel3.PerformLayout();
                this.panel1.ResumeLayout(false);
                this.panel1.PerformLayout();
                this.panel5.ResumeLayout(false);
                this.ResumeLayout(false);
            }
            catch (System.Exception throwEx)
            {
                ErrorReporter.Err(throwEx, this);
                throw;
            }

        }
        #endregion
    }
}
