using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Syntax Edit/Query Editor Dialog Implementation
    /// </summary>
    public class BrowseSyntaxEdit : IBrowserDialog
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
        /// Sync Browse Syntax Edit/Query Editor Dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseSyntaxEdit(BrowseDialogType dialogType)
        {
            DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog (Browse Syntax Edit/Query Editor Dialog)
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            SyntaxEditForm editDlg=null;
            System.Collections.Generic.Dictionary<string, string> qParams=null;
            Func<string, object> qRaiseError=null;
            try
            {
                editDlg = new SyntaxEditForm();

                // The value must be a string or null; any other type throws InvalidCastException.
                editDlg.Message = (string)arg.Value;

                if (arg.Tag1 != null)
                {
                    // Tag1, when set, must be a Language value or the cast throws.
                    editDlg.Language = (Language)arg.Tag1;
                }

                // Placeholders load only if Tag2 is a string-to-string dictionary; Tag3 is an
                // optional error callback and is null if it is of another type.
                if (arg.Tag2 != null)
                {
                    qParams = arg.Tag2 as System.Collections.Generic.Dictionary<string, string>;
                    qRaiseError = arg.Tag3 as Func<string, object>;
                    if (qParams != null)
                    {
                        editDlg.LoadPlaceHolders(qParams, qRaiseError, null);
                    }
                }
                DialogResult r = editDlg.ShowDialog(arg?.Owner);

                
                // The edited text is returned only on OK; any other result returns an empty
                // string, not the original value.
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
