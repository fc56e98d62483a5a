using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Lets the user pick database objects. The factory has no case that creates this class, so
    /// callers must construct it directly.
    /// </summary>
    public class BrowseSqlObjects : IBrowserDialog
    {
        /// <summary>
        /// Dialog Type
        /// </summary>
        public BrowseDialogType DialogType
        {
            get;
            private set;
        }
        /// <summary>
        /// Sync Browse SQL Objects Dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseSqlObjects(BrowseDialogType dialogType)
        {
            DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog (Browse SQL Objects Dialog)
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            PickSqlObjectsForm objForm = null;
            try
            {
                // The arg must be a BrowseFormInputArgPickSqlObjects or the cast throws before the
                // form is shown.
                objForm = new PickSqlObjectsForm((BrowseFormInputArgPickSqlObjects)arg);

                DialogResult r = objForm.ShowDialog(arg?.Owner);
                if (r == DialogResult.OK)
                {
                    returnValue = new BrowseFormReturnArgPickSqlObjects(
                        objForm.SelectedObjects);
                    return r;
                }
                // On any result other than OK, a null selection is returned.
                returnValue = new BrowseFormReturnArgPickSqlObjects(null);
                return r;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
