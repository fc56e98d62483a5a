/*
 * Backs the designer page of an Azure Storage task: it copies the task's stored settings into two
 * path selectors, a filter control, an action combo and checkboxes, and writes them back on save.
 * LoadUI must run before any other member that reads the action, because the combo is filled
 * there. LoadUI then calls SetComponentState, which also runs whenever the user picks another
 * action. SetComponentState derives everything shown from the chosen action: the path sides,
 * labels, the Target group, the Filter tab, checkboxes and the result variable panel. The
 * _isLoading flag stops the combo's change handler from reacting while values are being filled in.
 * Storage connections are acquired only when a browse dialog asks for them.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.Azure.Storage;
using TelriTor.Azure.UI;
using TelriTor.PowerPack.Task;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.IO;

namespace TelriTor.PowerPack.Task.AzureStorageTask
{
    /// <summary>
    /// Editor page for one AzureStorageTask; it reads and writes the task through InnerTask.
    /// </summary>
    public class AzureStorageTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// Source-side storage connection, set only by AcquireSourceConnection; a later call that
        /// finds no usable connection leaves the earlier value in place.
        /// </summary>
        AzureStorageConnection _mainConnection;

        /// <summary>
        /// Target-side counterpart of _mainConnection, set only by AcquireTargetConnection.
        /// </summary>
        AzureStorageConnection _targetConnection;

        /// <summary>
        /// Container and folder wording, built once in the constructor and handed to
        /// TaskUIHelper.ApplyCloudTerms on each refresh.
        /// </summary>
        CloudTerms _cloudFileFolderTerms;

        /// <summary>
        /// Starts true so that control events raised while the designer and LoadUI fill in values
        /// return early in refreshControls.
        /// </summary>
        private bool _isLoading = true;

        private IContainer components = null;
        private GroupBox gpTarget;
        private Label lblAction;
        private ComboBox cmbAction;
        private PathSelection _pathSelSource;
        private PathSelection _pathSelDestination;
        private Panel pnlResultVariable;
        private VariablePicker varPickerRes;
        private Label exVarLabel;
        private CheckBox chkThrowErrorIfSrcNotFound;
        private CheckBox chkDelSrcWhenDone;
        private TabControl tab1;
        private TabPage tabPageSource;
        private TabPage tabPageFilter;
        private FileSystemFilterControl myFilterControl1;
        private CheckBox chkContinueOnError;
        private LinkLabel lnkDescribeOutput;
        private TabPage tabPageHelp;
        private InfoPanel infoPanel1;
        private LinkLabel lnkReadMore;

        public AzureStorageTaskPage(UIBase ui)
            : base(ui, "AzureStorageTask")
        {
            // InitializeComponent wires cmbAction's change handler, so the flag has to be set
            // before that call.
            _isLoading = true;
            InitializeComponent();


            InitCloudTerms();
            InitHelpContent();

            _isLoading = false;
        }

        private void InitCloudTerms()
        {
            _cloudFileFolderTerms = new CloudTerms();
            _cloudFileFolderTerms.SetCloudTerms(Res.AzureStorageTask_LBL_AzureContainerOrFolder, Res.AzureStorageTask_LBL_AzureContainerOrFolder_FileNameOnly, Res.AzureStorageTask_LBL_AzureContainerOrFolder_BatchHelp);
        }
        private void InitHelpContent()
        {
        }

        public bool ValidateUI()
        {
            string errors = String.Empty;

            SetError(errors);
            if (String.IsNullOrEmpty(errors))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Returns null when no task host is attached; SaveUI, LoadUI and SetGroupVisibility
        /// dereference the result without checking.
        /// </summary>
        public AzureStorageTask InnerTask
        {
            get { return Task != null ? (AzureStorageTask)this.Task.InnerObject : null; }
        }

        /// <summary>
        /// Copies every control value onto the task and returns true. An exception is shown to the
        /// user and the method returns false, which can leave some properties already written and
        /// others not.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                AzureStorageTask task = InnerTask;

                task.StorageAction = azureActionSelected;

                // Source fields come only from _pathSelSource, target fields only from
                // _pathSelDestination.
                task.SourceStorageConnection = _pathSelSource.SelectedMainConnectionId;
                task.SourcePathAccessMode = _pathSelSource.SelectedPathAccessMode;
                task.SourcePathValue = _pathSelSource.SelectedPathDirectValue;
                task.SourcePathVariable = _pathSelSource.SelectedPathVariable;
                task.SourcePathConnection = _pathSelSource.SelectedPathConnectionId;
                task.Recursive = _pathSelSource.SelectedRecursive;

                // This action is always stored as recursive, regardless of the checkbox, so the
                // flag read back by LoadUI stays consistent for it.
                if (task.StorageAction == AzureStorageAction.GetBlobServiceStats)
                {
                    task.Recursive = true;
                }

                // Overwrite and create-folder settings are read from the destination selector
                // only, even though LoadUI hands the same stored values to both selectors.
                task.TargetStorageConnection = _pathSelDestination.SelectedMainConnectionId;
                task.TargetPathAccessMode = _pathSelDestination.SelectedPathAccessMode;
                task.TargetPathValue = _pathSelDestination.SelectedPathDirectValue;
                task.TargetPathVariable = _pathSelDestination.SelectedPathVariable;
                task.TargetPathConnection = _pathSelDestination.SelectedPathConnectionId;
                task.OverWriteOption = _pathSelDestination.SelectedOverwriteOption;
                task.CreateMissingTargetFolder = _pathSelDestination.SelectedCreateTargetFolder;

                task.ResultVariable = varPickerRes.SelectedVariableName;
                task.DeleteSourceWhenDone = chkDelSrcWhenDone.Checked;
                task.ThrowErrorIfSourceNotFound = chkThrowErrorIfSrcNotFound.Checked;


                // Filter settings are passed as one object, and LoadUI reads them back with
                // GetFilter.
                task.SetFilter(myFilterControl1.SelectedFilterInfo);

                task.ContinueOnError = chkContinueOnError.Checked;

                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            return false;
        }

        /// <summary>
        /// Unboxes the combo's SelectedValue. With no item selected this throws, so it is only read
        /// after LoadUI has filled the combo.
        /// </summary>
        AzureStorageAction azureActionSelected
        {
            get { return (AzureStorageAction)cmbAction.SelectedValue; }
        }

        /// <summary>
        /// Fills one path selector from stored task values. A local path gets the destination label
        /// and loses the main storage connection; a storage path gets the source label and keeps
        /// the main connection.
        /// </summary>
        void InitPathField(PathSelection pathSel, ValueAccessMode mode, bool isLocalPath, string varName, string connectionId, string directVal, string mainConnId, bool recursive, OverwriteAction overWriteAction, bool createTargetFolder, bool recursiveOption, bool overwriteOption, bool createFolderOption, Dictionary<string, string> suggestedTableValues)
        {
            string pathLabel = Res.AzureStorageTask_LBL_Source;
            if (isLocalPath)
                pathLabel = Res.AzureStorageTask_LBL_Dest;

            bool supportMainConnection = !isLocalPath;

            // The recursive, overwrite and create-folder flags, the variables, the connections and
            // the suggested values are passed through positionally, in the order PopulateData
            // declares them.
            pathSel.PopulateData(mode, supportMainConnection, true, true, isLocalPath, recursiveOption, overwriteOption, createFolderOption, Variables, Connections, false, pathLabel, varName, connectionId, directVal, mainConnId, recursive, overWriteAction, createTargetFolder, typeof(string), VariableService, ConnectionService, this.Task, AutoCompleteSource.FileSystem, "Local File", false, false, suggestedTableValues, false, default(FileOverwriteAction), true);
        }

        /// <summary>
        /// Builds the page from the task, with _isLoading held true throughout. The finally block
        /// clears the flag on success and on failure. An exception is shown and false is returned.
        /// </summary>
        public bool LoadUI()
        {
            _isLoading = true;
            try
            {
                AzureStorageTask task = InnerTask;

                bool sourceIsLocal, targetIsLocal, showTarget;
                bool sourceRecursiveOption, sourceOverwriteOption, sourceCreateFolderOption;
                bool targetRecursiveOption, targetOverwriteOption, targetCreateFolderOption;

                // Fills cmbAction and selects the stored action; everything below that reads
                // azureActionSelected depends on this happening first.
                UIHelper.LoadComboFromEnum(cmbAction, typeof(AzureStorageAction), task.StorageAction, -1, null, null, false, 0);

                ParseStorageAction(task.StorageAction, out sourceIsLocal, out targetIsLocal, out showTarget, out sourceRecursiveOption, out sourceOverwriteOption, out sourceCreateFolderOption, out targetRecursiveOption, out targetOverwriteOption, out targetCreateFolderOption);

                // Set before the selectors are populated; AcquireSourceConnection and
                // AcquireTargetConnection read these flags later.
                _pathSelSource.SupportMainConnection = !sourceIsLocal;
                _pathSelDestination.SupportMainConnection = !targetIsLocal;

                chkDelSrcWhenDone.Checked = task.DeleteSourceWhenDone;
                chkThrowErrorIfSrcNotFound.Checked = task.ThrowErrorIfSourceNotFound;

                // Variable placeholders, passed to both selectors as suggested values.
                Dictionary<string, string> placeholders = SsisHelper.GetVariablePlaceholders(Variables, true, null, null);

                // This action always loads with the recursive box set, whatever was stored,
                // matching the override that SaveUI applies on save.
                bool recursive = task.StorageAction == AzureStorageAction.GetBlobServiceStats
                    || task.Recursive;

                InitPathField(_pathSelSource, task.SourcePathAccessMode, sourceIsLocal, task.SourcePathVariable, task.SourcePathConnection, task.SourcePathValue, task.SourceStorageConnection, recursive, task.OverWriteOption, task.CreateMissingTargetFolder, sourceRecursiveOption, sourceOverwriteOption, sourceCreateFolderOption, placeholders);
                // The destination never loads as recursive, whatever the task holds.
                InitPathField(_pathSelDestination, task.TargetPathAccessMode, targetIsLocal, task.TargetPathVariable, task.TargetPathConnection, task.TargetPathValue, task.TargetStorageConnection, false, task.OverWriteOption, task.CreateMissingTargetFolder, targetRecursiveOption, targetOverwriteOption, targetCreateFolderOption, placeholders);

                // Uses the inherited Placeholders property, not the local placeholders dictionary
                // built above.
                myFilterControl1.SetPlaceholders(Placeholders);
                myFilterControl1.LoadUI(task.GetFilter(), "");

                chkContinueOnError.Checked = task.ContinueOnError;

                // Runs last so that visibility and labels reflect the action just loaded rather
                // than the designer defaults.
                SetComponentState();
                return true;
            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
            finally
            {
                _isLoading = false;
            }
            return false;
        }


        /// <summary>
        /// Recomputes what is shown from the selected action. It is called from LoadUI and from
        /// refreshControls, and its calls run in a fixed order: paths and result panel, checkboxes,
        /// Filter tab, filter refresh, then wording.
        /// </summary>
        void SetComponentState()
        {
            AzureStorageAction actionSelected = azureActionSelected;

            // Visible for the same single action that lnkDescribeOutput_LinkClicked handles.
            lnkDescribeOutput.Visible = actionSelected == AzureStorageAction.ListOfBlobFolders;

            SetGroupVisibility(actionSelected);

            // The task deletes the source of an upload or a download when asked (a move always
            // does).
            bool deleteSourceOption, scansStorage;
            ParseFinder(actionSelected, out deleteSourceOption, out scansStorage);
            chkDelSrcWhenDone.Visible = deleteSourceOption;


            // Shown for the actions whose run reads it: those that copy, move, change or read
            // existing blobs, where a missing source can happen.
            chkThrowErrorIfSrcNotFound.Visible = actionSelected == AzureStorageAction.CopyBlob
                || actionSelected == AzureStorageAction.CopyExtBlob
                || actionSelected == AzureStorageAction.MoveBlob
                || actionSelected == AzureStorageAction.DeleteBlob
                || actionSelected == AzureStorageAction.RenameBlob
                || actionSelected == AzureStorageAction.DeleteBucket
                || actionSelected == AzureStorageAction.SetFileMetaProperties
                || actionSelected == AzureStorageAction.SetBucketPermission
                || (actionSelected >= AzureStorageAction.GetBlobSize && actionSelected <= AzureStorageAction.GetBlobServiceStats);


            // ParseFinder's scan flag decides whether the Filter tab is present.
            SetVisibilityForTabPageFilter(TabPageFilter());

            // Refreshed after the tab may have been re-added, so the filter control lays out with
            // the current state.
            this.myFilterControl1.RefreshUI();

            // Wording is applied after the selectors have been configured, so these labels are the
            // ones that remain.
            ApplyCloudTerms();
        }

        /// <summary>
        /// Relabels both path selectors for the selected action. CreateBucket and DeleteBucket are
        /// flagged separately, since they act on a container rather than on a path inside one.
        /// </summary>
        private void ApplyCloudTerms()
        {
            bool sourceIsLocal, targetIsLocal, showTarget;
            bool sourceRecursiveOption, sourceOverwriteOption, sourceCreateFolderOption;
            bool targetRecursiveOption, targetOverwriteOption, targetCreateFolderOption;

            AzureStorageAction actionSelected = azureActionSelected;

            ParseStorageAction(actionSelected, out sourceIsLocal, out targetIsLocal, out showTarget, out sourceRecursiveOption, out sourceOverwriteOption, out sourceCreateFolderOption, out targetRecursiveOption, out targetOverwriteOption, out targetCreateFolderOption);

            bool isContainerCreateOrDelete = actionSelected == AzureStorageAction.CreateBucket || actionSelected == AzureStorageAction.DeleteBucket;

            TaskUIHelper.ApplyCloudTerms(_pathSelSource, _pathSelDestination, sourceIsLocal, targetIsLocal, showTarget, sourceRecursiveOption, targetRecursiveOption, _cloudFileFolderTerms, "Azure Storage", "Azure Storage", isContainerCreateOrDelete);
        }

        /// <summary>
        /// Sets up the result variable panel and configures both path selectors, including whether
        /// the Target group shows, for the given action.
        /// </summary>
        private void SetGroupVisibility(AzureStorageAction actionSelected)
        {
            AzureStorageTask task = InnerTask;

            bool sourceFixed = IsPathFixed(actionSelected, _pathSelSource);
            bool targetFixed = IsPathFixed(actionSelected, _pathSelDestination);

            // Passed as delegates, so a connection is acquired only when a browse dialog is
            // opened, not on every refresh.
            Func<BrowseFormInputArg> sourceBrowseArg = GetSourceBrowseArg;
            Func<BrowseFormInputArg> targetBrowseArg = GetTargetBrowseArg;

            // Keeps the picker's current choice across action changes. The stored task value is
            // used only while the picker is empty, as on first load.
            string resultVariable = varPickerRes.SelectedVariableName;
            if (string.IsNullOrEmpty(resultVariable))
            {
                resultVariable = task.ResultVariable;
            }

            // The action's name and numeric value are both handed over; TaskUIHelper decides from
            // them whether the panel applies.
            TaskUIHelper.SetResultVariablePicker(pnlResultVariable, varPickerRes, resultVariable, actionSelected.ToString(), (int)actionSelected, VariableService, this.Task, Variables);

            bool sourceIsLocal, targetIsLocal, showTarget;
            bool sourceRecursiveOption, sourceOverwriteOption, sourceCreateFolderOption;
            bool targetRecursiveOption, targetOverwriteOption, targetCreateFolderOption;

            ParseStorageAction(actionSelected, out sourceIsLocal, out targetIsLocal, out showTarget, out sourceRecursiveOption, out sourceOverwriteOption, out sourceCreateFolderOption, out targetRecursiveOption, out targetOverwriteOption, out targetCreateFolderOption);

            // Both sides use the Azure blob browse dialog; showTarget decides whether gpTarget is
            // shown.
            TaskUIHelper.ConfigurePathSelections(
                _pathSelSource
                , sourceIsLocal
                , _pathSelDestination
                , targetIsLocal
                , Res.AzureStorageTask_LBL_Source
                , Res.AzureStorageTask_LBL_Dest
                , sourceFixed
                , targetFixed
                , sourceBrowseArg
                , targetBrowseArg
                , sourceRecursiveOption
                , sourceOverwriteOption
                , targetRecursiveOption
                , targetOverwriteOption
                , gpTarget
                , showTarget
                , BrowseDialogType.AzureBlob
                , BrowseDialogType.AzureBlob
                );
        }

        /// <summary>
        /// Opens the browser at whatever path is typed in the source selector, using
        /// _mainConnection as it stands after the acquire attempt.
        /// </summary>
        private BrowseFormInputArg GetSourceBrowseArg()
        {
            AcquireSourceConnection();
            return new BrowseFormInputArgAzure(_mainConnection, _pathSelSource.SelectedPathDirectValue);
        }

        private BrowseFormInputArg GetTargetBrowseArg()
        {
            AcquireTargetConnection();
            return new BrowseFormInputArgAzure(_targetConnection, _pathSelDestination.SelectedPathDirectValue);
        }

        /// <summary>
        /// Acquires only when the source side allows a main connection, a connection manager is
        /// selected and its inner object is an Azure storage connection manager. In any other case
        /// the field is left as it was.
        /// </summary>
        private void AcquireSourceConnection()
        {
            if (_pathSelSource.SupportMainConnection)
            {
                Microsoft.SqlServer.Dts.Runtime.ConnectionManager connection = _pathSelSource.SelectedMainConnectionManager;
                if (connection != null)
                {
                    var azureConnection = connection.InnerObject as TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager.AzureStorageConnectionManager;
                    if (azureConnection != null)
                    {
                        // The explicit cast throws if AcquireConnection returns anything other
                        // than an AzureStorageConnection.
                        _mainConnection = (AzureStorageConnection)azureConnection.AcquireConnection(null);
                    }
                }
            }
        }

        /// <summary>
        /// Same three checks as AcquireSourceConnection, applied to the destination selector and
        /// _targetConnection.
        /// </summary>
        private void AcquireTargetConnection()
        {
            if (_pathSelDestination.SupportMainConnection)
            {
                Microsoft.SqlServer.Dts.Runtime.ConnectionManager connection = _pathSelDestination.SelectedMainConnectionManager;
                if (connection != null)
                {
                    var azureConnection = connection.InnerObject as TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager.AzureStorageConnectionManager;
                    if (azureConnection != null)
                    {
                        _targetConnection = (AzureStorageConnection)azureConnection.AcquireConnection(null);
                    }
                }
            }
        }

        /// <summary>
        /// What the built task reads for an action (AzureStorageHelper.ParseStorageAction): which
        /// side is a local path, whether there is a target (a rename reads one too), whether the
        /// source is scanned recursively, and the target's overwrite and create-folder options.
        /// </summary>
        static void ParseStorageAction(AzureStorageAction action, out bool sourceIsLocal, out bool targetIsLocal, out bool showTarget,
            out bool sourceRecursiveOption, out bool sourceOverwriteOption, out bool sourceCreateFolderOption,
            out bool targetRecursiveOption, out bool targetOverwriteOption, out bool targetCreateFolderOption)
        {
            // Out slots AzureStorageHelper fills but this page does not use.
            bool deleteSource, targetConnection, container, finder, mask;
            AzureStorageHelper.ParseStorageAction(action, out sourceIsLocal, out targetIsLocal, out showTarget, out deleteSource, out targetConnection,
                out container, out finder, out sourceRecursiveOption, out mask);
            // Example: for RenameBlob the Target group is shown even when the helper reports no
            // target.
            showTarget |= action == AzureStorageAction.RenameBlob;
            // This page never offers overwrite or create-folder on the source, or recursion on the
            // target.
            sourceOverwriteOption = sourceCreateFolderOption = targetRecursiveOption = false;
            // The target's overwrite and create-folder options are offered exactly when a target
            // is shown.
            targetOverwriteOption = targetCreateFolderOption = showTarget;
        }

        /// <summary>
        /// Whether the built task deletes the source when asked, and whether it scans the storage
        /// (the blobs or folders the filter finds).
        /// </summary>
        static void ParseFinder(AzureStorageAction action, out bool deleteSourceOption, out bool scansStorage)
        {
            // Only the delete-source flag and the scan flag are passed back; the other values are
            // discarded.
            bool sourceIsLocal, targetIsLocal, hasTarget, targetConnection, container, finder, mask;
            AzureStorageHelper.ParseStorageAction(action, out sourceIsLocal, out targetIsLocal, out hasTarget, out deleteSourceOption, out targetConnection,
                out container, out finder, out scansStorage, out mask);
        }

        private bool IsPathFixed(AzureStorageAction action, PathSelection pathSel)
        {
            return false;
        }


        /// <summary>
        /// Handler for cmbAction.SelectedIndexChanged; it does nothing while _isLoading is true.
        /// </summary>
        void refreshControls(object sender, EventArgs e)
        {
            if (_isLoading)
                return;

            try
            {
                // Adjusts the path access modes before SetComponentState reads the selectors.
                TaskUIHelper.ApplyAutoPathAccessMode(_pathSelSource, _pathSelDestination);


                SetComponentState();


                // Matches on the upper-cased enum name. For example, CreateBucket becomes
                // "CREATEBUCKET", which contains "CREATE", so the note appears each time the user
                // switches to such an action. It is never shown during load.
                if (azureActionSelected.ToString().ToUpperInvariant().Contains("CREATE") )
                {
                    MessageBox.Show(Res.AzureStorageTask_InfoMsg_CreateExistingContainerError, Res.PowerPackTitleNote, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception ex)
            {
                ex.ShowError(this);
            }
        }



        #region "Tab Filter"

        /// <summary>
        /// The Filter tab is shown for the actions that scan the storage (the blobs or folders the
        /// filter finds); every other action hides it.
        /// </summary>
        private bool TabPageFilter()
        {
            bool deleteSourceOption, scansStorage;
            ParseFinder(azureActionSelected, out deleteSourceOption, out scansStorage);
            return scansStorage;
        }

        /// <summary>
        /// The Contains checks keep the tab from being added twice or removed when absent. The
        /// TabPage object stays in its field while removed. Add appends the page, so a re-added
        /// Filter tab appears after Help.
        /// </summary>
        private void SetVisibilityForTabPageFilter(bool Visibility)
        {
            if (Visibility)
            {
                if (!tab1.TabPages.Contains(tabPageFilter))
                {
                    tab1.TabPages.Add(tabPageFilter);
                }
                return;
            }

            if (tab1.TabPages.Contains(tabPageFilter))
            {
                tab1.TabPages.Remove(tabPageFilter);
            }
        }

        #endregion

        /// <summary>
        /// Shows the column layout of the folder list's output table.
        /// </summary>
        void lnkDescribeOutput_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DataTable returnTable = null;
                // Only the folder list yields a describable table; any other action does nothing.
                switch (azureActionSelected)
                {
                    case AzureStorageAction.ListOfBlobFolders:
                        // AzureStorageHelper supplies the table, so the columns described here
                        // come from the same helper the task uses.
                        returnTable = AzureStorageHelper.CreateFileInfoTable();
                        break;
                }

                if (returnTable == null)
                    return;

                UIHelper.DescribeGetAsAdoTableOperation(returnTable, this);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// Opens the support page through ProcessHelper; this link starts hidden in the designer.
        /// </summary>
        void lnkReadMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenZappyLink(Res.AzureStorageTask_SupportPageUrl24, "", "");
            }
            catch (Exception)
            {
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Layout is suspended while controls are set up and resumed at the end.
        /// chkThrowErrorIfSrcNotFound and chkDelSrcWhenDone share the same location, and
        /// SetComponentState decides which of them is visible. pnlResultVariable and
        /// lnkDescribeOutput start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this._pathSelSource = new PathSelection();
            this.gpTarget = new GroupBox();
            this._pathSelDestination = new PathSelection();
            this.lblAction = new Label();
            this.cmbAction = new ComboBox();
            this.pnlResultVariable = new Panel();
            this.varPickerRes = new VariablePicker();
            this.exVarLabel = new Label();
            this.chkThrowErrorIfSrcNotFound = new CheckBox();
            this.chkDelSrcWhenDone = new CheckBox();
            this.tab1 = new TabControl();
            this.tabPageSource = new TabPage();
            this.tabPageFilter = new TabPage();
            this.myFilterControl1 = new FileSystemFilterControl();
            this.tabPageHelp = new TabPage();
            this.chkContinueOnError = new CheckBox();
            this.lnkDescribeOutput = new LinkLabel();
            this.lnkReadMore = new LinkLabel();
            this.infoPanel1 = new InfoPanel();
            this.gpTarget.SuspendLayout();
            this.pnlResultVariable.SuspendLayout();
            this.tab1.SuspendLayout();
            this.tabPageSource.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.tabPageHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pathSelSource
            // 
            this._pathSelSource.ConnectionAccessModeLabel = null;
            this._pathSelSource.ConnectionLabel = "File Connection";
            this._pathSelSource.CurrentConnectionTypes = null;
            this._pathSelSource.DirectAccessModeLabel = null;
            this._pathSelSource.DirectLabel = "Path";
            this._pathSelSource.Dock = DockStyle.Fill;
            this._pathSelSource.IsMultiLineValueEdit = false;
            this._pathSelSource.Location = new Point(3, 3);
            this._pathSelSource.MainConnectionLabel = "Storage Connection";
            this._pathSelSource.MinimumSize = new Size(360, 60);
            this._pathSelSource.Mode = ValueAccessMode.Direct;
            this._pathSelSource.Name = "_pathSelSource";
            this._pathSelSource.PathAccessModeLable = "Path Access Mode";
            this._pathSelSource.ShowPathForConnection = false;
            this._pathSelSource.Size = new Size(395, 146);
            this._pathSelSource.SupportCreateTargetFolder = false;
            this._pathSelSource.SupportDirect = true;
            this._pathSelSource.SupportMainConnection = true;
            this._pathSelSource.SupportOverwriteOption = false;
            this._pathSelSource.SupportPathConnection = true;
            this._pathSelSource.SupportPathPlaceholder = false;
            this._pathSelSource.SupportRecursiveOption = false;
            this._pathSelSource.SupportSecureEdit = false;
            this._pathSelSource.SupportVariable = true;
            this._pathSelSource.TabIndex = 0;
            this._pathSelSource.VariableAccessModeLabel = null;
            this._pathSelSource.VariableLabel = "Variable";
            // 
            // gpTarget
            // 
            this.gpTarget.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gpTarget.Controls.Add(this._pathSelDestination);
            this.gpTarget.Location = new Point(0, 260);
            this.gpTarget.Name = "gpTarget";
            this.gpTarget.Size = new Size(414, 138);
            this.gpTarget.TabIndex = 1;
            this.gpTarget.TabStop = false;
            this.gpTarget.Text = "Target";
            // 
            // _pathSelDestination
            // 
            this._pathSelDestination.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._pathSelDestination.ConnectionAccessModeLabel = null;
            this._pathSelDestination.ConnectionLabel = "File Connection";
            this._pathSelDestination.CurrentConnectionTypes = null;
            this._pathSelDestination.DirectAccessModeLabel = null;
            this._pathSelDestination.DirectLabel = "Path";
            this._pathSelDestination.IsMultiLineValueEdit = false;
            this._pathSelDestination.Location = new Point(7, 14);
            this._pathSelDestination.MainConnectionLabel = "Storage Connection";
            this._pathSelDestination.MinimumSize = new Size(360, 60);
            this._pathSelDestination.Mode = ValueAccessMode.Direct;
            this._pathSelDestination.Name = "_pathSelDestination";
            this._pathSelDestination.PathAccessModeLable = "Path Access Mode";
            this._pathSelDestination.ShowPathForConnection = false;
            this._pathSelDestination.Size = new Size(401, 114);
            this._pathSelDestination.SupportCreateTargetFolder = false;
            this._pathSelDestination.SupportDirect = true;
            this._pathSelDestination.SupportMainConnection = true;
            this._pathSelDestination.SupportOverwriteOption = false;
            this._pathSelDestination.SupportPathConnection = true;
            this._pathSelDestination.SupportPathPlaceholder = false;
            this._pathSelDestination.SupportRecursiveOption = false;
            this._pathSelDestination.SupportSecureEdit = false;
            this._pathSelDestination.SupportVariable = true;
            this._pathSelDestination.TabIndex = 1;
            this._pathSelDestination.VariableAccessModeLabel = null;
            this._pathSelDestination.VariableLabel = "Variable";
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new Point(3, 6);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new Size(77, 13);
            this.lblAction.TabIndex = 6;
            this.lblAction.Text = "Action:";
            // 
            // cmbAction
            // 
            this.cmbAction.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAction.DropDownWidth = 469;
            this.cmbAction.FormattingEnabled = true;
            this.cmbAction.Location = new Point(86, 3);
            this.cmbAction.Name = "cmbAction";
            this.cmbAction.Size = new Size(269, 21);
            this.cmbAction.TabIndex = 5;
            this.cmbAction.SelectedIndexChanged += new EventHandler(this.refreshControls);
            // 
            // pnlResultVariable
            // 
            this.pnlResultVariable.Controls.Add(this.varPickerRes);
            this.pnlResultVariable.Controls.Add(this.exVarLabel);
            this.pnlResultVariable.Location = new Point(3, 261);
            this.pnlResultVariable.Name = "pnlResultVariable";
            this.pnlResultVariable.Size = new Size(411, 36);
            this.pnlResultVariable.TabIndex = 8;
            this.pnlResultVariable.Visible = false;
            // 
            // varPickerRes
            // 
            this.varPickerRes.DropDownWidth = 400;
            this.varPickerRes.Location = new Point(107, 3);
            this.varPickerRes.Name = "varPickerRes";
            this.varPickerRes.Size = new Size(251, 27);
            this.varPickerRes.TabIndex = 9;
            // 
            // exVarLabel
            // 
            this.exVarLabel.AutoSize = true;
            this.exVarLabel.Location = new Point(0, 11);
            this.exVarLabel.Name = "exVarLabel";
            this.exVarLabel.Size = new Size(78, 13);
            this.exVarLabel.TabIndex = 8;
            this.exVarLabel.Text = "Result Variable";
            // 
            // chkThrowErrorIfSrcNotFound
            // 
            this.chkThrowErrorIfSrcNotFound.AutoSize = true;
            this.chkThrowErrorIfSrcNotFound.Checked = true;
            this.chkThrowErrorIfSrcNotFound.CheckState = CheckState.Checked;
            this.chkThrowErrorIfSrcNotFound.Location = new Point(11, 233);
            this.chkThrowErrorIfSrcNotFound.Name = "chkThrowErrorIfSrcNotFound";
            this.chkThrowErrorIfSrcNotFound.Size = new Size(217, 17);
            this.chkThrowErrorIfSrcNotFound.TabIndex = 11;
            this.chkThrowErrorIfSrcNotFound.Text = "Throw error if source not found";
            this.chkThrowErrorIfSrcNotFound.UseVisualStyleBackColor = true;
            // 
            // chkDelSrcWhenDone
            // 
            this.chkDelSrcWhenDone.AutoSize = true;
            this.chkDelSrcWhenDone.Location = new Point(11, 233);
            this.chkDelSrcWhenDone.Name = "chkDelSrcWhenDone";
            this.chkDelSrcWhenDone.Size = new Size(223, 17);
            this.chkDelSrcWhenDone.TabIndex = 10;
            this.chkDelSrcWhenDone.Text = "Delete source when done";
            this.chkDelSrcWhenDone.UseVisualStyleBackColor = true;
            // 
            // tab1
            // 
            this.tab1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tab1.Controls.Add(this.tabPageSource);
            this.tab1.Controls.Add(this.tabPageFilter);
            this.tab1.Controls.Add(this.tabPageHelp);
            this.tab1.Location = new Point(4, 52);
            this.tab1.Name = "tab1";
            this.tab1.SelectedIndex = 0;
            this.tab1.Size = new Size(409, 178);
            this.tab1.TabIndex = 12;
            // 
            // tabPageSource
            // 
            this.tabPageSource.Controls.Add(this._pathSelSource);
            this.tabPageSource.Location = new Point(4, 22);
            this.tabPageSource.Name = "tabPageSource";
            this.tabPageSource.Padding = new Padding(3);
            this.tabPageSource.Size = new Size(401, 152);
            this.tabPageSource.TabIndex = 0;
            this.tabPageSource.Text = "Source";
            this.tabPageSource.UseVisualStyleBackColor = true;
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.Controls.Add(this.myFilterControl1);
            this.tabPageFilter.Location = new Point(4, 22);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Padding = new Padding(3);
            this.tabPageFilter.Size = new Size(401, 152);
            this.tabPageFilter.TabIndex = 1;
            this.tabPageFilter.Text = "Filter";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // myFilterControl1
            // 
            this.myFilterControl1.Dock = DockStyle.Fill;
            this.myFilterControl1.Location = new Point(3, 3);
            this.myFilterControl1.Name = "myFilterControl1";
            this.myFilterControl1.ShowAdvancedFilter = true;
            this.myFilterControl1.Size = new Size(395, 146);
            this.myFilterControl1.TabIndex = 1;
            // 
            // tabPageHelp
            // 
            this.tabPageHelp.Controls.Add(this.infoPanel1);
            this.tabPageHelp.Controls.Add(this.lnkReadMore);
            this.tabPageHelp.Location = new Point(4, 22);
            this.tabPageHelp.Name = "tabPageHelp";
            this.tabPageHelp.Padding = new Padding(3);
            this.tabPageHelp.Size = new Size(401, 152);
            this.tabPageHelp.TabIndex = 2;
            this.tabPageHelp.Text = "Help";
            this.tabPageHelp.UseVisualStyleBackColor = true;
            // 
            // chkContinueOnError
            // 
            this.chkContinueOnError.AutoSize = true;
            this.chkContinueOnError.Checked = true;
            this.chkContinueOnError.CheckState = CheckState.Checked;
            this.chkContinueOnError.Location = new Point(86, 30);
            this.chkContinueOnError.Name = "chkContinueOnError";
            this.chkContinueOnError.Size = new Size(156, 17);
            this.chkContinueOnError.TabIndex = 13;
            this.chkContinueOnError.Text = "Continue on error";
            this.chkContinueOnError.UseVisualStyleBackColor = true;
            // 
            // lnkDescribeOutput
            // 
            this.lnkDescribeOutput.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lnkDescribeOutput.AutoSize = true;
            this.lnkDescribeOutput.Location = new Point(361, 6);
            this.lnkDescribeOutput.Name = "lnkDescribeOutput";
            this.lnkDescribeOutput.Size = new Size(52, 13);
            this.lnkDescribeOutput.TabIndex = 16;
            this.lnkDescribeOutput.TabStop = true;
            this.lnkDescribeOutput.Text = "More Info";
            this.lnkDescribeOutput.Visible = false;
            this.lnkDescribeOutput.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkDescribeOutput_LinkClicked);
            // 
            // lnkReadMore
            // 
            this.lnkReadMore.AutoSize = true;
            this.lnkReadMore.Location = new Point(9, 66);
            this.lnkReadMore.Name = "lnkReadMore";
            this.lnkReadMore.Size = new Size(52, 13);
            this.lnkReadMore.TabIndex = 17;
            this.lnkReadMore.TabStop = true;
            this.lnkReadMore.Text = "More Info";
            this.lnkReadMore.Visible = false;
            this.lnkReadMore.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkReadMore_LinkClicked);
            // 
            // infoPanel1
            // 
            this.infoPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.infoPanel1.BackColor = Color.LightGoldenrodYellow;
            this.infoPanel1.EnableLite3DStyle = true;
            this.infoPanel1.ImageKey = "";
            this.infoPanel1.Location = new Point(10, 12);
            this.infoPanel1.Message = "Use this task to perform operations on Azure Storage.";
            this.infoPanel1.MessageBackColor = Color.LightGoldenrodYellow;
            this.infoPanel1.MessageForeColor = Color.Maroon;
            this.infoPanel1.Name = "infoPanel1";
            this.infoPanel1.ReadMoreLink = "";
            this.infoPanel1.Size = new Size(380, 42);
            this.infoPanel1.TabIndex = 18;
            // 
            // AzureStorageTaskPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lnkDescribeOutput);
            this.Controls.Add(this.chkContinueOnError);
            this.Controls.Add(this.tab1);
            this.Controls.Add(this.chkThrowErrorIfSrcNotFound);
            this.Controls.Add(this.chkDelSrcWhenDone);
            this.Controls.Add(this.pnlResultVariable);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.cmbAction);
            this.Controls.Add(this.gpTarget);
            this.Name = "AzureStorageTaskPage";
            this.Size = new Size(417, 415);
            this.gpTarget.ResumeLayout(false);
            this.pnlResultVariable.ResumeLayout(false);
            this.pnlResultVariable.PerformLayout();
            this.tab1.ResumeLayout(false);
            this.tabPageSource.ResumeLayout(false);
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageHelp.ResumeLayout(false);
            this.tabPageHelp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
