using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Base of the insert-menu loaders: puts a clicked item's text into the value control.
    /// </summary>
    public abstract class LoaderBase
    {
        /// <summary>
        /// The control that receives inserted text; set by the loader when it builds its menu.
        /// </summary>
        protected Control _valueControl;

        /// <summary>
        /// Replaces the selection of the value control with text (at the caret when nothing is
        /// selected). A control that is no text box gets text appended.
        /// </summary>
        protected void SetTextOnClick(string text)
        {
            if (_valueControl == null) return;
            var sel = _valueControl as ITextSelectionSupport;
            if (sel != null)
                sel.SetSelectedText(text);
            else if (_valueControl is TextBoxBase)
                ((TextBoxBase)_valueControl).SelectedText = text;
            else
                _valueControl.Text += text;
        }
    }
}
