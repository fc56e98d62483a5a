using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common.UI.Controls;
using TelriTor.IO.UI;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from its callers (the file, compression, storage and FTP task pages): lays out the
    /// source and target path selections and the result variable picker of an action. Partial:
    /// each group of pages adds the members it calls.
    /// </summary>
    public static partial class TaskUIHelper
    {
        /// <summary>
        /// Offers neither the typed value (hideDirect) nor the variable (hideVariable) mode on the
        /// path selections when asked.
        /// </summary>
        public static void HidePathAccessTextboxes(bool hideDirect, bool hideVariable, params PathSelection[] paths)
        {
            foreach (PathSelection p in paths)
            {
                p.SupportDirect = !hideDirect;
                p.SupportVariable = !hideVariable;
            }
        }

        /// <summary>
        /// Clears the typed paths (a new action or format starts from empty paths).
        /// </summary>
        public static void DeepResetParams(params PathSelection[] paths)
        {
            foreach (PathSelection p in paths)
                p.PathTextBoxControl.Text = "";
        }

        /// <summary>
        /// The result variable panel shows for actions that read a value into a variable (numbered
        /// above 1000); the picker lists the variables with the chosen one selected.
        /// </summary>
        public static void SetResultVariablePicker(Panel panel, VariablePicker picker, string selected, string actionName, int action,
            IDtsVariableService variableService, TaskHost task, Variables variables)
        {
            panel.Visible = action > 1000;
            if (panel.Visible)
                picker.LoadVariables(false, null, variableService, task, variables, selected, true, typeof(object));
        }

        /// <summary>
        /// The FTP page: the target box is hidden for a rename or a new folder (the source names
        /// both).
        /// </summary>
        public static void SetRenameMode(bool isRename, bool isCreateFolder, PathSelection source, PathSelection target)
        {
            target.Visible = !(isRename || isCreateFolder);
        }

        /// <summary>
        /// The FTP page's paths for an action (which side uses the FTP connection:
        /// FtpStorageHelper.ParseStorageAction): the labels, the recursive and create-folder options,
        /// the target group, and the dialog each browse button opens (the remote side's browses the
        /// connection with its input, the local side's the file system).
        /// </summary>
        public static void SetBrowseOptions(PathSelection source, bool sourceUsesFtp, PathSelection target, bool targetUsesFtp,
            bool isCreateFolder, bool isRename, string localLabel, string remoteLabel, bool sourceRecursive, bool showTarget,
            Func<BrowseFormInputArg> sourceBrowse, Func<BrowseFormInputArg> targetBrowse, bool sourceCreateFolder, bool sourceShowRecursive,
            bool targetCreateFolder, bool targetShowRecursive, Control targetGroup, bool recursive, BrowseDialogType sourceDialog, BrowseDialogType targetDialog)
        {
            source.DirectLabel = sourceUsesFtp ? remoteLabel : localLabel;
            target.DirectLabel = targetUsesFtp ? remoteLabel : localLabel;
            source.SupportRecursiveOption = sourceRecursive;
            target.SupportCreateTargetFolder = targetCreateFolder;
            targetGroup.Visible = showTarget;
            SetBrowseDialog(source, sourceUsesFtp, sourceDialog, sourceBrowse);
            SetBrowseDialog(target, targetUsesFtp, targetDialog, targetBrowse);
        }

        static void SetBrowseDialog(PathSelection path, bool usesFtp, BrowseDialogType dialog, Func<BrowseFormInputArg> ftpBrowse)
        {
            if (usesFtp)
                path.PathTextBoxControl.SetBrowseDialog(dialog, getInput: ftpBrowse,
                    createDialog: () => new BrowseFtpFile(dialog == BrowseDialogType.Folder ? BrowseDialogType.Directory : BrowseDialogType.FtpFile));
            else
                path.PathTextBoxControl.SetBrowseDialog(dialog);
        }

        /// <summary>
        /// The FTP page: the remote side takes the main (FTP) connection, with its label.
        /// </summary>
        public static void SetCtrlValue(PathSelection source, PathSelection target, bool sourceUsesFtp, bool targetUsesFtp,
            bool recursive, bool sourceCreateFolder, bool targetCreateFolder, object cloudTerms, bool isRename, bool isCreateFolder, bool isGetInfo,
            string sourceConnectionLabel, string targetConnectionLabel, bool f1, bool isListDirectory)
        {
            source.SupportMainConnection = sourceUsesFtp;
            target.SupportMainConnection = targetUsesFtp;
            source.MainConnectionLabel = sourceConnectionLabel;
            target.MainConnectionLabel = targetConnectionLabel;
        }

        /// <summary>
        /// Every access mode is offered again before a page lays out a new action.
        /// </summary>
        public static void SetVariableVisibilityAtDesignTime(params PathSelection[] paths)
        {
            HidePathAccessTextboxes(false, false, paths);
        }

        /// <summary>
        /// The file page: a text action's source is the text itself, edited on several lines.
        /// </summary>
        public static void SetControlGroup(bool isCopyOrMove, bool isTextAction, PathSelection source, PathSelection target)
        {
            source.IsMultiLineValueEdit = isTextAction;
        }

        /// <summary>
        /// The file page's labels (the flags as FileOperationTask.ParseStorageAction gives them): a
        /// text action's source is its content, an action without target shows no target; the given
        /// labels where there are any.
        /// </summary>
        public static void SetPathLabels(PathSelection source, PathSelection target, bool sourceIsFile, bool targetIsFile, bool hasTarget,
            bool sourceRecursive, bool targetRecursive, object cloudTerms, bool isMask, bool isTextAction, bool isCreateAction,
            string sourceLabel, string targetLabel, bool f1, bool isExistsCheck)
        {
            if (!string.IsNullOrEmpty(sourceLabel)) source.DirectLabel = sourceLabel;
            if (!string.IsNullOrEmpty(targetLabel)) target.DirectLabel = targetLabel;
            if (isTextAction) source.DirectLabel = "Content";
            target.Visible = hasTarget;
        }

        /// <summary>
        /// The file page's paths for an action (the flags as FileOperationTask.ParseStorageAction
        /// gives them): the recursive and overwrite options of each side, and the dialog each browse
        /// button opens (a folder where the side is no file).
        /// </summary>
        public static void SetPathControls(PathSelection source, bool sourceIsFile, PathSelection target, bool targetIsFile, bool isTextAction,
            bool isMask, object f1, string label, bool sourceFromVariable, bool targetFromVariable, object f2, object f3,
            bool sourceRecursive, bool sourceOverwrite, bool targetRecursive, bool targetOverwrite, TabControl tabs, bool hasTarget,
            BrowseDialogType sourceDialog, BrowseDialogType targetDialog)
        {
            source.SupportRecursiveOption = sourceRecursive;
            source.SupportOverwriteOption = sourceOverwrite;
            target.SupportRecursiveOption = targetRecursive;
            target.SupportOverwriteOption = targetOverwrite;
            target.Visible = hasTarget;
            source.PathTextBoxControl.SetBrowseDialog(sourceIsFile ? sourceDialog : BrowseDialogType.Folder);
            target.PathTextBoxControl.SetBrowseDialog(targetIsFile ? targetDialog : BrowseDialogType.Folder);
        }

        /// <summary>
        /// The compression page's paths for an action: whether each takes a connection, and the
        /// dialog its browse button opens. The other flags (labels, options, the extract case and
        /// the target tab) the page sets itself.
        /// </summary>
        public static void SetPathDefsForAction(PathSelection source, bool sourceVisible, PathSelection target, bool targetVisible,
            bool supportConnTarget, bool supportConnSource, object sourceTerms, string label, bool isMask, bool isExtract,
            object sourceBrowseArg, object targetBrowseArg, bool f1, bool f2, bool f3, bool f4, TabControl targetTabs, bool f5,
            BrowseDialogType sourceDialog, BrowseDialogType targetDialog)
        {
            source.Visible = sourceVisible;
            target.Visible = targetVisible;
            source.SupportMainConnection = supportConnSource;
            target.SupportMainConnection = supportConnTarget;
            source.PathTextBoxControl.SetBrowseDialog(sourceDialog);
            target.PathTextBoxControl.SetBrowseDialog(targetDialog);
        }
    }
}
