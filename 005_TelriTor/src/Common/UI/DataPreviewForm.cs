using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.Common.UI
{
    /// <summary>
    /// Shows the rows a fetch gives (at most maxRows) read-only in a grid, as
    /// UIHelper.ShowDataPreviewEdit does, with notes above them; the rows are fetched as the form
    /// is made, so a failed fetch shows no form.
    /// </summary>
    public class DataPreviewForm : Form
    {
        private readonly Label _notes = new Label { Name = "lblNotes", Dock = DockStyle.Top, Height = 40, Visible = false };
        private readonly DataGridView _grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public DataPreviewForm(Func<int, DataTable> fetch, int maxRows)
        {
            Text = "Data Preview";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(700, 400);
            var btnOk = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_grid);
            Controls.Add(_notes);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            CancelButton = btnOk;
            _grid.DataSource = fetch(maxRows);
        }

        public void SetNotes(string notes)
        {
            _notes.Text = notes;
            _notes.Visible = !string.IsNullOrEmpty(notes);
        }
    }
}
