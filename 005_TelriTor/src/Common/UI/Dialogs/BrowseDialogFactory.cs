/*
 * Maps a BrowseDialogType value to a new IBrowserDialog implementation, so callers pick a dialog
 * by enum and then call ShowDialog on the returned object. Each call builds a fresh instance and
 * passes the type into it, so the instance reports that type through its DialogType property.
 */
using System;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    public abstract class BrowseDialogFactory
    {

        /// <summary>
        /// Create BrowseDialog
        /// </summary>
        /// <param name="type">Dialog Type</param>
        /// <returns>Browse Dialog Instance</returns>
        public static IBrowserDialog CreateBrowseDialog(BrowseDialogType type)
        {
            try
            {
                switch (type)
                {
                    case BrowseDialogType.Folder:
                        return new BrowseFolderName(type);
                    case BrowseDialogType.File:
                    case BrowseDialogType.LocalFile:
                        // File and LocalFile share one branch and get an open dialog (save flag
                        // false). Only SaveFile passes true, which makes BrowseFileName build a
                        // SaveFileDialog.
                        return new BrowseFileName(false, type);
                    case BrowseDialogType.SaveFile:
                        return new BrowseFileName(true, type);
                    case BrowseDialogType.TextEditor:
                        return new BrowseTextEdit(type);
                    case BrowseDialogType.GridEditor:
                        return new BrowseGridEdit(type);
                    case BrowseDialogType.ItemSelectionTreeForm:
                        return new BrowseItemSelectionTree(type);
                    case BrowseDialogType.SyntaxEditor:
                        return new BrowseSyntaxEdit(type);
                    case BrowseDialogType.RunScriptForm:
                        return new BrowseRunScript(type);
                    case BrowseDialogType.GenericForm:
                        return new BrowseFormGeneric(type);
                    default:
                        // Any value without a case ends here, including an integer cast to the
                        // enum that has no named member, and the exception message carries that
                        // value.
                        throw new Exception($"Browse Dialog '{type}' is not supported");
                }
            }
            catch (Exception)
            {
                // The catch rethrows unchanged with the original stack trace, so callers see
                // exactly what the switch or a constructor threw.
                throw;
            }
        }

    }
}
