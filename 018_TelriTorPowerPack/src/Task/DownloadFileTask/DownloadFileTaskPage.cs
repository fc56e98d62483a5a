/*
 * Edits a download task as a single page with two parts. The first is a source URL, chosen through
 * a PathSelection control as a direct value, a variable or a connection. The second is a target
 * file, chosen the same way, plus an overwrite check box. LoadUI copies the task's properties into
 * both controls through LoadPathData, and SaveUI writes them back. Both methods reach the task
 * through InnerTask. The loading flag is raised while the constructor and LoadUI fill the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.IO;

namespace TelriTor.PowerPack.Task.DownloadFileTask
{
    public partial class DownloadFileTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// True only while the constructor or LoadUI is populating controls.
        /// </summary>
        bool loading;
        
        public DownloadFileTaskPage(UIBase ui)
            : base(ui, SR_Title.GetString())
        {
            loading = true;

            InitializeComponent();
           

            // Must run after InitializeComponent, because pathTargetFile is null until the
            // designer code creates it.
            SetEvents();

            loading = false;
        }

        private void SetEvents()
        {
            // The target is a file being written, so its browse button is set to a save-as action
            // rather than an open action.
            pathTargetFile.PathTextBoxControl.SetBrowseActionForFileSaveAs("");
            SetEventsForCloudControls();
        }

       
        private void SetEventsForCloudControls()
        {
        }

        /// <summary>
        /// Reports any exception through ErrorReporter so it does not escape the WinForms event
        /// dispatch.
        /// </summary>
        void checkEnableTableAutoCreate_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                enableControls();
            }
            catch (Exception ex)
            {
                TelriTor.Common.UI.ErrorReporter.Err(ex, this);
            }
        }

        public bool ValidateUI()
        {
            // Nothing is ever appended to strError. SetError therefore clears any shown error, and
            // the method returns true.
            string strError = string.Empty;

            SetError(strError);
            return string.IsNullOrEmpty(strError);
        }

        public DownloadFileTask InnerTask
        {
            get
            {
                // Throws InvalidCastException if the hosted task's inner object is not a
                // DownloadFileTask.
                return (DownloadFileTask)Task.InnerObject;
            }
        }

        /// <summary>
        /// Copies the access mode, direct value, variable and connection id of each path control,
        /// whichever mode is selected. If a setter throws, the properties set before it keep their
        /// new values and the method returns false.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                DownloadFileTask t = InnerTask;
                // The check box is labelled "Overwrite existing file" and maps to OverwriteTarget.
                t.OverwriteTarget = cbCreateNewFile.Checked;

                t.UrlAccessMode = pathSelection.SelectedPathAccessMode;
                t.Url = pathSelection.SelectedPathDirectValue;
                t.UrlVariable = pathSelection.SelectedPathVariable;
                // The source URL's connection is stored in the property named Connection, not
                // UrlConnection.
                t.Connection = pathSelection.SelectedPathConnectionId;

                t.TargetFileAccessMode = pathTargetFile.SelectedPathAccessMode;
                t.TargetFilePath = pathTargetFile.SelectedPathDirectValue;
                t.TargetFileVariable = pathTargetFile.SelectedPathVariable;
                t.TargetFileConnection= pathTargetFile.SelectedPathConnectionId;
                
                return true;
            }
            catch (Exception ex)
            {
                TelriTor.Common.UI.ErrorReporter.Err(ex, this);
            }
            return false;
        }

        public bool LoadUI()
        {
            loading = true;
            
            try
            {
                DownloadFileTask t = InnerTask;

                // One placeholder dictionary, built from the package variables, is shared by both
                // path controls.
                Dictionary<string, string> absV = SsisHelper.GetVariablePlaceholders(Variables);

                LoadPathData(true,t.UrlAccessMode, t.UrlVariable, t.Connection, t.Url,absV);
                LoadPathData(false, t.TargetFileAccessMode, t.TargetFileVariable, t.TargetFileConnection, t.TargetFilePath, absV);

                cbCreateNewFile.Checked = t.OverwriteTarget;
               
                enableControls();
                return true;
            }
            catch (Exception ex)
            {
                TelriTor.Common.UI.ErrorReporter.Err(ex, this);
            }
            finally
            {
                // Clears the flag whether loading succeeds or throws.
                loading = false;
            }
            return false;
        }

        /// <summary>
        /// Defaults to pathTargetFile and switches to pathSelection only when isSource is true. It
        /// restores the saved mode, variable, connection and direct value into the chosen control.
        /// </summary>
        void LoadPathData(bool isSource,ValueAccessMode mode,string variable, string connection, string directValue, Dictionary<string, string> placeholders)
        {
            PathSelection ctrlV = pathTargetFile;
            string headerName = "Source";

            if (isSource)
            {
                ctrlV = pathSelection;
                headerName = "Source";
            }

            // Besides the saved values, this passes in the package Variables and Connections, the
            // variable and connection services, and the task. It also sets string as the value
            // type, file-system autocomplete, the "File Path" label and the placeholder
            // dictionary.
            ctrlV.PopulateData(
                mode, 
                false, 
                true, 
                true, 
                true, 
                false, 
                false, 
                false, 
                Variables, Connections, 
                false, 
                headerName, 
                variable, 
                connection, 
                directValue, 
                "",
                false,
                OverwriteAction.None,
                false, 
                typeof (string),
                VariableService, ConnectionService, Task, 
                System.Windows.Forms.AutoCompleteSource.FileSystem,
               "File Path",false,false,
                placeholders,false, default(FileOverwriteAction),
                true);
        }

        void enableControls()
        {
        }

        /// <summary>
        /// Returns the same localized title that the constructor passes to the base class.
        /// </summary>
        public override string ToString()
        {
            return SR_Title.GetString();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not during finalization.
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

        private System.ComponentModel.IContainer components = null;
        private PathSelection pathSelection;
        private TabControl tabMain;
        private TabPage tabPageMainLocation;
        private TabPage tabPageInfo;
        private TabControl tabTargetPath;
        private TabPage tabPageTargetPath;
        private PathSelection pathTargetFile;
        private CheckBox cbCreateNewFile;
        private System.Windows.Forms.Label lblInfo;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanel1;

        /// <summary>
        /// Creates two tab controls. tabMain holds the URL selector and an info tab, and
        /// tabTargetPath holds the target-file selector and the overwrite check box. The path
        /// controls are set to DockStyle.Fill inside their tab pages.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadFileTaskPage));
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPageMainLocation = new System.Windows.Forms.TabPage();
            this.pathSelection = new TelriTor.PowerPack.Controls.PathSelection();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.lblInfo = new System.Windows.Forms.Label();
            this.tabTargetPath = new System.Windows.Forms.TabControl();
            this.tabPageTargetPath = new System.Windows.Forms.TabPage();
            this.cbCreateNewFile = new System.Windows.Forms.CheckBox();
            this.pathTargetFile = new TelriTor.PowerPack.Controls.PathSelection();
            this.infoPanel1 = new TelriTor.Common.UI.Controls.InfoPanel();
            this.tabMain.SuspendLayout();
            this.tabPageMainLocation.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabTargetPath.SuspendLayout();
            this.tabPageTargetPath.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabPageMainLocation);
            this.tabMain.Controls.Add(this.tabPageInfo);
            this.tabMain.Location = new System.Drawing.Point(7, 86);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(370, 113);
            this.tabMain.TabIndex = 2;
            // 
            // tabPageMainLocation
            // 
            this.tabPageMainLocation.Controls.Add(this.pathSelection);
            this.tabPageMainLocation.Location = new System.Drawing.Point(4, 22);
            this.tabPageMainLocation.Name = "tabPageMainLocation";
            this.tabPageMainLocation.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMainLocation.Size = new System.Drawing.Size(362, 87);
            this.tabPageMainLocation.TabIndex = 0;
            this.tabPageMainLocation.Text = "Main Path";
            this.tabPageMainLocation.UseVisualStyleBackColor = true;
            // 
            // pathSelection
            // 
            this.pathSelection.ConnectionAccessModeLabel = null;
            this.pathSelection.ConnectionLabel = "URL Connection";
            this.pathSelection.CurrentConnectionTypes = null;
            this.pathSelection.DirectAccessModeLabel = null;
            this.pathSelection.DirectLabel = "URL Value";
            this.pathSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathSelection.IsMultiLineValueEdit = false;
            this.pathSelection.Location = new System.Drawing.Point(3, 3);
            this.pathSelection.MainConnectionLabel = "Connection";
            this.pathSelection.MinimumSize = new System.Drawing.Size(160, 60);
            this.pathSelection.Mode = TelriTor.Common.ValueAccessMode.DirectValue;
            this.pathSelection.Name = "pathSelection";
            this.pathSelection.PathAccessModeLable = "URL Access Mode";
            this.pathSelection.ShowPathForConnection = false;
            this.pathSelection.Size = new System.Drawing.Size(356, 81);
            this.pathSelection.SupportCreateTargetFolder = false;
            this.pathSelection.SupportDirect = true;
            this.pathSelection.SupportMainConnection = false;
            this.pathSelection.SupportOverwriteOption = false;
            this.pathSelection.SupportPathConnection = true;
            this.pathSelection.SupportPathPlaceholder = false;
            this.pathSelection.SupportRecursiveOption = false;
            this.pathSelection.SupportSecureEdit = false;
            this.pathSelection.SupportVariable = true;
            this.pathSelection.TabIndex = 1;
            this.pathSelection.VariableAccessModeLabel = null;
            this.pathSelection.VariableLabel = "URL Variable";
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.lblInfo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInfo.Size = new System.Drawing.Size(362, 87);
            this.tabPageInfo.TabIndex = 1;
            this.tabPageInfo.Text = "Info";
            this.tabPageInfo.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblInfo.Location = new System.Drawing.Point(7, 7);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(350, 42);
            this.lblInfo.TabIndex = 69;
            this.lblInfo.Text = "Here you can specify download url ";
            // 
            // tabTargetPath
            // 
            this.tabTargetPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tabTargetPath.Controls.Add(this.tabPageTargetPath);
            this.tabTargetPath.Location = new System.Drawing.Point(7, 209);
            this.tabTargetPath.Name = "tabTargetPath";
            this.tabTargetPath.SelectedIndex = 0;
            this.tabTargetPath.Size = new System.Drawing.Size(370, 131);
            this.tabTargetPath.TabIndex = 3;
            // 
            // tabPageTargetPath
            // 
            this.tabPageTargetPath.Controls.Add(this.cbCreateNewFile);
            this.tabPageTargetPath.Controls.Add(this.pathTargetFile);
            this.tabPageTargetPath.Location = new System.Drawing.Point(4, 22);
            this.tabPageTargetPath.Name = "tabPageTargetPath";
            this.tabPageTargetPath.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTargetPath.Size = new System.Drawing.Size(362, 105);
            this.tabPageTargetPath.TabIndex = 0;
            this.tabPageTargetPath.Text = "Target File";
            this.tabPageTargetPath.UseVisualStyleBackColor = true;
            // 
            // cbCreateNewFile
            // 
            this.cbCreateNewFile.AutoSize = true;
            this.cbCreateNewFile.Location = new System.Drawing.Point(108, 68);
            this.cbCreateNewFile.Name = "cbCreateNewFile";
            this.cbCreateNewFile.Size = new System.Drawing.Size(154, 17);
            this.cbCreateNewFile.TabIndex = 2;
            this.cbCreateNewFile.Text = "Overwrite existing file";
            this.cbCreateNewFile.UseVisualStyleBackColor = true;
            // 
            // pathTargetFile
            // 
            this.pathTargetFile.ConnectionAccessModeLabel = null;
            this.pathTargetFile.ConnectionLabel = "File Connection";
            this.pathTargetFile.CurrentConnectionTypes = null;
            this.pathTargetFile.DirectAccessModeLabel = null;
            this.pathTargetFile.DirectLabel = "Direct (File Path)";
            this.pathTargetFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathTargetFile.IsMultiLineValueEdit = false;
            this.pathTargetFile.Location = new System.Drawing.Point(3, 3);
            this.pathTargetFile.MainConnectionLabel = "Connection";
            this.pathTargetFile.MinimumSize = new System.Drawing.Size(160, 60);
            this.pathTargetFile.Mode = TelriTor.Common.ValueAccessMode.DirectValue;
            this.pathTargetFile.Name = "pathTargetFile";
            this.pathTargetFile.PathAccessModeLable = "File Access Mode";
            this.pathTargetFile.ShowPathForConnection = false;
            this.pathTargetFile.Size = new System.Drawing.Size(356, 99);
            this.pathTargetFile.SupportCreateTargetFolder = false;
            this.pathTargetFile.SupportDirect = true;
            this.pathTargetFile.SupportMainConnection = false;
            this.pathTargetFile.SupportOverwriteOption = false;
            this.pathTargetFile.SupportPathConnection = true;
            this.pathTargetFile.SupportPathPlaceholder = false;
            this.pathTargetFile.SupportRecursiveOption = false;
            this.pathTargetFile.SupportSecureEdit = false;
            this.pathTargetFile.SupportVariable = true;
            this.pathTargetFile.TabIndex = 1;
            this.pathTargetFile.VariableAccessModeLabel = null;
            this.pathTargetFile.VariableLabel = "File Variable";
            // 
            // infoPanel1
            // 
            this.infoPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanel1.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.EnableLite3DStyle = true;
            this.infoPanel1.ImageKey = "";
            this.infoPanel1.Location = new System.Drawing.Point(9, 4);
            this.infoPanel1.Message = resources.GetString("infoPanel1.Message");
            this.infoPanel1.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanel1.Name = "infoPanel1";
            this.infoPanel1.ReadMoreLink = "https://bitly.com/cloudfilemanager";
            this.infoPanel1.Size = new System.Drawing.Size(364, 74);
            this.infoPanel1.TabIndex = 4;
            // 
            // DownloadFileTaskPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.infoPanel1);
            this.Controls.Add(this.tabTargetPath);
            this.Controls.Add(this.tabMain);
            this.Name = "DownloadFileTaskPage";
            this.Size = new System.Drawing.Size(384, 383);
            this.tabMain.ResumeLayout(false);
            this.tabPageMainLocation.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabTargetPath.ResumeLayout(false);
            this.tabPageTargetPath.ResumeLayout(false);
            this.tabPageTargetPath.PerformLayout();
            this.ResumeLayout(false);

        }



        #endregion


    }
}
