using System.Drawing;
using System.Windows.Forms;

namespace TelriTor.PowerPack.Common.Dialogs
{
    /// <summary>
    /// Edits tabular data in a grid; DataSource is the data (a DataTable, a list or a binding
    /// source), edited in place and read back after OK.
    /// </summary>
    public class GridEditForm : Form
    {
        private readonly DataGridView _grid;

        public GridEditForm()
        {
            _grid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            btnOk.Click += (s, e) => _grid.EndEdit();
            bottom.Controls.Add(btnCancel);
            bottom.Controls.Add(btnOk);
            Controls.Add(_grid);
            Controls.Add(bottom);
            CancelButton = btnCancel;
            Text = "Edit Data";
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        public object DataSource
        {
            get { return _grid.DataSource; }
            set { _grid.DataSource = value; }
        }
    }
}
