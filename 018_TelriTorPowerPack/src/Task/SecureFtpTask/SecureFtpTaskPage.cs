/*
 * Provides the editor page for a secure FTP task: it copies the task's saved settings into its
 * controls and writes them back when saved. LoadUI fills the action combo, the source and target
 * path selectors, the check boxes and the file filter from the task, then calls RefreshActionUI.
 * RefreshActionUI sets which controls, links and tabs are shown for the selected action, through
 * InitActionControls, SetTabPageVisiblity and RefreshUIState. SaveUI reads every control back into
 * the task. The m_ReloadingUI flag is shared state: while it is set, the action combo's change
 * handler does nothing, so loading controls from code does not reset the user's paths. FTP
 * connections for the browse dialogs are acquired only when a browse is requested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.IO;
using TelriTor.IO.Ftp;
using TelriTor.IO.UI;
using TelriTor.PowerPack;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.SecureFtpTask;


namespace TelriTor.PowerPack.Task.SecureFtpTask
{
    public class SecureFtpTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// Set while controls are filled from code, in the constructor and in LoadUI.
        /// cboAction_SelectedIndexChanged returns at once while it is true, so selecting the saved
        /// action does not run DeepResetParams on the paths that were just loaded.
        /// </summary>
        private Boolean m_ReloadingUI = true;

        /// <summary>
        /// Filled by GetSourceFtpConnection and GetTargetFtpConnection just before a browse dialog
        /// opens. They keep their last value when no new connection is acquired.
        /// </summary>
        private FtpStorageConnection m_sourceFtpConn = null;
        private FtpStorageConnection m_targetFtpConn = null;

        /// <summary>
        /// Built once in InitializeHelpProvider and handed to TaskUIHelper.SetCtrlValue on every
        /// RefreshUIState call.
        /// </summary>
        private CloudTerms m_cloudTerms;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpTarget;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.ComboBox cbAction;
        private TelriTor.PowerPack.Controls.PathSelection pathSelectionSource;
        private TelriTor.PowerPack.Controls.PathSelection pathSelectionTarget;
        private System.Windows.Forms.Panel pnlResultVariable;
        private TelriTor.PowerPack.Controls.VariablePicker variablePicker;
        private System.Windows.Forms.Label lblResultVariable;
        /// <summary>
        /// This box and chkErrIfSrcNotFound share the same spot on the page. RefreshActionUI shows
        /// this one only for DownloadFile and UploadFile, and the other only for the delete actions
        /// and Rename, so at most one of them is visible at a time.
        /// </summary>
        private System.Windows.Forms.CheckBox chkDeleteSourceWhenDone;
        private System.Windows.Forms.CheckBox chkErrIfSrcNotFound;
        private System.Windows.Forms.TabControl tabsSource;
        private System.Windows.Forms.TabPage tabPageSource;
        private System.Windows.Forms.TabPage tabPageFilter;
        private System.Windows.Forms.CheckBox chkContinueOnFailure;
        private TelriTor.Common.UI.Controls.FileSystemFilterControl fileFilterCtrl;
        private System.Windows.Forms.LinkLabel lnkShowOutputColumns;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.CheckBox chkUsePartialExtWhileTransfer;
        private System.Windows.Forms.LinkLabel lnkMoreInfo;


        #region IManager Members

        /// <summary>
        /// The reload flag is raised before the designer code runs and lowered afterwards. Events
        /// raised while the controls are being built are therefore ignored by the action handler.
        /// </summary>
        public SecureFtpTaskPage(UIBase ui)
            : base(ui, "SecureFtpTask")
        {
            m_ReloadingUI = true;

            InitializeComponent();
            InitializeHelpProvider();
            InitializeLocalCode();

            m_ReloadingUI = false;
        }


        /// <summary>
        /// Sets up the help terms in one call: a file system entry, the title "Secure FTP" and a
        /// block of provider help text. The result is kept in m_cloudTerms for later use by
        /// RefreshUIState.
        /// </summary>
        private void InitializeHelpProvider()
        {
            m_cloudTerms = new CloudTerms();
            m_cloudTerms.SetCloudTerms(
                @"FileSystem|{""ActionType"":""1"",""ActionText"":""Supports Local, UNC and Cloud Paths"",""ActionLink"":""{baseUrl}/microsoftsqlserversqlserverintegrationservicessisstasks/46551/filesystem-tasks-list-of-local-file-system-cloud-and-unc-operations/?utm_source=web&utm_medium=referral&utm_campaign=ssismarkplus&utm_id=upw"";""ActionParam"":""""}", "Secure FTP",
@"
[FtpTaskPageHelp]:cloud-aws-s3-file-management,[FtpTaskPageHelp]:cloud-azure-blob-file-management,[FtpTaskPageHelp]:cloud-google-cloud-files-management,[FtpTaskPageHelp]:cloud-dropbox-file-management,[OneDrive]&sa+tool|Supports{{{provider}}}|Supports Local, UNC, Secure Ftp, Secure Sftp, Azure Blob, Azure Data Lake, Dropbox, AWS S3, OneDrive and Google Cloud storage operations. This can be useful if you want to migrate data from secure ftp to cloud or from any source to other format (CSV, JSON or XML). <hr /> Most attractive thing of this task is you can add custom connection to any ftp or ssh server i.e. hoster portal like GoDaddy. Localhost or FileZilla server supported too!
");
        }

        private void InitializeLocalCode()
        {
        }


        public bool ValidateUI()
        {
            string sError = String.Empty;

            SetError(sError);
            if (String.IsNullOrEmpty(sError))
                return true;

            return false;
        }

        #endregion


        /// <summary>
        /// Returns the task behind the designer wrapper, or null when no Task is attached. SaveUI
        /// and LoadUI use it without a null check, so a missing task ends in their catch blocks.
        /// </summary>
        SecureFtpTask TaskObj
        {
            get { return Task == null ? null : (SecureFtpTask)Task.InnerObject; }
        }

        /// <summary>
        /// Unboxes cbAction.SelectedValue. If nothing is selected the value is null and the cast
        /// throws; the callers SaveUI, LoadUI and the combo handler catch the exception and report
        /// it.
        /// </summary>
        FtpStorageAction ActionValue
        {
            get { return (FtpStorageAction)cbAction.SelectedValue; }
        }

        /// <summary>
        /// Copies control state into the task in a fixed order: action, error handling, source,
        /// target, result variable, options and filter. Any exception is shown to the user and the
        /// method returns false, so the host can tell that the save failed.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                var task = TaskObj;
                task.StorageAction = ActionValue;

                task.ContinueOnError = chkContinueOnFailure.Checked;

                task.SourceStorageConnection = pathSelectionSource.SelectedMainConnectionId;
                task.SourcePathAccessMode = pathSelectionSource.SelectedPathAccessMode;
                task.SourcePathValue = pathSelectionSource.SelectedPathDirectValue;
                task.SourcePathVariable = pathSelectionSource.SelectedPathVariable;
                task.SourcePathConnection = pathSelectionSource.SelectedPathConnectionId;
                task.Recursive = pathSelectionSource.SelectedRecursive;

                // The recursive actions override the source control's recursive option. For
                // example, with UploadFilesRecursive and the option unchecked, Recursive is still
                // saved as true. LoadUI applies the same rule when it reads the task.
                if (task.StorageAction == FtpStorageAction.UploadFilesRecursive ||
                    task.StorageAction == FtpStorageAction.DownloadFilesRecursive)
                    task.Recursive = true;

                task.TargetStorageConnection = pathSelectionTarget.SelectedMainConnectionId;
                task.TargetPathAccessMode = pathSelectionTarget.SelectedPathAccessMode;
                task.TargetPathValue = pathSelectionTarget.SelectedPathDirectValue;
                task.TargetPathVariable = pathSelectionTarget.SelectedPathVariable;
                task.TargetPathConnection = pathSelectionTarget.SelectedPathConnectionId;
                task.FileOverwriteAction = pathSelectionTarget.SelectedFileOverwriteOption;
                task.CreateMissingTargetFolder = pathSelectionTarget.SelectedCreateTargetFolder;

                task.ResultVariable = variablePicker.SelectedVariableName;
                
                task.DeleteSourceWhenDone = chkDeleteSourceWhenDone.Checked;

                task.UsePartialExtWhileTransfer = chkUsePartialExtWhileTransfer.Checked;
                task.ThrowErrorIfSourceNotFound = chkErrIfSrcNotFound.Checked;
                // The filter is saved even when the Filter tab is hidden for the current action.
                task.SetFilter(fileFilterCtrl.SelectedFilterInfo);

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }

            return false;
        }

        /// <summary>
        /// Passes one path selector's saved values and display options on to
        /// PathSelection.PopulateData, along with the page's variables, connections and services.
        /// When supportMainConnection is true the path is labelled "Remote Path", and otherwise
        /// "Local Path".
        /// </summary>
        private void InitPathSelection(PathSelection ctrl, ValueAccessMode mode, bool supportMainConnection
            , string variableName, string connectionId, string fullPath, string fileTypeConnection
            , bool recursive
            , FileOverwriteAction overWrite
            , bool createTargetFolder
            , bool showCreateTargetFolder
            , bool showRecursiveOption
            , bool showOverwriteOption, Dictionary<string, string> variablesDict)
        {
            string pathLabel = "Local Path";
            if (supportMainConnection)
                pathLabel = "Remote Path";

            ctrl.PopulateData(mode,
                              !supportMainConnection,
                              true,
                              true,
                              supportMainConnection,
                              showCreateTargetFolder,
                              showRecursiveOption,
                              showOverwriteOption,
                              Variables,
                              Connections,
                              false,
                              pathLabel,
                              variableName,
                              connectionId,
                              fullPath,
                              fileTypeConnection,
                              recursive,
                              OverwriteAction.Overwrite,
                              createTargetFolder,
                              typeof (string),
                              VariableService,
                              ConnectionService,
                              Task,
                              AutoCompleteSource.FileSystem,
                              "FTP / SFTP / FTPS uri",
                              false, false, variablesDict, true, overWrite, true);
        }

        /// <summary>
        /// Fills every control from the task. ParseStorageAction must run before InitPathSelection,
        /// because its flags choose the connection mode and which options each selector shows.
        /// RefreshActionUI runs last, because it reads the action from cbAction and adjusts
        /// controls that are already populated.
        /// </summary>
        public bool LoadUI()
        {
            m_ReloadingUI = true;
            try
            {
                var task = TaskObj;

                Boolean loadMainConnS = true;
                Boolean loadMainConnT = true;
                Boolean loadRecursive = true;
                Boolean srcShowCreateTargetFolder = false;
                Boolean srcShowRecursive = false;
                Boolean tgtShowCreateTargetFolder = false;
                Boolean tgtShowRecursive = false;
                Boolean srcShowOverwrite = false;
                Boolean tgtShowOverwrite = false;

                // Selecting the saved action raises SelectedIndexChanged. The handler returns
                // early because m_ReloadingUI is true.
                UIHelper.LoadComboFromEnum(cbAction, typeof(FtpStorageAction), task.StorageAction);

                FtpStorageHelper.ParseStorageAction(task.StorageAction, out loadMainConnS, out loadMainConnT, out loadRecursive, out srcShowCreateTargetFolder, out srcShowRecursive, out srcShowOverwrite, out tgtShowCreateTargetFolder, out tgtShowRecursive, out tgtShowOverwrite);

                // Sets SupportMainConnection on each selector from the parsed flags.
                // GetSourceFtpConnection and GetTargetFtpConnection later read this property to
                // decide whether to acquire a connection.
                pathSelectionSource.SupportMainConnection = !loadMainConnS;
                pathSelectionTarget.SupportMainConnection = !loadMainConnT;

                chkDeleteSourceWhenDone.Checked = task.DeleteSourceWhenDone;
                chkErrIfSrcNotFound.Checked = task.ThrowErrorIfSourceNotFound;
                chkUsePartialExtWhileTransfer.Checked = task.UsePartialExtWhileTransfer;

                var dictVarsPh = SsisHelper.GetVariablePlaceholders(Variables);
                // The source is treated as recursive if the action is a recursive upload or
                // download, or if the saved Recursive flag is set. The target is always loaded
                // with recursion off.
                var recursive = task.StorageAction == FtpStorageAction.UploadFilesRecursive ||
                    task.StorageAction == FtpStorageAction.DownloadFilesRecursive || task.Recursive;
                InitPathSelection(pathSelectionSource, task.SourcePathAccessMode, loadMainConnS,
                    task.SourcePathVariable, task.SourcePathConnection, task.SourcePathValue, task.SourceStorageConnection, recursive, task.FileOverwriteAction, task.CreateMissingTargetFolder,
                     srcShowCreateTargetFolder, srcShowRecursive, srcShowOverwrite, dictVarsPh);
                InitPathSelection(pathSelectionTarget, task.TargetPathAccessMode, loadMainConnT,
                  task.TargetPathVariable, task.TargetPathConnection, task.TargetPathValue, task.TargetStorageConnection, false, task.FileOverwriteAction, task.CreateMissingTargetFolder
                                , tgtShowCreateTargetFolder, tgtShowRecursive, tgtShowOverwrite, dictVarsPh);
     
                // The filter control receives its placeholders before it loads the saved filter
                // and help text.
                fileFilterCtrl.SetPlaceholders(Placeholders);
                fileFilterCtrl.LoadUI(task.GetFilter(), this.FileFilterHelpRtf);

                chkContinueOnFailure.Checked = task.ContinueOnError;
                RefreshActionUI();

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            finally
            {
                // The flag is cleared in finally, so user changes to the action are handled again
                // even after a failed load.
                m_ReloadingUI = false;
            }

            return false;
        }

        /// <summary>
        /// Adds an RTF tip to the default filter help. In it, \line is a line break and {\b ...} is
        /// bold, and the tip shows exclusions as separate filters, each starting with a minus sign.
        /// </summary>
        private string FileFilterHelpRtf
        {
            get
            {
                return SourceWithFilterBase.DefaultFileFilterHelp+@"\line
 \line
 {\plain Tip: If you want to exclude multiple items in filter you can use multiple filters. \line
 Example: {\b Filter 1}: -TestTable* {\b Filter 2}: -Temp* {\b Filter 3}: -History* etc...}";

            }
        }

        /// <summary>
        /// Sets the page layout for the current action. For example, UploadFile shows the
        /// delete-source check box, its help link and the partial-extension option, hides the
        /// not-found check box, and keeps the Filter tab. Rename shows the not-found check box,
        /// hides the transfer options and removes the Filter tab.
        /// </summary>
        private void RefreshActionUI()
        {
            var action = ActionValue;

            lnkShowOutputColumns.Visible = action == FtpStorageAction.GetFileInfoList || action == FtpStorageAction.GetFolderInfoList;
            InitActionControls(action);

            bool isTransfer = action == FtpStorageAction.DownloadFile || action == FtpStorageAction.UploadFile;
            chkDeleteSourceWhenDone.Visible = isTransfer;
            lnkMoreInfo.Visible = isTransfer;

            // Single transfers and the multi-file uploads and downloads, recursive or not, are the
            // only actions that show and enable the partial-extension option.
            bool supportsPartialExt = isTransfer
                || action == FtpStorageAction.UploadFiles
                || action == FtpStorageAction.UploadFilesRecursive
                || action == FtpStorageAction.DownloadFiles
                || action == FtpStorageAction.DownloadFilesRecursive;
            chkUsePartialExtWhileTransfer.Visible = supportsPartialExt;
            chkUsePartialExtWhileTransfer.Enabled = supportsPartialExt;

            chkErrIfSrcNotFound.Visible = action == FtpStorageAction.DeleteFiles
                || action == FtpStorageAction.DeleteFile
                || action == FtpStorageAction.DeleteFolder
                || action == FtpStorageAction.Rename;

            bool isRename = action == FtpStorageAction.Rename;
            bool isCreateFolder = action == FtpStorageAction.CreateFolder;
            TaskUIHelper.SetRenameMode(isRename, isCreateFolder, pathSelectionSource, pathSelectionTarget);

            // The filter tab is shown according to the one-argument overload of
            // isRecursiveSupportedForPath. The two-argument overload is a different method.
            SetTabPageVisiblity(isRecursiveSupportedForPath(action));
            fileFilterCtrl.RefreshUI();
            RefreshUIState();
        }

        /// <summary>
        /// Sets up the result variable picker and the browse options for the given action. Browse
        /// arguments are passed as delegates, so a connection is acquired only when a browse dialog
        /// actually opens.
        /// </summary>
        private void InitActionControls(FtpStorageAction action)
        {
            bool isRename = action == FtpStorageAction.Rename;
            bool isCreateFolder = action == FtpStorageAction.CreateFolder;
            var task = TaskObj;

            // The two-argument overload returns false for every input, so SetBrowseOptions always
            // receives false here.
            bool sourceRecursive = isRecursiveSupportedForPath(action, pathSelectionSource);
            bool showTarget = !(isRename | isCreateFolder);

            Func<BrowseFormInputArg> sourceBrowse = new Func<BrowseFormInputArg>(GetSourceBrowseArg);
            Func<BrowseFormInputArg> targetBrowse = new Func<BrowseFormInputArg>(GetTargetBrowseArg);

            bool loadMainConnS;
            bool loadMainConnT;
            bool loadRecursive;
            bool srcShowCreateTargetFolder;
            bool srcShowRecursive;
            bool srcShowOverwrite;
            bool tgtShowCreateTargetFolder;
            bool tgtShowRecursive;
            bool tgtShowOverwrite;

            // Prefers the variable currently picked in the UI and falls back to the saved one. A
            // choice the user has made survives a change of action.
            string resultVariable = variablePicker.SelectedVariableName;
            if (String.IsNullOrEmpty(resultVariable))
                resultVariable = task.ResultVariable;

            TaskUIHelper.SetResultVariablePicker(pnlResultVariable, variablePicker, resultVariable, action.ToString(), (int)action, VariableService, Task, Variables);

            FtpStorageHelper.ParseStorageAction(action, out loadMainConnS, out loadMainConnT, out loadRecursive, out srcShowCreateTargetFolder, out srcShowRecursive, out srcShowOverwrite, out tgtShowCreateTargetFolder, out tgtShowRecursive, out tgtShowOverwrite);

            // By default the source browses files or folders and the target browses folders. When
            // loadRecursive is set and loadMainConnT is not, the target is hidden; if it was
            // already hidden, as for Rename or CreateFolder, its dialog becomes FileOrFolder.
            BrowseDialogType sourceDialogType = BrowseDialogType.FileOrFolder;
            BrowseDialogType targetDialogType = BrowseDialogType.Folder;
            if (loadRecursive && !loadMainConnT)
            {
                if (!showTarget)
                    targetDialogType = BrowseDialogType.FileOrFolder;
                showTarget = false;
            }

            TaskUIHelper.SetBrowseOptions(pathSelectionSource, loadMainConnS, pathSelectionTarget, loadMainConnT, isCreateFolder, isRename,
                "Local Path", "Remote Path", sourceRecursive, showTarget, sourceBrowse, targetBrowse,
                srcShowCreateTargetFolder, srcShowRecursive, tgtShowCreateTargetFolder, tgtShowRecursive,
                grpTarget, loadRecursive, sourceDialogType, targetDialogType);
        }

        /// <summary>
        /// Acquires the source connection and pairs it with the source path as typed, so the browse
        /// dialog opens at that location.
        /// </summary>
        private BrowseFormInputArg GetSourceBrowseArg()
        {
            GetSourceFtpConnection();
            return new BrowseFormInputArgFtp(m_sourceFtpConn, pathSelectionSource.SelectedPathDirectValue);
        }

        private BrowseFormInputArg GetTargetBrowseArg()
        {
            GetTargetFtpConnection();
            return new BrowseFormInputArgFtp(m_targetFtpConn, pathSelectionTarget.SelectedPathDirectValue);
        }

        /// <summary>
        /// Used only for GetFileInfoList and GetFolderInfoList, the only actions that make this
        /// link visible. It builds the matching empty result table and passes it to UIHelper to
        /// describe the output columns. Any other action returns without doing anything.
        /// </summary>
        private void showSomeObject_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DataTable data= null;

                if (ActionValue== FtpStorageAction.GetFileInfoList) data = FtpStorageHelper.CreateFileInfoTable();
                else if (ActionValue== FtpStorageAction.GetFolderInfoList) data = FtpStorageHelper.CreateFolderInfoTable();

                if (data == null)
                    return;

                UIHelper.DescribeGetAsAdoTableOperation(data);

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Shows a read-only text dialog explaining how the source path and the rename source
        /// combine in a Rename action.
        /// </summary>
        private void showRenameInfo_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {

            try
            {
                DialogResult res= UIHelper.ShowTextReadOnly("Rename source example","Example: "
                    + Environment.NewLine + Environment.NewLine 
                    + "To rename single file move Example.txt as ExampleRenamed.txt within same folder just use rename source option."
                    + Environment.NewLine + Environment.NewLine
                    + "Source Path: FTP://REMOTEHOST/SomeFolder/Example.txt" + Environment.NewLine
                    + "Rename Source: ExampleRenamed.txt"+Environment.NewLine+Environment.NewLine+"OR"+Environment.NewLine+Environment.NewLine
                    + "Source Path: FTP://REMOTEHOST/SomeFolder (There should not be trailing slash)" + Environment.NewLine
                    + "Rename Source: FTP://REMOTEHOST/SomeFolder/ExampleRenamed.txt" + Environment.NewLine+Environment.NewLine
                    + "Note: If rename source is not single file you can only rename folder name in source path "
                + "Target path will be ignored when rename is used.", false, this);
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Acts only when the source selector is in main-connection mode and a connection manager
        /// is selected. The inner object must be a SecureFtpConnectionManager; any other type
        /// leaves m_sourceFtpConn unchanged, and the browse then uses whatever value it already
        /// had.
        /// </summary>
        void GetSourceFtpConnection()
        {

            if (pathSelectionSource.SupportMainConnection)
            {
                Microsoft.SqlServer.Dts.Runtime.ConnectionManager cm = pathSelectionSource.SelectedMainConnectionManager;
                if (cm == null) return;

                SecureFtpConnectionManager cmInner = cm.InnerObject as SecureFtpConnectionManager;
                if (cmInner != null)
                    m_sourceFtpConn = (FtpStorageConnection)cmInner.AcquireConnection(null);
            }

        }



        /// <summary>
        /// Mirrors GetSourceFtpConnection for the target selector and m_targetFtpConn.
        /// </summary>
        void GetTargetFtpConnection()
        {
            if (pathSelectionTarget.SupportMainConnection)
            {
                Microsoft.SqlServer.Dts.Runtime.ConnectionManager cm = pathSelectionTarget.SelectedMainConnectionManager;
                if (cm == null) return;

                SecureFtpConnectionManager cmInner = cm.InnerObject as SecureFtpConnectionManager;
                if (cmInner != null)
                    m_targetFtpConn = (FtpStorageConnection)cmInner.AcquireConnection(null);
            }

        }

        Boolean isRecursiveSupportedForPath(FtpStorageAction action, PathSelection pathSel)
        {
            return false;
        }

        /// <summary>
        /// When the user picks a different action, DeepResetParams clears both path selectors
        /// before the layout is rebuilt, so settings from the old action are not kept. Code-driven
        /// changes are skipped through m_ReloadingUI.
        /// </summary>
        private void cboAction_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (m_ReloadingUI) return;

            try
            {
                TaskUIHelper.DeepResetParams(pathSelectionSource, pathSelectionTarget);

                RefreshActionUI();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }

        }

        /// <summary>
        /// Parses the action flags again and passes them to TaskUIHelper.SetCtrlValue, together
        /// with the help terms and the connection labels. ListDirectoryFiles,
        /// ListDirectoryFilesRecursive, GetFileInfo and GetFolderInfo each get their own flag.
        /// </summary>
        private void RefreshUIState()
        {
      
            bool loadMainConnS; //to load source/main connection specific ui?
            bool loadMainConnT; //to load target/main connection specific ui?
            bool loadRecursive;
            bool srcShowCreateTargetFolder;
            bool srcShowRecursive;
            bool srcShowOverwrite;
            bool tgtShowCreateTargetFolder;
            bool tgtShowRecursive;
            bool tgtShowOverwrite;

            var action = ActionValue;
            FtpStorageHelper.ParseStorageAction(action, out loadMainConnS, out loadMainConnT, out loadRecursive, out srcShowCreateTargetFolder, out srcShowRecursive, out srcShowOverwrite, out tgtShowCreateTargetFolder, out tgtShowRecursive, out tgtShowOverwrite);

            bool isListDirectory = action == FtpStorageAction.ListDirectoryFiles || action == FtpStorageAction.ListDirectoryFilesRecursive;
            bool isRename = action == FtpStorageAction.Rename;
            bool isCreateFolder = action == FtpStorageAction.CreateFolder;
            bool isGetInfo = action == FtpStorageAction.GetFileInfo || action == FtpStorageAction.GetFolderInfo;

            TaskUIHelper.SetCtrlValue(pathSelectionSource, pathSelectionTarget, loadMainConnS, loadMainConnT, loadRecursive,
                srcShowCreateTargetFolder, tgtShowCreateTargetFolder, m_cloudTerms, isRename, isCreateFolder, isGetInfo,
                "Source storage connection", "Target storage connection", false, isListDirectory);
        }

        /// <summary>
        /// The Contains checks make repeated calls harmless. Note that TabPages.Add appends at the
        /// end, so once the Filter tab has been removed and restored it appears after Advanced.
        /// </summary>
        private void SetTabPageVisiblity(bool visibleTabPage)
        {
            if (visibleTabPage == false)
            {
                if (tabsSource.TabPages.Contains(tabPageFilter))
                    tabsSource.TabPages.Remove(tabPageFilter);
            }
            else
            {
                if (!tabsSource.TabPages.Contains(tabPageFilter))
                    tabsSource.TabPages.Add(tabPageFilter);
            }
        }

        /// <summary>
        /// Decides whether the Filter tab is shown. Single and multi-file transfers, DeleteFolder,
        /// DeleteFiles, GetFileInfoList and the list actions return true. Others, such as Rename,
        /// CreateFolder, DeleteFile and GetFileInfo, return false.
        /// </summary>
        private bool isRecursiveSupportedForPath(FtpStorageAction action)
        {
            if (action == FtpStorageAction.UploadFile
                || action == FtpStorageAction.DownloadFile
                || action == FtpStorageAction.UploadFiles
                || action == FtpStorageAction.UploadFilesRecursive
                || action == FtpStorageAction.DownloadFiles
                || action == FtpStorageAction.DownloadFilesRecursive
                || action == FtpStorageAction.DeleteFolder
                || action == FtpStorageAction.DeleteFiles
                || action == FtpStorageAction.ListSubFoldersRecursive
                || action == FtpStorageAction.ListFilesRecursive
                || action == FtpStorageAction.GetFileInfoList
                || action == FtpStorageAction.ListFiles
                || action == FtpStorageAction.ListDirectoryFiles
                || action == FtpStorageAction.ListDirectoryFilesRecursive
                )
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the page's controls and wires cbAction, lnkShowOutputColumns and
        /// lnkMoreInfo to their handlers. Several controls start hidden until RefreshActionUI
        /// decides their visibility.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTarget = new System.Windows.Forms.GroupBox();
            this.pathSelectionTarget = new TelriTor.PowerPack.Controls.PathSelection();
            this.lblAction = new System.Windows.Forms.Label();
            this.cbAction = new System.Windows.Forms.ComboBox();
            this.pnlResultVariable = new System.Windows.Forms.Panel();
            this.variablePicker = new TelriTor.PowerPack.Controls.VariablePicker();
            this.lblResultVariable = new System.Windows.Forms.Label();
            this.chkDeleteSourceWhenDone = new System.Windows.Forms.CheckBox();
            this.chkErrIfSrcNotFound = new System.Windows.Forms.CheckBox();
            this.tabsSource = new System.Windows.Forms.TabControl();
            this.tabPageSource = new System.Windows.Forms.TabPage();
            this.pathSelectionSource = new TelriTor.PowerPack.Controls.PathSelection();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.fileFilterCtrl = new TelriTor.Common.UI.Controls.FileSystemFilterControl();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.chkUsePartialExtWhileTransfer = new System.Windows.Forms.CheckBox();
            this.chkContinueOnFailure = new System.Windows.Forms.CheckBox();
            this.lnkShowOutputColumns = new System.Windows.Forms.LinkLabel();
            this.lnkMoreInfo = new System.Windows.Forms.LinkLabel();
            this.grpTarget.SuspendLayout();
            this.pnlResultVariable.SuspendLayout();
            this.tabsSource.SuspendLayout();
            this.tabPageSource.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.tabPageAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTarget
            // 
            this.grpTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTarget.Controls.Add(this.pathSelectionTarget);
            this.grpTarget.Location = new System.Drawing.Point(0, 252);
            this.grpTarget.Name = "grpTarget";
            this.grpTarget.Size = new System.Drawing.Size(414, 138);
            this.grpTarget.TabIndex = 1;
            this.grpTarget.TabStop = false;
            this.grpTarget.Text = "Target";
            // 
            // pathSelectionTarget
            // 
            this.pathSelectionTarget.ConnectionAccessModeLabel = null;
            this.pathSelectionTarget.ConnectionLabel = "Path Connection";
            this.pathSelectionTarget.CurrentConnectionTypes = null;
            this.pathSelectionTarget.DirectAccessModeLabel = null;
            this.pathSelectionTarget.DirectLabel = "Path";
            this.pathSelectionTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathSelectionTarget.IsMultiLineValueEdit = false;
            this.pathSelectionTarget.Location = new System.Drawing.Point(3, 16);
            this.pathSelectionTarget.MainConnectionLabel = "FTP / SFTP / FTPS Connection";
            this.pathSelectionTarget.Margin = new System.Windows.Forms.Padding(4);
            this.pathSelectionTarget.MinimumSize = new System.Drawing.Size(360, 60);
            this.pathSelectionTarget.Mode = TelriTor.Common.ValueAccessMode.DirectValue;
            this.pathSelectionTarget.Name = "pathSelectionTarget";
            this.pathSelectionTarget.PathAccessModeLable = "Path Access Mode";
            this.pathSelectionTarget.ShowPathForConnection = false;
            this.pathSelectionTarget.Size = new System.Drawing.Size(408, 119);
            this.pathSelectionTarget.SupportCreateTargetFolder = false;
            this.pathSelectionTarget.SupportDirect = true;
            this.pathSelectionTarget.SupportMainConnection = true;
            this.pathSelectionTarget.SupportOverwriteOption = false;
            this.pathSelectionTarget.SupportPathConnection = true;
            this.pathSelectionTarget.SupportPathPlaceholder = false;
            this.pathSelectionTarget.SupportRecursiveOption = false;
            this.pathSelectionTarget.SupportSecureEdit = false;
            this.pathSelectionTarget.SupportVariable = true;
            this.pathSelectionTarget.TabIndex = 1;
            this.pathSelectionTarget.VariableAccessModeLabel = null;
            this.pathSelectionTarget.VariableLabel = "Variable";
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new System.Drawing.Point(3, 6);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(77, 13);
            this.lblAction.TabIndex = 6;
            this.lblAction.Text = "Action";
            // 
            // cbAction
            // 
            this.cbAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAction.DropDownWidth = 456;
            this.cbAction.FormattingEnabled = true;
            this.cbAction.Location = new System.Drawing.Point(95, 3);
            this.cbAction.Name = "cbAction";
            this.cbAction.Size = new System.Drawing.Size(256, 21);
            this.cbAction.TabIndex = 5;
            this.cbAction.SelectedIndexChanged += new System.EventHandler(this.cboAction_SelectedIndexChanged);
            // 
            // pnlResultVariable
            // 
            this.pnlResultVariable.Controls.Add(this.variablePicker);
            this.pnlResultVariable.Controls.Add(this.lblResultVariable);
            this.pnlResultVariable.Location = new System.Drawing.Point(3, 251);
            this.pnlResultVariable.Name = "pnlResultVariable";
            this.pnlResultVariable.Size = new System.Drawing.Size(411, 36);
            this.pnlResultVariable.TabIndex = 7;
            this.pnlResultVariable.Visible = false;
            // 
            // variablePicker
            // 
            this.variablePicker.DropDownWidth = 400;
            this.variablePicker.Location = new System.Drawing.Point(107, 3);
            this.variablePicker.Margin = new System.Windows.Forms.Padding(4);
            this.variablePicker.Name = "variablePicker";
            this.variablePicker.Size = new System.Drawing.Size(251, 26);
            this.variablePicker.TabIndex = 9;
            // 
            // lblResultVariable
            // 
            this.lblResultVariable.AutoSize = true;
            this.lblResultVariable.Location = new System.Drawing.Point(0, 11);
            this.lblResultVariable.Name = "lblResultVariable";
            this.lblResultVariable.Size = new System.Drawing.Size(78, 13);
            this.lblResultVariable.TabIndex = 8;
            this.lblResultVariable.Text = "Result Variable";
            // 
            // chkDeleteSourceWhenDone
            // 
            this.chkDeleteSourceWhenDone.AutoSize = true;
            this.chkDeleteSourceWhenDone.Location = new System.Drawing.Point(6, 229);
            this.chkDeleteSourceWhenDone.Name = "chkDeleteSourceWhenDone";
            this.chkDeleteSourceWhenDone.Size = new System.Drawing.Size(344, 17);
            this.chkDeleteSourceWhenDone.TabIndex = 8;
            this.chkDeleteSourceWhenDone.Text = "Delete source file(s) when done";
            this.chkDeleteSourceWhenDone.UseVisualStyleBackColor = true;
            // 
            // chkErrIfSrcNotFound
            // 
            this.chkErrIfSrcNotFound.AutoSize = true;
            this.chkErrIfSrcNotFound.Checked = true;
            this.chkErrIfSrcNotFound.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkErrIfSrcNotFound.Location = new System.Drawing.Point(7, 229);
            this.chkErrIfSrcNotFound.Name = "chkErrIfSrcNotFound";
            this.chkErrIfSrcNotFound.Size = new System.Drawing.Size(217, 17);
            this.chkErrIfSrcNotFound.TabIndex = 9;
            this.chkErrIfSrcNotFound.Text = "Throw error if source not found";
            this.chkErrIfSrcNotFound.UseVisualStyleBackColor = true;
            // 
            // tabsSource
            // 
            this.tabsSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabsSource.Controls.Add(this.tabPageSource);
            this.tabsSource.Controls.Add(this.tabPageFilter);
            this.tabsSource.Controls.Add(this.tabPageAdvanced);
            this.tabsSource.Location = new System.Drawing.Point(3, 50);
            this.tabsSource.Name = "tabsSource";
            this.tabsSource.SelectedIndex = 0;
            this.tabsSource.Size = new System.Drawing.Size(411, 175);
            this.tabsSource.TabIndex = 10;
            // 
            // tabPageSource
            // 
            this.tabPageSource.Controls.Add(this.pathSelectionSource);
            this.tabPageSource.Location = new System.Drawing.Point(4, 22);
            this.tabPageSource.Name = "tabPageSource";
            this.tabPageSource.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSource.Size = new System.Drawing.Size(403, 149);
            this.tabPageSource.TabIndex = 0;
            this.tabPageSource.Text = "Source";
            this.tabPageSource.UseVisualStyleBackColor = true;
            // 
            // pathSelectionSource
            // 
            this.pathSelectionSource.ConnectionAccessModeLabel = null;
            this.pathSelectionSource.ConnectionLabel = "Path Connection";
            this.pathSelectionSource.CurrentConnectionTypes = null;
            this.pathSelectionSource.DirectAccessModeLabel = null;
            this.pathSelectionSource.DirectLabel = "Path";
            this.pathSelectionSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pathSelectionSource.IsMultiLineValueEdit = false;
            this.pathSelectionSource.Location = new System.Drawing.Point(3, 3);
            this.pathSelectionSource.MainConnectionLabel = "FTP / SFTP / FTPS Connection";
            this.pathSelectionSource.Margin = new System.Windows.Forms.Padding(4);
            this.pathSelectionSource.MinimumSize = new System.Drawing.Size(360, 60);
            this.pathSelectionSource.Mode = TelriTor.Common.ValueAccessMode.DirectValue;
            this.pathSelectionSource.Name = "pathSelectionSource";
            this.pathSelectionSource.PathAccessModeLable = "Path Access Mode";
            this.pathSelectionSource.ShowPathForConnection = false;
            this.pathSelectionSource.Size = new System.Drawing.Size(397, 143);
            this.pathSelectionSource.SupportCreateTargetFolder = false;
            this.pathSelectionSource.SupportDirect = true;
            this.pathSelectionSource.SupportMainConnection = true;
            this.pathSelectionSource.SupportOverwriteOption = false;
            this.pathSelectionSource.SupportPathConnection = true;
            this.pathSelectionSource.SupportPathPlaceholder = false;
            this.pathSelectionSource.SupportRecursiveOption = false;
            this.pathSelectionSource.SupportSecureEdit = false;
            this.pathSelectionSource.SupportVariable = true;
            this.pathSelectionSource.TabIndex = 0;
            this.pathSelectionSource.VariableAccessModeLabel = null;
            this.pathSelectionSource.VariableLabel = "Variable";
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.Controls.Add(this.fileFilterCtrl);
            this.tabPageFilter.Location = new System.Drawing.Point(4, 22);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageFilter.Size = new System.Drawing.Size(403, 149);
            this.tabPageFilter.TabIndex = 1;
            this.tabPageFilter.Text = "Filter";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // fileFilterCtrl
            // 
            this.fileFilterCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileFilterCtrl.Location = new System.Drawing.Point(3, 3);
            this.fileFilterCtrl.Margin = new System.Windows.Forms.Padding(4);
            this.fileFilterCtrl.Name = "fileFilterCtrl";
            this.fileFilterCtrl.ShowAdvancedFilter = true;
            this.fileFilterCtrl.Size = new System.Drawing.Size(397, 143);
            this.fileFilterCtrl.TabIndex = 0;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.chkUsePartialExtWhileTransfer);
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 22);
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAdvanced.Size = new System.Drawing.Size(403, 149);
            this.tabPageAdvanced.TabIndex = 2;
            this.tabPageAdvanced.Text = "Advanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // chkUsePartialExtWhileTransfer
            // 
            this.chkUsePartialExtWhileTransfer.AutoSize = true;
            this.chkUsePartialExtWhileTransfer.Location = new System.Drawing.Point(16, 16);
            this.chkUsePartialExtWhileTransfer.Name = "chkUsePartialExtWhileTransfer";
            this.chkUsePartialExtWhileTransfer.Size = new System.Drawing.Size(442, 17);
            this.chkUsePartialExtWhileTransfer.TabIndex = 0;
            this.chkUsePartialExtWhileTransfer.Text = "Use partial extension while transfer (rename when done)";
            this.chkUsePartialExtWhileTransfer.UseVisualStyleBackColor = true;
            // 
            // chkContinueOnFailure
            // 
            this.chkContinueOnFailure.AutoSize = true;
            this.chkContinueOnFailure.Checked = true;
            this.chkContinueOnFailure.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkContinueOnFailure.Location = new System.Drawing.Point(95, 27);
            this.chkContinueOnFailure.Name = "chkContinueOnFailure";
            this.chkContinueOnFailure.Size = new System.Drawing.Size(156, 17);
            this.chkContinueOnFailure.TabIndex = 12;
            this.chkContinueOnFailure.Text = "Continue on error";
            this.chkContinueOnFailure.UseVisualStyleBackColor = true;
            // 
            // lnkShowOutputColumns
            // 
            this.lnkShowOutputColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkShowOutputColumns.AutoSize = true;
            this.lnkShowOutputColumns.Location = new System.Drawing.Point(358, 6);
            this.lnkShowOutputColumns.Name = "lnkShowOutputColumns";
            this.lnkShowOutputColumns.Size = new System.Drawing.Size(52, 13);
            this.lnkShowOutputColumns.TabIndex = 16;
            this.lnkShowOutputColumns.TabStop = true;
            this.lnkShowOutputColumns.Text = "Help";
            this.lnkShowOutputColumns.Visible = false;
            this.lnkShowOutputColumns.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.showSomeObject_Click);
            // 
            // lnkMoreInfo
            // 
            this.lnkMoreInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkMoreInfo.AutoSize = true;
            this.lnkMoreInfo.Location = new System.Drawing.Point(358, 230);
            this.lnkMoreInfo.Name = "lnkMoreInfo";
            this.lnkMoreInfo.Size = new System.Drawing.Size(52, 13);
            this.lnkMoreInfo.TabIndex = 17;
            this.lnkMoreInfo.TabStop = true;
            this.lnkMoreInfo.Text = "Help";
            this.lnkMoreInfo.Visible = false;
            this.lnkMoreInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.showRenameInfo_Click);
            // 
            // SecureFtpTaskPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lnkMoreInfo);
            this.Controls.Add(this.lnkShowOutputColumns);
            this.Controls.Add(this.chkContinueOnFailure);
            this.Controls.Add(this.tabsSource);
            this.Controls.Add(this.chkDeleteSourceWhenDone);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.cbAction);
            this.Controls.Add(this.pnlResultVariable);
            this.Controls.Add(this.grpTarget);
            this.Controls.Add(this.chkErrIfSrcNotFound);
            this.Name = "SecureFtpTaskPage";
            this.Size = new System.Drawing.Size(417, 416);
            this.grpTarget.ResumeLayout(false);
            this.pnlResultVariable.ResumeLayout(false);
            this.pnlResultVariable.PerformLayout();
            this.tabsSource.ResumeLayout(false);
            this.tabPageSource.ResumeLayout(false);
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageAdvanced.ResumeLayout(false);
            this.tabPageAdvanced.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
