// Stand-in for the ICSharpCode.TextEditor library (the code editor control), which no registry
// serves for .NET Framework here. Only the members the project calls, on a plain WinForms TextBox:
// the text, read-only state and the name of the highlighting; no highlighting is drawn.
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Document
{
    /// <summary>
    /// The edited text and its settings.
    /// </summary>
    public interface IDocument
    {
        string TextContent { get; set; }
        bool ReadOnly { get; set; }
        string HighlightingName { get; }
    }
}

namespace ICSharpCode.TextEditor
{
    /// <summary>
    /// Multi-line editor; its Document is the control itself.
    /// </summary>
    public class TextEditorControl : TextBox, IDocument
    {
        public TextEditorControl()
        {
            Multiline = true;
            AcceptsTab = true;
            AcceptsReturn = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Font = new Font(FontFamily.GenericMonospace, 9f);
            HighlightingName = "Default";
        }

        public IDocument Document => this;

        public bool IsReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        public string TextContent
        {
            get { return Text; }
            set { Text = value; }
        }

        public string HighlightingName { get; private set; }

        /// <summary>
        /// Records the highlighting by name (for example "SQL"); null or empty means "Default".
        /// </summary>
        public void SetHighlighting(string name)
        {
            HighlightingName = string.IsNullOrEmpty(name) ? "Default" : name;
        }

        /// <summary>
        /// Replaces the selection (or inserts at the caret) with text.
        /// </summary>
        public void InsertString(string text)
        {
            SelectedText = text ?? "";
        }
    }
}
