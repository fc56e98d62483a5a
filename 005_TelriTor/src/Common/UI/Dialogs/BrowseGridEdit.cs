using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common.Dialogs;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Edits tabular data supplied in arg.Value and returns the form's DataSource.
    /// </summary>
    public class BrowseGridEdit : IBrowserDialog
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
        /// Sync Browse Grid Edit Dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseGridEdit(BrowseDialogType dialogType)
        {
            DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog (Browse Grid Edit Dialog)
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            GridEditForm frmEdit=null;
            try
            {
                frmEdit = new GridEditForm();

                // Any object is passed to the form as its data source; a null arg throws here.
                frmEdit.DataSource = arg.Value; 
                DialogResult r =frmEdit.ShowDialog(arg?.Owner);

                if (r == DialogResult.OK)
                {
                    returnValue = new BrowseFormReturnArg(frmEdit.DataSource);
                    return r;
                }
                // On any result other than OK the value is null.
                returnValue = new BrowseFormReturnArg(null);
                return r;
            }
            catch (Exception)
            {
                throw;
            }
        }
 
    }



}
