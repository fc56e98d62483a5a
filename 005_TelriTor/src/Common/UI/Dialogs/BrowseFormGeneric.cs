/*
 * Shows a generic form through UIHelper.ShowGenericForm, taking the form type and current value
 * from a BrowseFormInputArgGeneric and wrapping the resulting value in a BrowseFormReturnArg. Also
 * declares BrowseFormInputArgCloud, an input argument that carries a cloud connection together
 * with a path.
 */
using System;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    public class BrowseFormGeneric : IBrowserDialog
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
        /// Sync Browse Generic Dialog
        /// </summary>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseFormGeneric(BrowseDialogType dialogType)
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
            BrowseFormInputArgGeneric formArg=null;
            object newValue=null;
            try
            {
                // The caller must pass a BrowseFormInputArgGeneric. Any other BrowseFormInputArg
                // subtype throws InvalidCastException here.
                formArg = (BrowseFormInputArgGeneric)arg;
                DialogResult r = UIHelper.ShowGenericForm(formArg.FormType, formArg.Value, out newValue,"Value", arg?.Owner);
                
                // The value is wrapped whatever r is, so on Cancel the caller gets whatever
                // ShowGenericForm wrote to newValue and should check r.
                returnValue = new BrowseFormReturnArg(newValue);

                return r;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }

    public class BrowseFormInputArgCloud : BrowseFormInputArg
    {
        public TelriTor.Common.Connectivity.CloudConnectionBase Connection;
        public string SelectedPath = "";
        /// <summary>
        /// The path goes to the base constructor and into SelectedPath, so the empty-string
        /// initializer is always overwritten, even by null.
        /// </summary>
        public BrowseFormInputArgCloud(TelriTor.Common.Connectivity.CloudConnectionBase conn, string path) : base(path)
        {
            Connection = conn;
            SelectedPath = path;
        }
    }


}
