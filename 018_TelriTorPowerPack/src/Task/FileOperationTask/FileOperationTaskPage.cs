/*
 * Editor page for a file operation task. LoadUI copies the task's stored settings into the action
 * combo, the source and target path selectors, the filter control and the search/replace/encoding
 * fields, and SaveUI writes them back. The selected action decides what is shown. InitUI,
 * InitActionControls and InitPathLabels recompute visibility, path labels and panel placement from
 * it, and OnAction_Change reruns InitUI whenever the combo changes. The isUiLoadging flag is state
 * shared across these methods: it silences that handler while the page fills its own controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.IO;
using TelriTor.IO;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;


namespace TelriTor.PowerPack.Task.FileOperationTask
{
    public partial class FileOperationTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// Set while the constructor or LoadUI fills controls, so OnAction_Change ignores the
        /// SelectedIndexChanged events that loading cmbAction raises. LoadUI clears it in a finally
        /// block, so an exception cannot leave the handler silenced.
        /// </summary>
        bool isUiLoadging;
        /// <summary>
        /// Term lists built once by InitCloudTerms and handed to TaskUIHelper.SetPathLabels each
        /// time the path labels are recomputed.
        /// </summary>
        CloudTerms cloudTerms;
        /// <summary>
        /// Comma-separated connection type names passed to PathSelection.PopulateData for both path
        /// controls.
        /// </summary>
        const string cloudComps = "FILE,FLATFILE";

        private System.ComponentModel.IContainer components = null;

        public FileOperationTaskPage(TelriTor.PowerPack.Common.UIBase ui)
            : base(ui, "FILE CONNECTION")
        {
            // Raised for the whole of construction, so no change event fired during setup reaches
            // OnAction_Change.
            isUiLoadging = true;
            InitializeComponent();
            // Runs during construction, so cloudTerms is already set when LoadUI later reaches
            // InitPathLabels.
            InitCloudTerms();
            InitOtherAttributes();
            isUiLoadging = false;
        }

        void InitCloudTerms()
        {
            cloudTerms = new CloudTerms();
            cloudTerms.SetCloudTerms(Resources.FileOperation_AutoSwitch_CloudTerms,
               Resources.FileOperation_AutoSwitch_DB_Term, Resources.FileOperation_AutoSwitch_DbTerms);
        }

        private void InitOtherAttributes()
        {
        }

        public bool ValidateUI()
        {
            string validationErrors = string.Empty;

            SetError(validationErrors);

            if (string.IsNullOrEmpty(validationErrors))
                return true;

            return false;
        }

        /// <summary>
        /// Null when the page has no Task. Otherwise it is Task.InnerObject cast to
        /// FileOperationTask, and the cast throws InvalidCastException if the inner object is
        /// another type.
        /// </summary>
        public FileOperationTask InnerTask
        {
            get
            {
                return (Task != null) ? (FileOperationTask)Task.InnerObject : null;
            }
        }

        /// <summary>
        /// Copies the action, both path selectors, the result variable, the error flag, the filter
        /// and the text settings into the task. Any exception is shown to the user and the method
        /// returns false instead of propagating it.
        /// </summary>
        public bool SaveUI()
        {

            try
            {
                FileOperationTask t = InnerTask;

                t.Action = Action;

                t.SourcePathConnection = srcPath.SelectedMainConnectionId;
                t.SourcePathAccessMode = srcPath.SelectedPathAccessMode;
                t.SourcePathValue = srcPath.SelectedPathDirectValue;
                t.SourcePathVariable = srcPath.SelectedPathVariable;
                t.SourcePathConnection = srcPath.SelectedPathConnectionId;
                t.Recursive = srcPath.SelectedRecursive;

                t.TargetPathConnection = tgtPath.SelectedMainConnectionId;
                t.TargetPathAccessMode = tgtPath.SelectedPathAccessMode;
                t.TargetPathValue = tgtPath.SelectedPathDirectValue;
                t.TargetPathVariable = tgtPath.SelectedPathVariable;
                t.TargetPathConnection = tgtPath.SelectedPathConnectionId;
                t.OverWriteOption = tgtPath.SelectedOverwriteOption;
                t.CreateMissingTargetFolder = tgtPath.SelectedCreateTargetFolder;

                t.ResultVariable = variablePicker.SelectedVariableName;
                t.ContinueOnError = chkOnError.Checked;

                // The filter is stored through the task's SourceWithFilterBase view, the same type
                // LoadUI reads it back through.
                FileFilterInfo filterInfo = fsFilter.SelectedFilterInfo;
                SourceWithFilterBase src = t;
                if (src != null) src.SetFilter(filterInfo);

                // Search mode, strings, case flag and encoding are written last, by
                // ValidateSaveUI. Its enum casts throw if a combo has no selection, and the catch
                // below then reports the error.
                ValidateSaveUI(t);

                return true;
            }

            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            return false;
        }

        /// <summary>
        /// Forwards one side's stored path settings into PathSelection.PopulateData, with the same
        /// fixed options for both sides; only the three support flags differ. For example, LoadUI
        /// passes isTargetFileOnlyOp, isReadTextOp and supportSrcConn for the source, but isMask,
        /// isWriteTextOp and supportEncoding for the target.
        /// </summary>
        void LoadPath(PathSelection pathCtrl, ValueAccessMode mode, bool supportMainCon
       , string pathVar, string pathCon, string pathVal, string mainCon, bool recursive
      , OverwriteAction overwrite, bool createMissingFolder, bool supportDefOverwrite
        , bool supportCreateMissingTargetFolder, bool supportExtraOption, Dictionary<string, string> placeholders)
        {
            string direct_desc = Resources.FileOperationTaskSettingsPath;
            pathCtrl.PopulateData(mode, false, true, true, true, supportDefOverwrite, supportCreateMissingTargetFolder, supportExtraOption
            , Variables, Connections, false, direct_desc, pathVar, pathCon, pathVal, "", recursive, overwrite
            , createMissingFolder, typeof(string), VariableService, ConnectionService, Task, AutoCompleteSource.FileSystem, cloudComps, false
            , false, placeholders, false, default(FileOverwriteAction), true);
        }


        /// <summary>
        /// Fills every control from InnerTask and then calls InitUI. The combos must be loaded
        /// first, because InitUI, InitActionControls and InitPathLabels all read the current action
        /// back from cmbAction. If anything throws, the error is shown and the method returns
        /// false.
        /// </summary>
        public bool LoadUI()
        {
            isUiLoadging = true;

            try
            {
                FileOperationTask t = InnerTask;
                //Populate Required UI

                UIHelper.LoadComboFromEnum(cmbAction, typeof(FileOperationAction), t.Action, -1);


                #region "UI Population STMT"

                // These initial values are never read: ParseStorageAction must assign every out
                // argument before it returns.
                bool isCopyOrMove = true;
                bool isDeleteOrRename = true;
                bool isFileOnlyOp = true;
                bool isTargetFileOnlyOp = false;
                bool isReadTextOp = false;
                bool supportSrcConn = false;
                bool isMask = false;
                bool supportEncoding = false;
                bool isWriteTextOp = false;


                FileOperationTask.ParseStorageAction(t.Action, out isCopyOrMove, out isDeleteOrRename, out isFileOnlyOp, out isTargetFileOnlyOp,
                    out isReadTextOp, out supportSrcConn, out isMask, out isWriteTextOp, out supportEncoding);
                // A path control offers its main connection only when its side's flag is false.
                // The source is keyed on isCopyOrMove and the target on isDeleteOrRename.
                srcPath.SupportMainConnection = !isCopyOrMove;
                tgtPath.SupportMainConnection = !isDeleteOrRename;
                chkOnError.Checked = t.ContinueOnError;

                LoadPath(srcPath, t.SourcePathAccessMode, isCopyOrMove
                , t.SourcePathVariable, t.SourcePathConnection, t.SourcePathValue, null, t.Recursive
                , t.OverWriteOption, t.CreateMissingTargetFolder
                , isTargetFileOnlyOp, isReadTextOp, supportSrcConn, Placeholders);

                LoadPath(tgtPath, t.TargetPathAccessMode, isDeleteOrRename
                , t.TargetPathVariable, t.TargetPathConnection, t.TargetPathValue, null, false, t.OverWriteOption, t.CreateMissingTargetFolder
                , isMask, isWriteTextOp, supportEncoding, Placeholders);


                // Read through an explicit SourceWithFilterBase cast, the same base type that
                // SaveUI writes the filter back through.
                FileFilterInfo filterInfo = ((TelriTor.PowerPack.Common.SourceWithFilterBase)t).GetFilter();

                fsFilter.SetPlaceholders(Placeholders);
                fsFilter.LoadUI(filterInfo, "");

                // Runs before InitUI, so the panels InitUI makes visible already hold the task's
                // values.
                LoadSaveUI(t);

                InitUI();
                #endregion

                return true;
            }

            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            finally
            {
                isUiLoadging = false;
            }
            return false;
        }

        /// <summary>
        /// Loads the search mode and encoding combos from their enums with the task's values
        /// selected. It then fills the search and replace boxes, hides their browse buttons and
        /// gives both the page's placeholders.
        /// </summary>
        void LoadSaveUI(FileOperationTask t)
        {
            #region "UI Loading STMT"

            UIHelper.LoadComboFromEnum(cmbSearchMode, typeof(SearchMode), t.SearchMode, -1, null, null, false, 0);
            UIHelper.LoadComboFromEnum(cmbEncoding, typeof(EncodingType), t.Encoding, -1, null, null, false, 0);


            txtSearchString.Text = t.SearchString;
            txtReplaceString.Text = t.ReplaceString;

            chkIgnoreCase.Checked = t.SearchIgnoreCase;

            txtSearchString.BrowseButton.Visible = false;
            txtReplaceString.BrowseButton.Visible = false;


            txtReplaceString.SetPlaceholders(Placeholders, ReadVariable);
            txtSearchString.SetPlaceholders(Placeholders, ReadVariable);

            #endregion
        }

        /// <summary>
        /// Writes the text-action settings back without checking them. Each combo's SelectedValue
        /// is cast straight to its enum type.
        /// </summary>
        void ValidateSaveUI(FileOperationTask t)
        {
            #region "UI Saving STMT"
            t.SearchMode = ((SearchMode)cmbSearchMode.SelectedValue);
            t.SearchString = txtSearchString.Text;
            t.ReplaceString = txtReplaceString.Text;

            t.SearchIgnoreCase = chkIgnoreCase.Checked;
            t.Encoding = ((EncodingType)cmbEncoding.SelectedValue);
            #endregion
        }


        /// <summary>
        /// Recomputes what the page shows for the selected action. With SearchAndReplaceInFile,
        /// both pnlTextActions and pnlRead are visible. With WriteTextFile, only pnlRead is, and
        /// InitActionControls moves it into the Source tab. With GetSourceFileList or
        /// GetSourceFolderList, the Describe link appears.
        /// </summary>
        void InitUI()
        {
            FileOperationAction currentAction = Action;
            #region "UI Visibility/Color/Text Changer Logic HERE"
            ShowGetAsAdoTable.Visible = (currentAction == FileOperationAction.GetSourceFileList ||
                currentAction == FileOperationAction.GetSourceFolderList);
            InitActionControls(currentAction);
            chkOnError.Visible = true;
            bool isCopyOrMove = currentAction == FileOperationAction.CopyOrMoveFilesByFileMask;
            bool isReadOrWriteText = (currentAction == FileOperationAction.WriteTextFile);

            TaskUIHelper.SetControlGroup(isCopyOrMove, isReadOrWriteText, srcPath, tgtPath);
            fsFilter.RefreshUI();

            pnlTextActions.Visible = currentAction == FileOperationAction.SearchAndReplaceInFile;
            // Both operands are plain bools, so the non-short-circuit | gives the same result as
            // ||.
            pnlRead.Visible = (currentAction == FileOperationAction.ConvertFileEncoding || currentAction == FileOperationAction.SearchAndReplaceInFile) | isReadOrWriteText;

            InitPathLabels();
            #endregion
        }

        /// <summary>
        /// Parses the action again and passes the flags, the cloud terms and the derived action
        /// checks to TaskUIHelper.SetPathLabels. For copy or move by file mask, it also puts a
        /// watermark in the target path box.
        /// </summary>
        void InitPathLabels()
        {
            bool isCopyOrMove, isDeleteOrRename, isFileOnlyOp;
            bool isTargetFileOnlyOp = false;
            bool isReadTextOp = false;
            bool isMask = false;
            bool isWriteTextOp = false;
            bool supportSrcConn, supportEncoding;
            FileOperationAction action = Action;

            FileOperationTask.ParseStorageAction(action, out isCopyOrMove, out isDeleteOrRename, out isFileOnlyOp, out isTargetFileOnlyOp,
                out isReadTextOp, out supportSrcConn, out isMask, out isWriteTextOp, out supportEncoding);

            bool isExistsCheck = action == FileOperationAction.CheckFileExists || action == FileOperationAction.CheckFolderExists;
            bool isCopyOrMoveByMask = action == FileOperationAction.CopyOrMoveFilesByFileMask;
            bool isReadOrWriteText = action == FileOperationAction.WriteTextFile;
            bool isCreateAction = action == FileOperationAction.CreateFolder || action == FileOperationAction.CreateEmptyFile;

            TaskUIHelper.SetPathLabels(srcPath, tgtPath, isCopyOrMove, isDeleteOrRename, isFileOnlyOp, isTargetFileOnlyOp, isMask
                , cloudTerms, isCopyOrMoveByMask, isReadOrWriteText, isCreateAction
                , Resources.FileOperation_SourcePath, Resources.FileOperation_SourcePath, false, isExistsCheck);

            if (isCopyOrMoveByMask)
            {
                tgtPath.SetWaterMark(Resources.FileOperation_TargetPathWaterMark);
            }
        }

        /// <summary>
        /// Configures the result variable picker and both path controls for the action, then places
        /// pnlRead. For WriteTextFile it is docked at the bottom of the Source tab; for any other
        /// action it goes back onto the page with no docking.
        /// </summary>
        void InitActionControls(FileOperationAction action)
        {
            bool isCopyOrMoveByMask = action == FileOperationAction.CopyOrMoveFilesByFileMask;
            bool isReadOrWriteText = action == FileOperationAction.WriteTextFile;
            FileOperationTask t = InnerTask;

            bool srcVariableProvidesValue = VariableProvidesValue(action, srcPath);
            bool tgtVariableProvidesValue = VariableProvidesValue(action, tgtPath);

            bool isCopyOrMove = true;
            bool isDeleteOrRename = true;
            bool isFileOnlyOp = true;
            bool isTargetFileOnlyOp = false;
            bool isReadTextOp = false;
            bool isMask = false;
            bool isWriteTextOp = false;
            bool supportSrcConn = false;
            bool supportEncoding = false;

            // Prefers what the picker shows now and falls back to the task's stored variable only
            // when that is empty, so switching actions keeps a choice that has not been saved yet.
            string resultVariable = variablePicker.SelectedVariableName;
            if (string.IsNullOrEmpty(resultVariable))
                resultVariable = t.ResultVariable;

            TaskUIHelper.SetResultVariablePicker(pnlResult, variablePicker, resultVariable
                , action.ToString(), (int)action, VariableService, Task, Variables);

            FileOperationTask.ParseStorageAction(action, out isCopyOrMove, out isDeleteOrRename, out isFileOnlyOp, out isTargetFileOnlyOp,
                out isReadTextOp, out supportSrcConn, out isMask, out isWriteTextOp, out supportEncoding);

            TaskUIHelper.SetPathControls(srcPath, isCopyOrMove, tgtPath, isDeleteOrRename, isReadOrWriteText, isCopyOrMoveByMask
                , null, Resources.FileOperationTaskSettingsPath, srcVariableProvidesValue, tgtVariableProvidesValue, null, null
                , isTargetFileOnlyOp, isReadTextOp, isMask, isWriteTextOp, tabControl1, isFileOnlyOp
                , BrowseDialogType.FileCreate, BrowseDialogType.FileCreate);

            if (isReadOrWriteText)
            {
                pnlRead.Parent = tabSource;
                pnlRead.Dock = DockStyle.Bottom;
                // Returning here keeps the lines below from moving the panel back onto the page.
                return;
            }

            pnlRead.Parent = this;
            pnlRead.Dock = DockStyle.None;
        }

        bool VariableProvidesValue(FileOperationAction action, PathSelection pathCtrl)
        {
            return false;
        }

        #region Events
        /// <summary>
        /// Does nothing while isUiLoadging is set. Otherwise it refreshes variable visibility and
        /// reruns InitUI for the new action, showing any exception instead of letting it escape the
        /// event.
        /// </summary>
        void OnAction_Change(object sender, EventArgs e)
        {
            if (isUiLoadging) return;

            try
            {
                TaskUIHelper.SetVariableVisibilityAtDesignTime(srcPath, tgtPath);
                InitUI();

            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }

        /// <summary>
        /// Builds a data table from an empty file or folder list and passes it to
        /// DescribeGetAsAdoTableOperation to show the table's layout.
        /// </summary>
        private void OnGetAsAdoTableClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (Action == FileOperationAction.GetSourceFileList)
                {
                    List<System.IO.FileSystemInfo> fileList = null;

                    UIHelper.DescribeGetAsAdoTableOperation(FileHelper.GetFileInfoDataTable(new List<System.IO.FileSystemInfo>(), new FileSpecs(""), ref fileList), this);


                }

                if (Action == FileOperationAction.GetSourceFolderList)
                {
                    List<System.IO.FileSystemInfo> fileList = null;
                    UIHelper.DescribeGetAsAdoTableOperation(FileHelper.GetDirectoryInfoDataTable(new List<System.IO.FileSystemInfo>(), new FileSpecs(""), ref fileList), this);


                }
            }
            catch (Exception)
            {
            }
        }
        #endregion



        /// <summary>
        /// Every action-dependent method reads the action from the combo here, not from the task,
        /// so a selection that has not been saved takes effect at once.
        /// </summary>
        private FileOperationAction Action { get { return (FileOperationAction)cmbAction.SelectedValue; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout. Both path controls start with SupportMainConnection false, and
        /// pnlResult, pnlTextActions and pnlRead start hidden. cmbAction's SelectedIndexChanged and
        /// the Describe link's click handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.srcPath = new TelriTor.PowerPack.Controls.PathSelection();
            this.tgtPath = new TelriTor.PowerPack.Controls.PathSelection();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbAction = new System.Windows.Forms.ComboBox();
            this.pnlResult = new System.Windows.Forms.Panel();
            this.variablePicker = new TelriTor.PowerPack.Controls.VariablePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.chkOnError = new System.Windows.Forms.CheckBox();
            this.tabControlSrcTgt = new System.Windows.Forms.TabControl();
            this.tabSource = new System.Windows.Forms.TabPage();
            this.tabTarget = new System.Windows.Forms.TabPage();
            this.fsFilter = new TelriTor.Common.UI.Controls.FileSystemFilterControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ShowGetAsAdoTable = new System.Windows.Forms.LinkLabel();
            this.pnlTextActions = new System.Windows.Forms.Panel();
            this.chkIgnoreCase = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtReplaceString = new TelriTor.Common.UI.Controls.PathTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbSearchMode = new System.Windows.Forms.ComboBox();
            this.txtSearchString = new TelriTor.Common.UI.Controls.PathTextBox();
            this.pnlRead = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbEncoding = new System.Windows.Forms.ComboBox();
            this.pnlResult.SuspendLayout();
            this.tabControlSrcTgt.SuspendLayout();
            this.tabSource.SuspendLayout();
            this.tabTarget.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.pnlTextActions.SuspendLayout();
            this.pnlRead.SuspendLayout();
            this.SuspendLayout();
            // 
            // srcPath
            // 
            this.srcPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.srcPath.ConnectionAccessModeLabel = null;
            this.srcPath.ConnectionLabel = "Connection :";
            this.srcPath.CurrentConnectionTypes = null;
            this.srcPath.DirectAccessModeLabel = null;
            this.srcPath.DirectLabel = "Value :";
            this.srcPath.IsMultiLineValueEdit = false;
            this.srcPath.Location = new System.Drawing.Point(9, 9);
            this.srcPath.MainConnectionLabel = "AWS :";
            this.srcPath.MinimumSize = new System.Drawing.Size(360, 60);
            this.srcPath.Mode = TelriTor.Common.ValueAccessMode.PackageVariable;
            this.srcPath.Name = "srcPath";
            this.srcPath.PathAccessModeLable = "Path :";
            this.srcPath.ShowPathForConnection = false;
            this.srcPath.Size = new System.Drawing.Size(381, 86);
            this.srcPath.SupportCreateTargetFolder = false;
            this.srcPath.SupportDirect = true;
            this.srcPath.SupportMainConnection = false;
            this.srcPath.SupportOverwriteOption = false;
            this.srcPath.SupportPathConnection = true;
            this.srcPath.SupportPathPlaceholder = false;
            this.srcPath.SupportRecursiveOption = true;
            this.srcPath.SupportSecureEdit = false;
            this.srcPath.SupportVariable = true;
            this.srcPath.TabIndex = 0;
            this.srcPath.VariableAccessModeLabel = null;
            this.srcPath.VariableLabel = "Variable :";
            // 
            // tgtPath
            // 
            this.tgtPath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tgtPath.ConnectionAccessModeLabel = null;
            this.tgtPath.ConnectionLabel = "Connection :";
            this.tgtPath.CurrentConnectionTypes = null;
            this.tgtPath.DirectAccessModeLabel = null;
            this.tgtPath.DirectLabel = "Value :";
            this.tgtPath.IsMultiLineValueEdit = false;
            this.tgtPath.Location = new System.Drawing.Point(7, 8);
            this.tgtPath.MainConnectionLabel = "AWS :";
            this.tgtPath.MinimumSize = new System.Drawing.Size(360, 60);
            this.tgtPath.Mode = TelriTor.Common.ValueAccessMode.PackageVariable;
            this.tgtPath.Name = "tgtPath";
            this.tgtPath.PathAccessModeLable = "Path :";
            this.tgtPath.ShowPathForConnection = false;
            this.tgtPath.Size = new System.Drawing.Size(383, 117);
            this.tgtPath.SupportCreateTargetFolder = true;
            this.tgtPath.SupportDirect = true;
            this.tgtPath.SupportMainConnection = false;
            this.tgtPath.SupportOverwriteOption = true;
            this.tgtPath.SupportPathConnection = true;
            this.tgtPath.SupportPathPlaceholder = false;
            this.tgtPath.SupportRecursiveOption = false;
            this.tgtPath.SupportSecureEdit = false;
            this.tgtPath.SupportVariable = true;
            this.tgtPath.TabIndex = 1;
            this.tgtPath.VariableAccessModeLabel = null;
            this.tgtPath.VariableLabel = "Variable :";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 15);
            this.label1.TabIndex = 6;
            this.label1.Text = "Action";
            // 
            // cmbAction
            // 
            this.cmbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAction.FormattingEnabled = true;
            this.cmbAction.Location = new System.Drawing.Point(46, 3);
            this.cmbAction.Name = "cmbAction";
            this.cmbAction.Size = new System.Drawing.Size(275, 21);
            this.cmbAction.TabIndex = 5;
            this.cmbAction.SelectedIndexChanged += new System.EventHandler(this.OnAction_Change);
            // 
            // pnlResult
            // 
            this.pnlResult.Controls.Add(this.variablePicker);
            this.pnlResult.Controls.Add(this.label3);
            this.pnlResult.Location = new System.Drawing.Point(20, 239);
            this.pnlResult.Name = "pnlResult";
            this.pnlResult.Size = new System.Drawing.Size(390, 36);
            this.pnlResult.TabIndex = 8;
            this.pnlResult.Visible = false;
            // 
            // variablePicker
            // 
            this.variablePicker.DropDownWidth = 400;
            this.variablePicker.Location = new System.Drawing.Point(99, 5);
            this.variablePicker.Name = "variablePicker";
            this.variablePicker.Size = new System.Drawing.Size(251, 27);
            this.variablePicker.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 15);
            this.label3.TabIndex = 8;
            this.label3.Text = "Save Result To :";
            // 
            // chkOnError
            // 
            this.chkOnError.AutoSize = true;
            this.chkOnError.Checked = true;
            this.chkOnError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOnError.Location = new System.Drawing.Point(46, 30);
            this.chkOnError.Name = "chkOnError";
            this.chkOnError.Size = new System.Drawing.Size(272, 19);
            this.chkOnError.TabIndex = 11;
            this.chkOnError.Text = "Continue on file error (ignore locked/denied file)";
            this.chkOnError.UseVisualStyleBackColor = true;
            // 
            // tabControlSrcTgt
            // 
            this.tabControlSrcTgt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlSrcTgt.Controls.Add(this.tabSource);
            this.tabControlSrcTgt.Controls.Add(this.tabTarget);
            this.tabControlSrcTgt.Location = new System.Drawing.Point(5, 51);
            this.tabControlSrcTgt.Name = "tabControlSrcTgt";
            this.tabControlSrcTgt.SelectedIndex = 0;
            this.tabControlSrcTgt.Size = new System.Drawing.Size(407, 182);
            this.tabControlSrcTgt.TabIndex = 12;
            // 
            // tabSource
            // 
            this.tabSource.Controls.Add(this.srcPath);
            this.tabSource.Location = new System.Drawing.Point(4, 22);
            this.tabSource.Name = "tabSource";
            this.tabSource.Padding = new System.Windows.Forms.Padding(3);
            this.tabSource.Size = new System.Drawing.Size(399, 156);
            this.tabSource.TabIndex = 0;
            this.tabSource.Text = "Source";
            this.tabSource.UseVisualStyleBackColor = true;
            // 
            // tabTarget
            // 
            this.tabTarget.Controls.Add(this.fsFilter);
            this.tabTarget.Location = new System.Drawing.Point(4, 22);
            this.tabTarget.Name = "tabTarget";
            this.tabTarget.Padding = new System.Windows.Forms.Padding(3);
            this.tabTarget.Size = new System.Drawing.Size(399, 156);
            this.tabTarget.TabIndex = 1;
            this.tabTarget.Text = "Filter";
            this.tabTarget.UseVisualStyleBackColor = true;
            // 
            // fsFilter
            // 
            this.fsFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fsFilter.Location = new System.Drawing.Point(3, 3);
            this.fsFilter.Name = "fsFilter";
            this.fsFilter.ShowAdvancedFilter = true;
            this.fsFilter.Size = new System.Drawing.Size(393, 150);
            this.fsFilter.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(5, 242);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(406, 152);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tgtPath);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(398, 126);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Target";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // ShowGetAsAdoTable
            // 
            this.ShowGetAsAdoTable.AutoSize = true;
            this.ShowGetAsAdoTable.Location = new System.Drawing.Point(328, 8);
            this.ShowGetAsAdoTable.Name = "ShowGetAsAdoTable";
            this.ShowGetAsAdoTable.Size = new System.Drawing.Size(59, 15);
            this.ShowGetAsAdoTable.TabIndex = 14;
            this.ShowGetAsAdoTable.TabStop = true;
            this.ShowGetAsAdoTable.Text = "Describe";
            this.ShowGetAsAdoTable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnGetAsAdoTableClick);
            // 
            // pnlTextActions
            // 
            this.pnlTextActions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTextActions.Controls.Add(this.chkIgnoreCase);
            this.pnlTextActions.Controls.Add(this.label5);
            this.pnlTextActions.Controls.Add(this.txtReplaceString);
            this.pnlTextActions.Controls.Add(this.label4);
            this.pnlTextActions.Controls.Add(this.label6);
            this.pnlTextActions.Controls.Add(this.cmbSearchMode);
            this.pnlTextActions.Controls.Add(this.txtSearchString);
            this.pnlTextActions.Location = new System.Drawing.Point(11, 272);
            this.pnlTextActions.Name = "pnlTextActions";
            this.pnlTextActions.Size = new System.Drawing.Size(394, 116);
            this.pnlTextActions.TabIndex = 15;
            this.pnlTextActions.Visible = false;
            // 
            // chkIgnoreCase
            // 
            this.chkIgnoreCase.AutoSize = true;
            this.chkIgnoreCase.Checked = true;
            this.chkIgnoreCase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIgnoreCase.Location = new System.Drawing.Point(108, 94);
            this.chkIgnoreCase.Name = "chkIgnoreCase";
            this.chkIgnoreCase.Size = new System.Drawing.Size(93, 19);
            this.chkIgnoreCase.TabIndex = 15;
            this.chkIgnoreCase.Text = "Ignore case";
            this.chkIgnoreCase.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(78, 15);
            this.label5.TabIndex = 14;
            this.label5.Text = "Replace With :";
            // 
            // txtReplaceString
            // 
            this.txtReplaceString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReplaceString.Location = new System.Drawing.Point(108, 66);
            this.txtReplaceString.Name = "txtReplaceString";
            this.txtReplaceString.Size = new System.Drawing.Size(276, 22);
            this.txtReplaceString.SupportPlaceHolders = true;
            this.txtReplaceString.TabIndex = 13;
            this.txtReplaceString.WaterMarkText = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 42);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 15);
            this.label4.TabIndex = 12;
            this.label4.Text = "Search for";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 15);
            this.label6.TabIndex = 11;
            this.label6.Text = "Search Mode :";
            // 
            // cmbSearchMode
            // 
            this.cmbSearchMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSearchMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSearchMode.FormattingEnabled = true;
            this.cmbSearchMode.Location = new System.Drawing.Point(108, 7);
            this.cmbSearchMode.Name = "cmbSearchMode";
            this.cmbSearchMode.Size = new System.Drawing.Size(276, 21);
            this.cmbSearchMode.TabIndex = 10;
            // 
            // txtSearchString
            // 
            this.txtSearchString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearchString.Location = new System.Drawing.Point(108, 37);
            this.txtSearchString.Name = "txtSearchString";
            this.txtSearchString.Size = new System.Drawing.Size(276, 22);
            this.txtSearchString.SupportPlaceHolders = true;
            this.txtSearchString.TabIndex = 9;
            this.txtSearchString.WaterMarkText = "";
            // 
            // pnlRead
            // 
            this.pnlRead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRead.Controls.Add(this.label2);
            this.pnlRead.Controls.Add(this.cmbEncoding);
            this.pnlRead.Location = new System.Drawing.Point(11, 240);
            this.pnlRead.Name = "pnlRead";
            this.pnlRead.Size = new System.Drawing.Size(394, 58);
            this.pnlRead.TabIndex = 16;
            this.pnlRead.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 15);
            this.label2.TabIndex = 11;
            this.label2.Text = "Encoding";
            // 
            // cmbEncoding
            // 
            this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncoding.FormattingEnabled = true;
            this.cmbEncoding.Location = new System.Drawing.Point(108, 7);
            this.cmbEncoding.Name = "cmbEncoding";
            this.cmbEncoding.Size = new System.Drawing.Size(159, 21);
            this.cmbEncoding.TabIndex = 10;
            // 
            // FileOperationTaskPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlRead);
            this.Controls.Add(this.pnlTextActions);
            this.Controls.Add(this.ShowGetAsAdoTable);
            this.Controls.Add(this.pnlResult);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.tabControlSrcTgt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbAction);
            this.Controls.Add(this.chkOnError);
            this.Name = "FileOperationTaskPage";
            this.Size = new System.Drawing.Size(417, 423);
            this.pnlResult.ResumeLayout(false);
            this.pnlResult.PerformLayout();
            this.tabControlSrcTgt.ResumeLayout(false);
            this.tabSource.ResumeLayout(false);
            this.tabTarget.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.pnlTextActions.ResumeLayout(false);
            this.pnlTextActions.PerformLayout();
            this.pnlRead.ResumeLayout(false);
            this.pnlRead.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PathSelection srcPath;
        private PathSelection tgtPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbAction;
        private System.Windows.Forms.Panel pnlResult;
        private VariablePicker variablePicker;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkOnError;
        private System.Windows.Forms.TabControl tabControlSrcTgt;
        private System.Windows.Forms.TabPage tabSource;
        private System.Windows.Forms.TabPage tabTarget;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.LinkLabel ShowGetAsAdoTable;
        private System.Windows.Forms.Panel pnlTextActions;
        private System.Windows.Forms.Label label5;
        private TelriTor.Common.UI.Controls.PathTextBox txtReplaceString;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbSearchMode;
        private TelriTor.Common.UI.Controls.PathTextBox txtSearchString;
        private System.Windows.Forms.Panel pnlRead;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbEncoding;
        private System.Windows.Forms.CheckBox chkIgnoreCase;
        private TelriTor.Common.UI.Controls.FileSystemFilterControl fsFilter;
    }
}
