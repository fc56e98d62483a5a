using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Runs a script form and returns the new object and schema names the user entered.
    /// </summary>
    public class BrowseRunScript : IBrowserDialog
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
        /// Sync Browse Run Script Dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseRunScript(BrowseDialogType dialogType)
        {
            DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog (Browse Run Script Dialog)
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            BrowseFormInputArgRunScript argRS=null;
            RunScriptForm runForm=null;
            try
            {
                // The arg must be a BrowseFormInputArgRunScript or the cast throws.
                argRS = (BrowseFormInputArgRunScript)arg;
                
                runForm = new RunScriptForm(argRS);
                
                DialogResult r = runForm.ShowDialog(arg?.Owner);
                if (r == DialogResult.OK)
                {
                    // UseQuoteName is copied through from the input so callers can quote the
                    // returned names the same way.
                    returnValue = new BrowseFormReturnArgRunScript(
                        runForm.NewObjectName, runForm.NewSchemaName,argRS.UseQuoteName);
                    return r;
                }
                // On Cancel both names are null while the quoting flag is kept.
                returnValue = new BrowseFormReturnArgRunScript(null, null, argRS.UseQuoteName);
                return r;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
