using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    public interface IBrowserDialog
    {
        BrowseDialogType DialogType { get; }
        /// <summary>
        /// Because returnValue is an out parameter, every normal return must assign it, including a
        /// cancelled dialog.
        /// </summary>
        DialogResult ShowDialog(string title, BrowseFormInputArg initialvalue, out BrowseFormReturnArg returnValue);
    }
}
