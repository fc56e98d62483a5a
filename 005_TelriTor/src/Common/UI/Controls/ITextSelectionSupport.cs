/*
 * Lets a text control select all, replace just the selection, or replace all text.
 */
namespace TelriTor.Common.UI.Controls
{
    public interface ITextSelectionSupport
    {
        void SelectAll();
        void SetSelectedText(string text);
        void SetText(string text);
    }
}
