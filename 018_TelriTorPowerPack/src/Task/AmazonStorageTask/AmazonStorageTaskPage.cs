using System;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.AWS.Storage;
using TelriTor.AWS.UI;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.AmazonStorageTask
{
    /// <summary>
    /// Written from its caller (AmazonStorageTaskUI) as the Secure FTP and Azure storage pages are
    /// built: the action, the source and target sides (a local path, or a path in S3 with its
    /// storage connection, as AmazonStorageHelper.ParseStorageAction tells), their options, the
    /// file filter and the result variable. LoadUI copies the task's values in, SaveUI writes them
    /// back, ValidateUI asks for what the task's Validate needs.
    /// </summary>
    public class AmazonStorageTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        readonly Label lblAction = new Label { Text = "Action:", Location = new Point(3, 6), AutoSize = true };
        readonly ComboBox cmbAction = new ComboBox { Name = "cmbAction", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(86, 3), Width = 269 };
        readonly CheckBox chkContinueOnError = new CheckBox { Name = "chkContinueOnError", Text = "Continue on error", Location = new Point(86, 30), AutoSize = true };
        readonly TabControl tabsSource = new TabControl { Location = new Point(4, 52), Size = new Size(409, 178), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        readonly PathSelection pathSelectionSource = new PathSelection { Name = "pathSelectionSource", Dock = DockStyle.Fill, MainConnectionLabel = "S3 Connection" };
        readonly FileSystemFilterControl fileFilterCtrl = new FileSystemFilterControl { Name = "fileFilterCtrl", Dock = DockStyle.Fill };
        readonly CheckBox chkDeleteSourceWhenDone = new CheckBox { Name = "chkDeleteSourceWhenDone", Text = "Delete source when done", Location = new Point(11, 233), AutoSize = true };
        readonly CheckBox chkErrIfSrcNotFound = new CheckBox { Name = "chkErrIfSrcNotFound", Text = "Throw error if source not found", Location = new Point(200, 233), AutoSize = true };
        readonly Panel pnlResultVariable = new Panel { Location = new Point(3, 256), Size = new Size(411, 32), Visible = false };
        readonly VariablePicker variablePicker = new VariablePicker { Name = "variablePicker", Location = new Point(107, 3), Size = new Size(251, 27) };
        readonly GroupBox grpTarget = new GroupBox { Name = "grpTarget", Text = "Target", Location = new Point(0, 290), Size = new Size(414, 138), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        readonly PathSelection pathSelectionTarget = new PathSelection { Name = "pathSelectionTarget", Dock = DockStyle.Fill, MainConnectionLabel = "S3 Connection" };
        readonly CloudTerms _cloudTerms = new CloudTerms();
        /// <summary>
        /// True while LoadUI fills the controls, so cmbAction_SelectedIndexChanged leaves the sides
        /// being loaded as they are.
        /// </summary>
        bool _loading;

        public AmazonStorageTaskPage(UIBase ui) : base(ui)
        {
            // The size comes first, so the anchored controls keep their distances to its edges.
            Size = new Size(417, 430);
            var tabSource = new TabPage("Source");
            tabSource.Controls.Add(pathSelectionSource);
            var tabFilter = new TabPage("Filter");
            tabFilter.Controls.Add(fileFilterCtrl);
            tabsSource.TabPages.Add(tabSource);
            tabsSource.TabPages.Add(tabFilter);
            pnlResultVariable.Controls.Add(variablePicker);
            pnlResultVariable.Controls.Add(new Label { Text = "Result Variable", Location = new Point(0, 8), AutoSize = true });
            grpTarget.Controls.Add(pathSelectionTarget);
            Controls.AddRange(new Control[] { lblAction, cmbAction, chkContinueOnError, tabsSource, chkDeleteSourceWhenDone, chkErrIfSrcNotFound, pnlResultVariable, grpTarget });
            cmbAction.SelectedIndexChanged += cmbAction_SelectedIndexChanged;
        }

        /// <summary>
        /// Null when no task is bound. LoadUI, SaveUI and RefreshActionUI read its members without
        /// a check, so they need a task set.
        /// </summary>
        AmazonStorageTask TaskObj => Task != null ? (AmazonStorageTask)Task.InnerObject : null;

        /// <summary>
        /// Unboxes the selected value, so it throws if nothing is selected; callers need the combo
        /// filled by LoadUI first.
        /// </summary>
        AmazonStorageAction ActionValue => (AmazonStorageAction)cmbAction.SelectedValue;

        /// <summary>
        /// Which side of the action is local (the others are in S3, through a storage connection),
        /// whether it has a target (a rename reads one too), and whether it is a bucket action.
        /// </summary>
        static void ParseAction(AmazonStorageAction action, out bool sourceIsLocal, out bool targetIsLocal, out bool hasTarget, out bool isBucketAction)
        {
            // Nothing here reads these outputs, but ParseStorageAction takes every one as an out
            // argument.
            bool isSourceFolder, isTargetFolder, isPermDeleteAction, isCopyMove, isChildItemsResultsAction;
            AmazonStorageHelper.ParseStorageAction(action, out sourceIsLocal, out targetIsLocal, out hasTarget, out isSourceFolder, out isTargetFolder,
                out isPermDeleteAction, out isCopyMove, out isBucketAction, out isChildItemsResultsAction);
            // Whatever ParseStorageAction says, a rename shows and reads its target side too.
            hasTarget |= action == AmazonStorageAction.S3_Rename;
            // DeleteBucket and BucketExists count as bucket actions here as well, which changes
            // the cloud terms the sides show.
            isBucketAction |= action == AmazonStorageAction.S3_DeleteBucket || action == AmazonStorageAction.S3_BucketExists;
        }

        /// <summary>
        /// Both sides get the task's overwrite and create-folder options. Only the source carries
        /// the task's Recursive; LoadUI passes false for the target.
        /// </summary>
        void InitPathSelection(PathSelection ctrl, string label, ValueAccessMode mode, string variable, string connection, string path, string storageConnection, bool recursive)
        {
            var task = TaskObj;
            ctrl.PopulateData(mode, true, true, true, false, false, false, false, Variables, Connections, false, label, variable, connection, path,
                storageConnection, recursive, task.OverWriteOption, task.CreateMissingTargetFolder, typeof(string), VariableService, ConnectionService, Task,
                AutoCompleteSource.FileSystem, "S3 path", false, false, SsisHelper.GetVariablePlaceholders(Variables, true, null, null));
        }

        public bool LoadUI()
        {
            // Set before the combo is filled, so a change event raised meanwhile is ignored.
            _loading = true;
            try
            {
                var task = TaskObj;
                UIHelper.LoadComboFromEnum(cmbAction, typeof(AmazonStorageAction), task.StorageAction);
                InitPathSelection(pathSelectionSource, "Source Path", task.SourcePathAccessMode, task.SourcePathVariable, task.SourcePathConnection, task.SourcePathValue, task.SourceStorageConnection, task.Recursive);
                InitPathSelection(pathSelectionTarget, "Target Path", task.TargetPathAccessMode, task.TargetPathVariable, task.TargetPathConnection, task.TargetPathValue, task.TargetStorageConnection, false);
                chkContinueOnError.Checked = task.ContinueOnError;
                chkDeleteSourceWhenDone.Checked = task.DeleteSourceWhenDone;
                chkErrIfSrcNotFound.Checked = task.ThrowErrorIfSourceNotFound;
                fileFilterCtrl.SetPlaceholders(Placeholders);
                fileFilterCtrl.LoadUI(task.GetFilter(), SourceWithFilterBase.DefaultFileFilterHelp);
                // Runs after both sides are populated, because it reconfigures those controls for
                // the action.
                RefreshActionUI();
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                // Cleared on failure too, so later changes of the action still reset the sides.
                _loading = false;
            }
            // Reached only after an exception was shown.
            return false;
        }

        /// <summary>
        /// Lays out the sides of the chosen action: labels, options, browse dialogs, connections,
        /// the target group and the result variable.
        /// </summary>
        void RefreshActionUI()
        {
            var action = ActionValue;
            bool sourceIsLocal, targetIsLocal, hasTarget, isBucketAction;
            ParseAction(action, out sourceIsLocal, out targetIsLocal, out hasTarget, out isBucketAction);

            // The picker's choice wins. The task's saved variable is used only while none is
            // picked, as on the first load.
            string resultVariable = variablePicker.SelectedVariableName;
            if (string.IsNullOrEmpty(resultVariable))
                resultVariable = TaskObj.ResultVariable;
            TaskUIHelper.SetResultVariablePicker(pnlResultVariable, variablePicker, resultVariable, action.ToString(), (int)action, VariableService, Task, Variables);

            TaskUIHelper.ConfigurePathSelections(pathSelectionSource, sourceIsLocal, pathSelectionTarget, targetIsLocal, "S3 Path", "Local Path", false, false,
                () => BrowseArg(pathSelectionSource), () => BrowseArg(pathSelectionTarget), true, false, false, true, grpTarget, hasTarget,
                BrowseDialogType.S3File, BrowseDialogType.S3File);
            TaskUIHelper.ApplyCloudTerms(pathSelectionSource, pathSelectionTarget, sourceIsLocal, targetIsLocal, hasTarget, true, false, _cloudTerms,
                "S3 Connection", "S3 Connection", isBucketAction);
            fileFilterCtrl.RefreshUI();
        }

        /// <summary>
        /// The browse input of an S3 side: the connection its storage connection manager gives.
        /// </summary>
        static BrowseFormInputArg BrowseArg(PathSelection side)
        {
            // Null when no connection is chosen. A connection that is not an
            // AmazonStorageConnection also gives null, through the as cast.
            var cm = side.SelectedMainConnectionManager;
            return new BrowseFormInputArgAmazon(cm == null ? null : cm.AcquireConnection(null) as AmazonStorageConnection, side.SelectedPathDirectValue);
        }

        void cmbAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored during LoadUI, so the values just loaded are not reset.
            if (_loading) return;
            try
            {
                // Both sides are cleared before being laid out again, since a new action may
                // switch a side between local and S3.
                TaskUIHelper.DeepResetParams(pathSelectionSource, pathSelectionTarget);
                RefreshActionUI();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// As the task's Validate: the storage connection of each S3 side, the path of each local
        /// side, and the result variable of an action that writes one.
        /// </summary>
        public bool ValidateUI()
        {
            var action = ActionValue;
            bool sourceIsLocal, targetIsLocal, hasTarget, isBucketAction;
            ParseAction(action, out sourceIsLocal, out targetIsLocal, out hasTarget, out isBucketAction);
            // The checks run in order and only the first failure is shown. The empty string means
            // valid.
            string error = "";
            if (!sourceIsLocal && string.IsNullOrEmpty(pathSelectionSource.SelectedMainConnectionId))
                error = "Please select the source storage connection.";
            else if (hasTarget && !targetIsLocal && action != AmazonStorageAction.S3_Rename && string.IsNullOrEmpty(pathSelectionTarget.SelectedMainConnectionId))
                error = "Please select the target storage connection.";
            else if (sourceIsLocal && pathSelectionSource.GetSelectedPath().Length == 0)
                error = "Please enter the source path.";
            else if (hasTarget && targetIsLocal && pathSelectionTarget.GetSelectedPath().Length == 0)
                error = "Please enter the target path.";
            else if (CloudStorageHelper.ActionRequiresResultVariable((int)action) && string.IsNullOrEmpty(variablePicker.SelectedVariableName))
                error = "Please select the result variable.";
            SetError(error);
            return error.Length == 0;
        }

        public bool SaveUI()
        {
            try
            {
                var task = TaskObj;
                task.StorageAction = ActionValue;
                task.ContinueOnError = chkContinueOnError.Checked;
                // Both sides are saved whole, whatever parts the action uses.
                task.SourceStorageConnection = pathSelectionSource.SelectedMainConnectionId;
                task.SourcePathAccessMode = pathSelectionSource.SelectedPathAccessMode;
                task.SourcePathValue = pathSelectionSource.SelectedPathDirectValue;
                task.SourcePathVariable = pathSelectionSource.SelectedPathVariable;
                task.SourcePathConnection = pathSelectionSource.SelectedPathConnectionId;
                task.Recursive = pathSelectionSource.SelectedRecursive;
                task.TargetStorageConnection = pathSelectionTarget.SelectedMainConnectionId;
                task.TargetPathAccessMode = pathSelectionTarget.SelectedPathAccessMode;
                task.TargetPathValue = pathSelectionTarget.SelectedPathDirectValue;
                task.TargetPathVariable = pathSelectionTarget.SelectedPathVariable;
                task.TargetPathConnection = pathSelectionTarget.SelectedPathConnectionId;
                // Overwrite and create-folder are read from the target side only, though both
                // sides were loaded with them.
                task.OverWriteOption = pathSelectionTarget.SelectedOverwriteOption;
                task.CreateMissingTargetFolder = pathSelectionTarget.SelectedCreateTargetFolder;
                task.ResultVariable = variablePicker.SelectedVariableName;
                task.DeleteSourceWhenDone = chkDeleteSourceWhenDone.Checked;
                task.ThrowErrorIfSourceNotFound = chkErrIfSrcNotFound.Checked;
                task.SetFilter(fileFilterCtrl.SelectedFilterInfo);
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }
    }
}
