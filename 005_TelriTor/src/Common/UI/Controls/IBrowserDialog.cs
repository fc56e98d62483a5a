using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    public interface IBrowserDialog
    {
        BrowseDialogType DialogType { get; }
        /// <summary>
        /// The path the dialog starts from, where its caller sets one.
        /// </summary>
        string FilePath { get; set; }
        /// <summary>
        /// Because returnValue is an out parameter, every normal return must assign it, including a
        /// cancelled dialog.
        /// </summary>
        DialogResult ShowDialog(string title, BrowseFormInputArg initialvalue, out BrowseFormReturnArg returnValue);
    }
}
