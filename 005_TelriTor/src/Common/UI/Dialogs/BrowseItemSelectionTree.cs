using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    public class BrowseItemSelectionTree : IBrowserDialog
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
        /// Item Selection tree browse dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseItemSelectionTree(BrowseDialogType dialogType)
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
            BrowseFormInputArgItemSelectionTree args=null;
            try
            {
                // The arg must be a BrowseFormInputArgItemSelectionTree or the cast throws.
                args = (BrowseFormInputArgItemSelectionTree)arg;
                // The form edits args.TreeViewInfo in place, which is why the result is read from
                // it afterwards.
                DialogResult res = UIHelper.ShowItemSelectionTreeForm(args);
                // The CSV of the selected text is returned even on Cancel, so callers must check
                // the DialogResult.
                returnValue = new BrowseFormReturnArgItemSelectionTree(args.TreeViewInfo.SelectedTextAsCsv, args.TreeViewInfo);
                return res;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }



}
