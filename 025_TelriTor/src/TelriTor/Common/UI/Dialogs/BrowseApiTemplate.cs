/*
 * Adapts the API template selection dialog to the general browse-dialog interface, passing the
 * typed input through and returning its typed result as the general return type.
 */
using TelriTor.Common.UI.Controls;
using TelriTor.Common;
using TelriTor.Rest.UI;

namespace TelriTor.Common.UI.Dialogs
{
    public class BrowseApiTemplate : IBrowserDialog
    {
        #region Constructor,Properties

        public BrowseApiTemplate(BrowseDialogType dialogType)
        {
            this.DialogType = dialogType;
        }
        public BrowseDialogType DialogType { get; private set; } 
        #endregion

        #region Methods


        public System.Windows.Forms.DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            BrowseFormReturnArgApiTemplate bout;
            // The cast throws InvalidCastException unless arg is a BrowseFormInputArgApiTemplate
            // or null, so callers must pass that subtype.
            var x= ApiUIHelper.ShowApiTemplateSelect((BrowseFormInputArgApiTemplate)arg, out bout);
            returnValue = bout;
            return x;
        }
        #endregion
    }
}
