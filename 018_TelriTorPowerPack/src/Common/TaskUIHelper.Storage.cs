using System;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common.Dialogs;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Written from the storage task pages' calls (Azure, Amazon): each side of an action is a
    /// local path or a path in the storage (with the storage connection).
    /// </summary>
    public static partial class TaskUIHelper
    {
        /// <summary>
        /// The sides' labels (given ones only), options and target group, and the dialog each
        /// browse button opens: the storage's (storageDialog, with the page's input) for a storage
        /// side, the file system's for a local one. The fixed flags are not acted on here.
        /// </summary>
        public static void ConfigurePathSelections(PathSelection source, bool sourceIsLocal, PathSelection target, bool targetIsLocal,
            string storageLabel, string localLabel, bool sourceFixed, bool targetFixed,
            Func<BrowseFormInputArg> sourceBrowse, Func<BrowseFormInputArg> targetBrowse,
            bool sourceRecursive, bool sourceOverwrite, bool targetRecursive, bool targetOverwrite, Control targetGroup, bool showTarget,
            BrowseDialogType sourceDialog, BrowseDialogType targetDialog)
        {
            ConfigurePathSelection(source, sourceIsLocal, storageLabel, localLabel, sourceBrowse, sourceRecursive, sourceOverwrite, false, sourceDialog);
            ConfigurePathSelection(target, targetIsLocal, storageLabel, localLabel, targetBrowse, targetRecursive, targetOverwrite, targetOverwrite, targetDialog);
            targetGroup.Visible = showTarget;
        }

        static void ConfigurePathSelection(PathSelection path, bool isLocal, string storageLabel, string localLabel, Func<BrowseFormInputArg> browse,
            bool recursive, bool overwrite, bool createFolder, BrowseDialogType storageDialog)
        {
            string label = isLocal ? localLabel : storageLabel;
            if (!string.IsNullOrEmpty(label))
                path.DirectLabel = label;
            path.SupportRecursiveOption = recursive;
            path.SupportOverwriteOption = overwrite;
            path.SupportCreateTargetFolder = createFolder;
            if (isLocal)
                path.PathTextBoxControl.SetBrowseDialog(BrowseDialogType.FileOrFolder);
            else
                path.PathTextBoxControl.SetBrowseDialog(storageDialog, getInput: browse, createDialog: () => PowerPackBrowseDialogFactory.CreateBrowseDialog(storageDialog));
        }

        /// <summary>
        /// A storage side takes the storage connection (with its label), a local side none; for a
        /// container (bucket) action the storage path names the container (the terms' bucket
        /// label). The other flags are not acted on here.
        /// </summary>
        public static void ApplyCloudTerms(PathSelection source, PathSelection target, bool sourceIsLocal, bool targetIsLocal, bool showTarget,
            bool sourceRecursive, bool targetRecursive, TelriTor.PowerPack.Task.CloudTerms terms, string sourceConnectionLabel, string targetConnectionLabel, bool isContainerAction)
        {
            source.SupportMainConnection = !sourceIsLocal;
            target.SupportMainConnection = !targetIsLocal;
            source.MainConnectionLabel = sourceConnectionLabel;
            target.MainConnectionLabel = targetConnectionLabel;
            if (isContainerAction && !string.IsNullOrEmpty(terms.CloudBucketLabel))
                source.DirectLabel = terms.CloudBucketLabel;
        }

        /// <summary>
        /// A new action starts each side from a typed path, the access mode every action offers.
        /// </summary>
        public static void ApplyAutoPathAccessMode(params PathSelection[] paths)
        {
            foreach (PathSelection p in paths)
                p.Mode = ValueAccessMode.Direct;
        }
    }
}
