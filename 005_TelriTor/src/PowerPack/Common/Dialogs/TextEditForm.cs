using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.PowerPack.Common.Dialogs
{
    /// <summary>
    /// Edits a block of text; Message is the text, read after OK.
    /// </summary>
    public class TextEditForm : Form
    {
        private readonly TextBox _txt;

        public TextEditForm()
        {
            // AcceptsReturn and AcceptsTab keep Enter and Tab as typed text. No AcceptButton is
            // set, so Enter never closes the form.
            _txt = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // The strip flows right to left, so Cancel, added first, ends up rightmost with OK to
            // its left.
            bottom.Controls.Add(btnCancel);
            bottom.Controls.Add(btnOk);
            Controls.Add(_txt);
            Controls.Add(bottom);
            CancelButton = btnCancel;
            Text = "Edit Text";
            ClientSize = new Size(500, 350);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        public string Message
        {
            get { return _txt.Text; }
            // Null is stored as an empty text.
            set { _txt.Text = value ?? ""; }
        }
    }
}
