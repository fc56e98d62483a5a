using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Edits a query or script in the syntax editor; Message is the text, read after OK.
    /// </summary>
    public class SyntaxEditForm : Form
    {
        private readonly SyntaxEditor _editor;

        public SyntaxEditForm()
        {
            _editor = new SyntaxEditor { Dock = DockStyle.Fill };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK has a DialogResult but is not the AcceptButton. Enter stays in the editor as a
            // new line, and Escape cancels.
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // In the right-to-left flow, the first button added sits at the right, so Cancel is
            // right of OK.
            bottom.Controls.Add(btnCancel);
            bottom.Controls.Add(btnOk);
            Controls.Add(_editor);
            Controls.Add(bottom);
            CancelButton = btnCancel;
            Text = "Edit";
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        public string Message
        {
            get { return _editor.SyntaxBoxText; }
            set { _editor.SyntaxBoxText = value; }
        }

        public Language Language
        {
            get { return _editor.Language; }
            set { _editor.Language = value; }
        }

        /// <summary>
        /// Fills the editor's "Insert Variable" menu; raiseError is handed to the editor.
        /// </summary>
        public void LoadPlaceHolders(Dictionary<string, string> placeholders, Func<string, object> raiseError, Dictionary<string, string> placeholdersCols)
        {
            // Only the variable and column lists are given; the other lists stay null.
            _editor.LoadPlaceholders(placeholders, null, placeholdersCols, null, null, raiseError);
        }
    }
}
