using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common.Dialogs;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Text Edit Dialog Implementation
    /// </summary>
    public class BrowseTextEdit : IBrowserDialog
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
        /// Sync Browse Text Edit Dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseTextEdit(BrowseDialogType dialogType)
        {
            this.DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog (Browse Text Edit Dialog)
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            TextEditForm editDlg=null;
            try
            {
                editDlg = new TextEditForm();

                // The value must be a string or null; any other type throws InvalidCastException.
                editDlg.Message = (string)arg.Value;

                DialogResult r = editDlg.ShowDialog(arg?.Owner);


                // Only OK returns the edited text; Cancel returns an empty string, so callers must
                // not take that as a cleared value without checking the result.
                if (r == DialogResult.OK)
                {
                    returnValue = new BrowseFormReturnArg(editDlg.Message);
                    return r;
                }
                returnValue = new BrowseFormReturnArg("");
                return r;
            }
            catch (Exception)
            {
                throw;
            }
        }
 
    }
}
