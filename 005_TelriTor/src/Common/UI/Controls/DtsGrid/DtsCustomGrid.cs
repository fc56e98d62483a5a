using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelriTor.PowerPack.Controls.DtsGrid;

namespace TelriTor.Common.UI.Controls.DtsGrid
{
    /// <summary>
    /// An editable grid over a DataTable, with a tool strip above it. The columns are declared
    /// first (Add...Column, one wrapper per column, then InitColumns builds them), then LoadData
    /// binds the table; each column shows the table column named by its DataFieldName (else its
    /// Name). AllowNew and AllowDelete let the user add and delete rows, AllowRowOrder move the
    /// current row up and down, AllowCopyPaste copy cells and paste tab-separated text; the tool
    /// strip has a button for each allowed action. AllowImportExport, GridMode and
    /// SupportColumnMetadataLock are kept for the editors that read them.
    /// </summary>
    public partial class DtsCustomGrid : UserControl
    {
        readonly DataGridView _grid = new DataGridView
        {
            Name = "grid",
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            RowHeadersWidth = 24,
            EditMode = DataGridViewEditMode.EditOnEnter
        };
        readonly List<CustomGridColumn> _columns = new List<CustomGridColumn>();
        readonly ToolStrip _toolbar = new ToolStrip { Name = "toolbar", Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        readonly ToolStripButton _btnAdd = new ToolStripButton("+") { Name = "btnAdd", ToolTipText = "Add row" };
        readonly ToolStripButton _btnDelete = new ToolStripButton("\u00D7") { Name = "btnDelete", ToolTipText = "Delete selected rows" };
        readonly ToolStripButton _btnUp = new ToolStripButton("\u25B2") { Name = "btnUp", ToolTipText = "Move row up" };
        readonly ToolStripButton _btnDown = new ToolStripButton("\u25BC") { Name = "btnDown", ToolTipText = "Move row down" };
        readonly ToolStripButton _btnCopy = new ToolStripButton("Copy") { Name = "btnCopy", ToolTipText = "Copy selected cells" };
        readonly ToolStripButton _btnPaste = new ToolStripButton("Paste") { Name = "btnPaste", ToolTipText = "Paste tab-separated text at the current cell" };

        public DtsCustomGrid()
        {
            _toolbar.Items.AddRange(new ToolStripItem[] { _btnAdd, _btnDelete, _btnUp, _btnDown, _btnCopy, _btnPaste });
            Controls.Add(_grid);
            Controls.Add(_toolbar);
            // A value that a drop-down cell does not list is shown blank instead of raising an
            // error dialog for each cell.
            _grid.DataError += (s, e) => e.ThrowException = false;
            _btnAdd.Click += (s, e) => Table?.Rows.Add(Table.NewRow());
            _btnDelete.Click += (s, e) => DeleteSelectedRows();
            _btnUp.Click += (s, e) => MoveCurrentRow(-1);
            _btnDown.Click += (s, e) => MoveCurrentRow(1);
            _btnCopy.Click += (s, e) => { var data = _grid.GetClipboardContent(); if (data != null) Clipboard.SetDataObject(data); };
            _btnPaste.Click += (s, e) => Paste(Clipboard.GetText());
            AllowNew = true;
            AllowDelete = true;
            AllowRowOrder = true;
            AllowCopyPaste = true;
        }

        DataTable Table => _grid.DataSource as DataTable;

        public bool AllowNew
        {
            get { return _grid.AllowUserToAddRows; }
            set { _grid.AllowUserToAddRows = value; _btnAdd.Visible = value; }
        }

        public bool AllowDelete
        {
            get { return _grid.AllowUserToDeleteRows; }
            set { _grid.AllowUserToDeleteRows = value; _btnDelete.Visible = value; }
        }

        public bool AllowCopyPaste
        {
            get { return _grid.ClipboardCopyMode != DataGridViewClipboardCopyMode.Disable; }
            set
            {
                _grid.ClipboardCopyMode = value ? DataGridViewClipboardCopyMode.EnableWithoutHeaderText : DataGridViewClipboardCopyMode.Disable;
                _btnCopy.Visible = _btnPaste.Visible = value;
            }
        }

        public bool AllowRowOrder
        {
            get { return _btnUp.Visible; }
            set { _btnUp.Visible = _btnDown.Visible = value; }
        }
        public bool AllowImportExport { get; set; }
        public DtsGridMode GridMode { get; set; }
        public bool SupportColumnMetadataLock { get; set; }

        /// <summary>
        /// The bound table, with the edit in progress committed to it (in a DataChanged handler
        /// the table holds the change already).
        /// </summary>
        public object DataSource
        {
            get
            {
                if (_grid.DataSource != null && !_raisingDataChanged)
                {
                    _grid.EndEdit();
                    BindingContext?[_grid.DataSource].EndCurrentEdit();
                }
                return _grid.DataSource;
            }
        }

        public CustomGridTextColumn AddTextColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly, bool allowBlank, int width)
        {
            return Add(new CustomGridTextColumn(name, datafieldname, header, visible, autosize, isreadonly), allowBlank, width);
        }

        public CustomGridDropDownColumn AddDropDownColumn(string name, object datasource, string datafieldname, string header, bool visible, bool autosize, bool isreadonly, bool allowBlank, bool allowTextEdit, int width, Type valueType, string valueMember = null, string displayMember = null)
        {
            var col = new CustomGridDropDownColumn(name, datasource, datafieldname, header, visible, autosize, isreadonly, valueType)
            {
                AllowTextEdit = allowTextEdit,
                ValueMember = valueMember,
                DisplayMember = displayMember
            };
            return Add(col, allowBlank, width);
        }

        public CustomGridCheckBoxColumn AddCheckBoxColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly, bool allowBlank, int width, bool showHeaderCheckBox)
        {
            return Add(new CustomGridCheckBoxColumn(name, datafieldname, header, visible, autosize, isreadonly) { ShowHeaderCheckBox = showHeaderCheckBox }, allowBlank, width);
        }

        /// <summary>
        /// A text column; its button (the editor's "..." for longer text) is given by the caller
        /// as buttonAction, or left out when null.
        /// </summary>
        public CustomGridTextButtonColumn AddTextButtonColumn(string name, string datafieldname, string header, bool visible, bool autosize, bool isreadonly, bool allowBlank, int width, Action<DataGridViewCell> buttonAction)
        {
            return Add(new CustomGridTextButtonColumn(name, datafieldname, header, visible, autosize, isreadonly), allowBlank, width);
        }

        T Add<T>(T col, bool allowBlank, int width) where T : CustomGridColumn
        {
            col.AllowBlank = allowBlank;
            col.Width = width;
            _columns.Add(col);
            return col;
        }

        /// <summary>
        /// Builds the grid's columns from the declared ones, in their order.
        /// </summary>
        public void InitColumns()
        {
            _grid.Columns.Clear();
            foreach (CustomGridColumn col in _columns)
            {
                DataGridViewColumn inner;
                if (col is CustomGridDropDownColumn dd)
                {
                    var cmb = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, FlatStyle = FlatStyle.Standard };
                    if (dd.DataSource is System.Collections.IEnumerable items)
                        foreach (object item in items)
                            cmb.Items.Add(item);
                    if (!string.IsNullOrEmpty(dd.ValueMember)) cmb.ValueMember = dd.ValueMember;
                    if (!string.IsNullOrEmpty(dd.DisplayMember)) cmb.DisplayMember = dd.DisplayMember;
                    inner = cmb;
                }
                else if (col is CustomGridCheckBoxColumn)
                    inner = new DataGridViewCheckBoxColumn();
                else
                    inner = new DataGridViewTextBoxColumn();

                inner.Name = col.Name;
                inner.DataPropertyName = col.DataFieldName ?? col.Name;
                inner.HeaderText = col.Header ?? col.Name;
                inner.Visible = col.Visible;
                inner.ReadOnly = col.ReadOnly;
                inner.Width = col.Width;
                if (col.AutoSize) inner.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                col.ColumnIndex = _grid.Columns.Add(inner);
                col.SetInnerColumn(inner);
            }
        }

        void DeleteSelectedRows()
        {
            foreach (DataGridViewRow r in _grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList())
                if (!r.IsNewRow && r.DataBoundItem is DataRowView v)
                    v.Row.Delete();
        }

        /// <summary>
        /// Moves the current row one place up (-1) or down (1) in the table; it stays current.
        /// </summary>
        void MoveCurrentRow(int by)
        {
            var table = Table;
            var cell = _grid.CurrentCell;
            if (table == null || cell == null || !(_grid.Rows[cell.RowIndex].DataBoundItem is DataRowView v))
                return;
            _grid.EndEdit();
            int from = table.Rows.IndexOf(v.Row), to = from + by;
            if (to < 0 || to >= table.Rows.Count)
                return;
            object[] values = v.Row.ItemArray;
            table.Rows.RemoveAt(from);
            DataRow row = table.NewRow();
            row.ItemArray = values;
            table.Rows.InsertAt(row, to);
            _grid.CurrentCell = _grid.Rows[to].Cells[cell.ColumnIndex];
        }

        /// <summary>
        /// Writes tab-separated lines into the cells from the current cell on, adding rows as
        /// needed when new rows are allowed.
        /// </summary>
        void Paste(string text)
        {
            var table = Table;
            var cell = _grid.CurrentCell;
            if (table == null || cell == null || string.IsNullOrEmpty(text))
                return;
            int rowIndex = cell.RowIndex;
            foreach (string line in text.TrimEnd('\r', '\n').Split('\n'))
            {
                if (rowIndex >= table.Rows.Count)
                {
                    if (!AllowNew) break;
                    table.Rows.Add(table.NewRow());
                }
                string[] values = line.TrimEnd('\r').Split('\t');
                for (int i = 0; i < values.Length && cell.ColumnIndex + i < _grid.Columns.Count; i++)
                {
                    var col = _grid.Columns[cell.ColumnIndex + i];
                    if (!col.ReadOnly && table.Columns.Contains(col.DataPropertyName))
                        table.Rows[rowIndex][col.DataPropertyName] = values[i];
                }
                rowIndex++;
            }
        }

        /// <summary>
        /// Raised when a row of the bound table is added, changed or deleted.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// The variable placeholders offered in the context menu of a cell's text editor, which
        /// inserts them at the caret (as PathTextBox.SetPlaceholders does in its box).
        /// </summary>
        public void SetPlaceHoldersForEdit(Dictionary<string, string> placeholders, Func<string, object> readVariable = null, Dictionary<string, string> morePlaceholders = null)
        {
            if (morePlaceholders != null)
                placeholders = placeholders.Concat(morePlaceholders).ToDictionary(p => p.Key, p => p.Value);
            _grid.EditingControlShowing += (s, e) =>
            {
                if (!(e.Control is TextBox txt))
                    return;
                var item = new ToolStripMenuItem();
                new PlaceholderLoader().LoadPlaceholders(placeholders, item, txt);
                txt.ContextMenuStrip = new ContextMenuStrip();
                txt.ContextMenuStrip.Items.Add(item);
            };
        }

        /// <summary>
        /// Binds the table. A drop-down column that lacks a value the table holds gets it added,
        /// so every row shows its own value.
        /// </summary>
        public void LoadData(DataTable dt)
        {
            foreach (CustomGridDropDownColumn dd in _columns.OfType<CustomGridDropDownColumn>())
            {
                var cmb = dd.InnerColumn as DataGridViewComboBoxColumn;
                string field = dd.DataFieldName ?? dd.Name;
                if (cmb == null || !string.IsNullOrEmpty(dd.ValueMember) || dt == null || !dt.Columns.Contains(field))
                    continue;
                foreach (DataRow row in dt.Rows)
                {
                    object v = row[field];
                    if (v != DBNull.Value && !cmb.Items.Contains(v))
                        cmb.Items.Add(v);
                }
            }
            _grid.DataSource = dt;
            if (dt != null)
            {
                dt.ColumnChanged += (s, e) => OnDataChanged();
                dt.RowChanged += (s, e) => OnDataChanged();
                dt.RowDeleted += (s, e) => OnDataChanged();
            }
        }

        bool _raisingDataChanged;

        // Not again while a handler runs (a commit of the edited cell changes the table once more).
        void OnDataChanged()
        {
            if (_raisingDataChanged)
                return;
            _raisingDataChanged = true;
            try
            {
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                _raisingDataChanged = false;
            }
        }
    }
}
