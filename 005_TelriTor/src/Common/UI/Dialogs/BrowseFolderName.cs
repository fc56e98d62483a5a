using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Folder Browse Dialog Implementation
    /// </summary>
    public class BrowseFolderName : IBrowserDialog
    {
        public string FilePath { get; set; }
        /// <summary>
        /// Dialog Type
        /// </summary>
        public BrowseDialogType DialogType
        {
            get;
            private set;
        }

        /// <summary>
        /// Filter is never read; a folder dialog has no filter.
        /// </summary>
        public string Filter;
        
        /// <summary>
        /// Folder Browse Dialog Constructor
        /// </summary>
        /// <param name="dialogType">Browser Dialog Type</param>
        public BrowseFolderName(BrowseDialogType dialogType)
        {
            DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            FolderBrowserDialog dlg=null;
            string currDir=null;
            try
            {
                dlg = new FolderBrowserDialog();
                // A null arg or an invalid SelectedPath is ignored here so the dialog still opens.
                try
                {
                    object value = arg.Value;
                    dlg.Description = title;
                    currDir = value as string;
                    if (!string.IsNullOrEmpty(currDir))
                    {
                        dlg.SelectedPath = currDir;
                    }
                }
                catch
                {
                }
                DialogResult r = dlg.ShowDialog(arg?.Owner);

                // SelectedPath is returned whatever the result, so on Cancel callers get the
                // starting path back and must check the DialogResult.
                returnValue = new BrowseFormReturnArg(dlg.SelectedPath);
                return r;

            }
            catch (Exception)
            {
                throw;
            }
        }

    }



}
