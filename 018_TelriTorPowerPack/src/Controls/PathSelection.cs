using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI;
using TelriTor.IO;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// Picks where a value comes from: typed in directly, read from a variable, or taken from a
    /// connection (for a file connection, its path). The top row chooses the mode, the row below
    /// edits the value of that mode. ValueChanged fires on every change of mode or value.
    /// The file tasks' options (recursive, overwrite, create the target folder) show in a row
    /// below when the page supports them; the main connection (where SupportMainConnection is set
    /// after PopulateData) is picked in a row below them; secure edit is kept but not acted on here.
    /// </summary>
    public partial class PathSelection : UserControl
    {
        readonly Label lblMode = new Label { Name = "lblMode", Location = new Point(3, 6), AutoSize = true };
        readonly ComboBox cmbMode = new ComboBox { Name = "cmbMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(104, 3), Width = 150 };
        readonly MenuStrip mnuPlaceholders = new MenuStrip { Name = "mnuPlaceholders", Dock = DockStyle.None, Location = new Point(260, 1), AutoSize = true, Visible = false };
        readonly ToolStripMenuItem mnuPlaceholderItem = new ToolStripMenuItem();
        readonly Label lblValue = new Label { Name = "lblValue", Location = new Point(3, 33), AutoSize = true };
        readonly PathTextBox ptbValue = new PathTextBox { Name = "ptbValue", Location = new Point(104, 30) };
        readonly TextBox txtValue;
        readonly FlowLayoutPanel pnlOptions = new FlowLayoutPanel { Name = "pnlOptions", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Visible = false };
        readonly CheckBox chkRecursive = new CheckBox { Name = "chkRecursive", Text = "Include subfolders", AutoSize = true };
        readonly CheckBox chkCreateTargetFolder = new CheckBox { Name = "chkCreateTargetFolder", Text = "Create missing folder", AutoSize = true };
        readonly ComboBox cmbOverwrite = new ComboBox { Name = "cmbOverwrite", DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
        readonly ComboBox cmbVariable = new ComboBox { Name = "cmbVariable", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(104, 30) };
        readonly ComboBox cmbConnection = new ComboBox { Name = "cmbConnection", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(104, 30) };
        readonly Label lblMainConnection = new Label { Name = "lblMainConnection", Size = new Size(100, 13), AutoEllipsis = true, Visible = false };
        readonly ComboBox cmbMainConnection = new ComboBox { Name = "cmbMainConnection", DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };

        Variables _variables;
        Connections _connections;
        bool _filling;
        string _mainConnectionId, _directLabel;
        FileOverwriteAction _fileOverwriteOption;
        bool _supportOverwrite, _supportRecursive, _supportCreateTargetFolder, _supportMainConnection;

        public PathSelection()
        {
            txtValue = ptbValue.ValueTextBox;
            txtValue.Name = "txtValue";
            txtValue.ScrollBars = ScrollBars.Vertical;
            UIHelper.LoadComboFromEnum(cmbOverwrite, typeof(OverwriteAction), OverwriteAction.Overwrite);
            pnlOptions.Controls.AddRange(new Control[] { chkRecursive, chkCreateTargetFolder, cmbOverwrite });
            mnuPlaceholders.Items.Add(mnuPlaceholderItem);
            foreach (Control c in new Control[] { lblMode, cmbMode, mnuPlaceholders, lblValue, ptbValue, cmbVariable, cmbConnection, pnlOptions, lblMainConnection, cmbMainConnection })
                Controls.Add(c);
            foreach (Control c in new Control[] { ptbValue, cmbVariable, cmbConnection, cmbMainConnection })
                c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ptbValue.Anchor |= AnchorStyles.Bottom;
            cmbMode.SelectedIndexChanged += (s, e) => { ShowMode(); OnValueChanged(); };
            txtValue.TextChanged += (s, e) => OnValueChanged();
            cmbVariable.SelectedIndexChanged += (s, e) => OnValueChanged();
            cmbConnection.SelectedIndexChanged += (s, e) => OnValueChanged();
            Resize += (s, e) => LayoutEditors();
            ShowOptions();
        }

        public event EventHandler ValueChanged;

        public string PathAccessModeLable { get { return lblMode.Text; } set { lblMode.Text = value; } }
        public string DirectAccessModeLabel { get; set; }
        public string VariableAccessModeLabel { get; set; }
        public string ConnectionAccessModeLabel { get; set; }
        /// <summary>
        /// The label of the typed value, shown at once (a page may set it after PopulateData).
        /// </summary>
        public string DirectLabel { get { return _directLabel; } set { _directLabel = value; ShowMode(); } }
        public string VariableLabel { get; set; }
        public string ConnectionLabel { get; set; }
        public string MainConnectionLabel { get { return lblMainConnection.Text; } set { lblMainConnection.Text = value; } }

        /// <summary>
        /// Comma-separated creation names (e.g. "FILE,FLATFILE") of the connections offered; empty
        /// offers all.
        /// </summary>
        public string CurrentConnectionTypes { get; set; }

        public bool SupportDirect { get; set; } = true;
        public bool SupportVariable { get; set; } = true;
        public bool SupportPathConnection { get; set; }
        public bool SupportMainConnection { get { return _supportMainConnection; } set { _supportMainConnection = value; ShowOptions(); } }
        public bool SupportPathPlaceholder { get; set; }
        public bool SupportSecureEdit { get; set; }
        public bool SupportOverwriteOption { get { return _supportOverwrite; } set { _supportOverwrite = value; ShowOptions(); } }
        public bool SupportRecursiveOption { get { return _supportRecursive; } set { _supportRecursive = value; ShowOptions(); } }
        public bool SupportCreateTargetFolder { get { return _supportCreateTargetFolder; } set { _supportCreateTargetFolder = value; ShowOptions(); } }
        public bool ShowPathForConnection { get; set; }

        public bool IsMultiLineValueEdit
        {
            get { return txtValue.Multiline; }
            set { txtValue.Multiline = value; LayoutEditors(); }
        }

        /// <summary>
        /// The mode shown (the designer's initial one until PopulateData).
        /// </summary>
        public ValueAccessMode Mode
        {
            get { return SelectedPathAccessMode; }
            set { SelectMode(value); }
        }

        public ValueAccessMode SelectedPathAccessMode
        {
            get { return cmbMode.SelectedItem is ListItem li ? (ValueAccessMode)li.Value : ValueAccessMode.Direct; }
        }

        public string SelectedPathDirectValue => txtValue.Text;

        public string SelectedPathVariable => cmbVariable.SelectedItem as string ?? "";

        /// <summary>
        /// The chosen connection's ID ("" when none is chosen).
        /// </summary>
        public string SelectedPathConnectionId => (cmbConnection.SelectedItem as ListItem)?.Value as string ?? "";

        /// <summary>
        /// The main connection chosen in its picker; the one given to PopulateData while none is.
        /// </summary>
        public string SelectedMainConnectionId => (cmbMainConnection.SelectedItem as ListItem)?.Value as string ?? _mainConnectionId;

        /// <summary>
        /// The connection manager of the main connection; null when none is chosen.
        /// </summary>
        public Microsoft.SqlServer.Dts.Runtime.ConnectionManager SelectedMainConnectionManager
        {
            get
            {
                string id = SelectedMainConnectionId;
                return string.IsNullOrEmpty(id) || _connections == null || !_connections.Contains(id) ? null : _connections[id];
            }
        }

        public bool SelectedRecursive => chkRecursive.Checked;

        public bool SelectedCreateTargetFolder => chkCreateTargetFolder.Checked;

        public OverwriteAction SelectedOverwriteOption => cmbOverwrite.SelectedValue is OverwriteAction o ? o : OverwriteAction.Overwrite;

        /// <summary>
        /// The file overwrite action given to PopulateData (kept, not edited here).
        /// </summary>
        public FileOverwriteAction SelectedFileOverwriteOption => _fileOverwriteOption;

        /// <summary>
        /// The box of the direct value, with its browse button.
        /// </summary>
        public PathTextBox PathTextBoxControl => ptbValue;

        public void SetWaterMark(string text)
        {
            ptbValue.WaterMarkText = text;
        }

        /// <summary>
        /// The browse button opens the dialog with the input getInput gives (the storage pages'
        /// form); the flags are not acted on here.
        /// </summary>
        public void SetBrowseDialog(bool f1, Func<BrowseFormInputArg> getInput, IBrowserDialog dialog, bool f2, bool f3)
        {
            ptbValue.SetBrowseDialog(dialog.DialogType, getInput: getInput, createDialog: () => dialog);
        }

        public void SetSelectedPathDirectValue(string value)
        {
            txtValue.Text = value ?? "";
        }

        /// <summary>
        /// What the chosen mode points at, unresolved: the direct value, the variable's name or the
        /// connection's ID ("" when none is given).
        /// </summary>
        public string GetSelectedPath()
        {
            var mode = SelectedPathAccessMode;
            return mode == ValueAccessMode.Variable ? SelectedPathVariable : mode == ValueAccessMode.Connection ? SelectedPathConnectionId : SelectedPathDirectValue;
        }

        /// <summary>
        /// The file tasks' form: after the task come the auto-complete source, the client history
        /// key, the edit-as and logical path editor flags (not acted on here), the placeholders
        /// (offered in the insert menu), a flag, the file overwrite action and a flag (kept). The
        /// main connection, recursive, overwrite and create-folder values stand where the other
        /// form has its main connection options.
        /// </summary>
        public void PopulateData(ValueAccessMode sourceAccessMode, bool supportsVariable, bool supportsDirect, bool supportsConnection,
            bool supportBrowseConnection, bool supportSecureEdit, bool supportPathConnection, bool supportFolderConnectionType,
            Variables vars, Connections connections, bool useMainConnectionOnly, string label, string sourceVariable,
            string sourceConnection, string sourceValue, string mainConnection, bool recursive, OverwriteAction overwrite,
            bool createTargetFolder, Type dataType, IDtsVariableService varService, IDtsConnectionService conService, TaskHost task,
            AutoCompleteSource builtInAutoCompleteTypes, string clientHistoryKey = null, bool enableEditAs = false,
            bool logicalPathEditorEnable = false, Dictionary<string, string> placeholders = null, bool supportFileOverwrite = false,
            FileOverwriteAction fileOverwriteOption = default(FileOverwriteAction), bool supportsShowPath = true)
        {
            PopulateData(sourceAccessMode, supportsVariable, supportsDirect, supportsConnection, supportBrowseConnection, supportSecureEdit,
                supportPathConnection, supportFolderConnectionType, vars, connections, useMainConnectionOnly, label, sourceVariable,
                sourceConnection, sourceValue, "", false, overwrite, false, dataType, varService, conService, task, builtInAutoCompleteTypes,
                CurrentConnectionTypes, supportsShowPath);
            _mainConnectionId = mainConnection;
            LoadConnections(cmbMainConnection, connections, null, mainConnection);
            _fileOverwriteOption = fileOverwriteOption;
            chkRecursive.Checked = recursive;
            chkCreateTargetFolder.Checked = createTargetFolder;
            cmbOverwrite.SelectedValue = overwrite;
            if (builtInAutoCompleteTypes == AutoCompleteSource.FileSystem)
                ptbValue.SetBrowseActionForFilePick();
            if (placeholders != null)
                LoadPlaceholders(placeholders, label);
        }

        /// <summary>
        /// Fills the modes, the variables and the connections, and shows the given source.
        /// </summary>
        public void PopulateData(ValueAccessMode sourceAccessMode, bool supportsVariable, bool supportsDirect, bool supportsConnection,
            bool supportBrowseConnection, bool supportSecureEdit, bool supportPathConnection, bool supportFolderConnectionType,
            Variables vars, Connections connections, bool useMainConnectionOnly, string label, string sourceVariable,
            string sourceConnection, string sourceValue, string defaultValue, bool supportMainConnection, OverwriteAction mainConnectionMode,
            bool supportPathPlaceholder, Type dataType, IDtsVariableService varService, IDtsConnectionService conService, TaskHost task,
            AutoCompleteSource autoCompleteMode, string connectionTypes, bool supportsShowPath)
        {
            _filling = true;
            try
            {
                _variables = vars;
                _connections = connections;
                SupportVariable = supportsVariable;
                SupportDirect = supportsDirect;
                SupportSecureEdit = supportSecureEdit;
                SupportPathConnection = supportPathConnection;
                SupportMainConnection = supportMainConnection;
                SupportPathPlaceholder = supportPathPlaceholder;
                ShowPathForConnection = supportsShowPath;
                CurrentConnectionTypes = connectionTypes;
                if (!string.IsNullOrEmpty(label))
                    PathAccessModeLable = label;

                cmbMode.Items.Clear();
                if (supportsDirect)
                    cmbMode.Items.Add(new ListItem(DirectAccessModeLabel ?? "Direct Value", ValueAccessMode.Direct));
                if (supportsVariable)
                    cmbMode.Items.Add(new ListItem(VariableAccessModeLabel ?? "Variable", ValueAccessMode.Variable));
                if (supportsConnection)
                    cmbMode.Items.Add(new ListItem(ConnectionAccessModeLabel ?? "Connection", ValueAccessMode.Connection));

                cmbVariable.Items.Clear();
                if (vars != null)
                    cmbVariable.Items.AddRange(SsisHelper.GetVariables(vars, true, true).Cast<object>().ToArray());

                LoadConnections(cmbConnection, connections, connectionTypes, sourceConnection);

                txtValue.AutoCompleteMode = txtValue.Multiline ? AutoCompleteMode.None : AutoCompleteMode.SuggestAppend;
                txtValue.AutoCompleteSource = txtValue.Multiline ? AutoCompleteSource.None : autoCompleteMode;
                txtValue.Text = string.IsNullOrEmpty(sourceValue) ? defaultValue ?? "" : sourceValue;
                cmbVariable.SelectedItem = cmbVariable.Items.Contains(sourceVariable ?? "") ? sourceVariable : null;
                SelectMode(sourceAccessMode);
            }
            finally
            {
                _filling = false;
            }
        }

        /// <summary>
        /// Offers the placeholders (for example the variables' &lt;#=User::X#&gt;) in a menu that
        /// inserts them into the direct value.
        /// </summary>
        public void LoadPlaceholders(Dictionary<string, string> placeholders, string title)
        {
            new PlaceholderLoader().LoadPlaceholders(placeholders, mnuPlaceholderItem, txtValue, title);
            mnuPlaceholders.Visible = true;
        }

        /// <summary>
        /// The value of the chosen mode: the text typed in, the variable's value, or what the
        /// connection gives (for a file connection, its path).
        /// </summary>
        public string GetSelectedValue()
        {
            var mode = SelectedPathAccessMode;
            if (mode == ValueAccessMode.Direct)
                return SelectedPathDirectValue;
            if (mode == ValueAccessMode.Variable && SelectedPathVariable.Length == 0)
                return "";
            if (mode == ValueAccessMode.Connection && SelectedPathConnectionId.Length == 0)
                return "";
            return Convert.ToString(SsisHelper.GetValueForSelectedAccessMode(mode, SelectedPathDirectValue, SelectedPathVariable, SelectedPathConnectionId, _variables, _connections, null));
        }

        /// <summary>
        /// Lists the connections of the given creation names (all when none is given) and selects
        /// the one whose ID or name is given.
        /// </summary>
        static void LoadConnections(ComboBox combo, Connections connections, string connectionTypes, string selected)
        {
            combo.Items.Clear();
            var types = (connectionTypes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).ToList();
            if (connections != null)
                foreach (ConnectionManager cm in connections)
                    if (types.Count == 0 || types.Contains(cm.CreationName, StringComparer.OrdinalIgnoreCase))
                        combo.Items.Add(new ListItem(cm.Name, cm.ID));
            combo.SelectedItem = combo.Items.Cast<ListItem>().FirstOrDefault(li =>
                string.Equals((string)li.Value, selected, StringComparison.OrdinalIgnoreCase) || li.Text == selected);
        }

        void SelectMode(ValueAccessMode mode)
        {
            var item = cmbMode.Items.Cast<ListItem>().FirstOrDefault(li => (ValueAccessMode)li.Value == mode);
            cmbMode.SelectedItem = item ?? (cmbMode.Items.Count > 0 ? cmbMode.Items[0] : null);
            ShowMode();
        }

        void ShowMode()
        {
            var mode = SelectedPathAccessMode;
            ptbValue.Visible = mode == ValueAccessMode.Direct;
            cmbVariable.Visible = mode == ValueAccessMode.Variable;
            cmbConnection.Visible = mode == ValueAccessMode.Connection;
            lblValue.Text = mode == ValueAccessMode.Variable ? VariableLabel : mode == ValueAccessMode.Connection ? ConnectionLabel : DirectLabel;
        }

        void LayoutEditors()
        {
            int width = Math.Max(60, ClientSize.Width - ptbValue.Left - 3);
            int options = (pnlOptions.Visible ? pnlOptions.Height + 3 : 0) + (_supportMainConnection ? cmbMainConnection.Height + 3 : 0);
            cmbVariable.Width = cmbConnection.Width = cmbMainConnection.Width = width;
            ptbValue.Width = width;
            ptbValue.Height = txtValue.Multiline ? Math.Max(20, ClientSize.Height - ptbValue.Top - 3 - options) : 20;
            pnlOptions.Location = new Point(ptbValue.Left, (txtValue.Multiline ? ptbValue.Bottom : 52) + 3);
            cmbMainConnection.Location = new Point(ptbValue.Left, pnlOptions.Top + (_supportRecursive || _supportCreateTargetFolder || _supportOverwrite ? pnlOptions.Height + 3 : 0));
            lblMainConnection.Bounds = new Rectangle(3, cmbMainConnection.Top + 3, lblMainConnection.Width, lblMainConnection.PreferredHeight);
        }

        void ShowOptions()
        {
            chkRecursive.Visible = _supportRecursive;
            chkCreateTargetFolder.Visible = _supportCreateTargetFolder;
            cmbOverwrite.Visible = _supportOverwrite;
            pnlOptions.Visible = _supportRecursive || _supportCreateTargetFolder || _supportOverwrite;
            lblMainConnection.Visible = cmbMainConnection.Visible = _supportMainConnection;
            LayoutEditors();
        }

        void OnValueChanged()
        {
            if (!_filling)
                ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
