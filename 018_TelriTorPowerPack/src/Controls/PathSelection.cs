using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Controls
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// Picks where a value comes from: typed in directly, read from a variable, or taken from a
    /// connection (for a file connection, its path). The top row chooses the mode, the row below
    /// edits the value of that mode. ValueChanged fires on every change of mode or value.
    /// Options that the editors set for other kinds of paths (main connection, overwrite,
    /// recursive, target folder, secure edit) are kept but not acted on here.
    /// </summary>
    public class PathSelection : UserControl
    {
        readonly Label lblMode = new Label { Name = "lblMode", Location = new Point(3, 6), AutoSize = true };
        readonly ComboBox cmbMode = new ComboBox { Name = "cmbMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(104, 3), Width = 150 };
        readonly MenuStrip mnuPlaceholders = new MenuStrip { Name = "mnuPlaceholders", Dock = DockStyle.None, Location = new Point(260, 1), AutoSize = true, Visible = false };
        readonly ToolStripMenuItem mnuPlaceholderItem = new ToolStripMenuItem();
        readonly Label lblValue = new Label { Name = "lblValue", Location = new Point(3, 33), AutoSize = true };
        readonly TextBox txtValue = new TextBox { Name = "txtValue", Location = new Point(104, 30), ScrollBars = ScrollBars.Vertical };
        readonly ComboBox cmbVariable = new ComboBox { Name = "cmbVariable", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(104, 30) };
        readonly ComboBox cmbConnection = new ComboBox { Name = "cmbConnection", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(104, 30) };

        Variables _variables;
        Connections _connections;
        bool _filling;

        public PathSelection()
        {
            mnuPlaceholders.Items.Add(mnuPlaceholderItem);
            foreach (Control c in new Control[] { lblMode, cmbMode, mnuPlaceholders, lblValue, txtValue, cmbVariable, cmbConnection })
                Controls.Add(c);
            foreach (Control c in new Control[] { txtValue, cmbVariable, cmbConnection })
                c.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtValue.Anchor |= AnchorStyles.Bottom;
            cmbMode.SelectedIndexChanged += (s, e) => { ShowMode(); OnValueChanged(); };
            txtValue.TextChanged += (s, e) => OnValueChanged();
            cmbVariable.SelectedIndexChanged += (s, e) => OnValueChanged();
            cmbConnection.SelectedIndexChanged += (s, e) => OnValueChanged();
            Resize += (s, e) => LayoutEditors();
            LayoutEditors();
        }

        public event EventHandler ValueChanged;

        public string PathAccessModeLable { get { return lblMode.Text; } set { lblMode.Text = value; } }
        public string DirectAccessModeLabel { get; set; }
        public string VariableAccessModeLabel { get; set; }
        public string ConnectionAccessModeLabel { get; set; }
        public string DirectLabel { get; set; }
        public string VariableLabel { get; set; }
        public string ConnectionLabel { get; set; }
        public string MainConnectionLabel { get; set; }

        /// <summary>
        /// Comma-separated creation names (e.g. "FILE,FLATFILE") of the connections offered; empty
        /// offers all.
        /// </summary>
        public string CurrentConnectionTypes { get; set; }

        public bool SupportDirect { get; set; } = true;
        public bool SupportVariable { get; set; } = true;
        public bool SupportPathConnection { get; set; }
        public bool SupportMainConnection { get; set; }
        public bool SupportPathPlaceholder { get; set; }
        public bool SupportSecureEdit { get; set; }
        public bool SupportOverwriteOption { get; set; }
        public bool SupportRecursiveOption { get; set; }
        public bool SupportCreateTargetFolder { get; set; }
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

                cmbConnection.Items.Clear();
                var types = (connectionTypes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).ToList();
                if (connections != null)
                    foreach (ConnectionManager cm in connections)
                        if (types.Count == 0 || types.Contains(cm.CreationName, StringComparer.OrdinalIgnoreCase))
                            cmbConnection.Items.Add(new ListItem(cm.Name, cm.ID));

                txtValue.AutoCompleteMode = txtValue.Multiline ? AutoCompleteMode.None : AutoCompleteMode.SuggestAppend;
                txtValue.AutoCompleteSource = txtValue.Multiline ? AutoCompleteSource.None : autoCompleteMode;
                txtValue.Text = string.IsNullOrEmpty(sourceValue) ? defaultValue ?? "" : sourceValue;
                cmbVariable.SelectedItem = cmbVariable.Items.Contains(sourceVariable ?? "") ? sourceVariable : null;
                cmbConnection.SelectedItem = cmbConnection.Items.Cast<ListItem>().FirstOrDefault(li =>
                    string.Equals((string)li.Value, sourceConnection, StringComparison.OrdinalIgnoreCase) || li.Text == sourceConnection);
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

        void SelectMode(ValueAccessMode mode)
        {
            var item = cmbMode.Items.Cast<ListItem>().FirstOrDefault(li => (ValueAccessMode)li.Value == mode);
            cmbMode.SelectedItem = item ?? (cmbMode.Items.Count > 0 ? cmbMode.Items[0] : null);
            ShowMode();
        }

        void ShowMode()
        {
            var mode = SelectedPathAccessMode;
            txtValue.Visible = mode == ValueAccessMode.Direct;
            cmbVariable.Visible = mode == ValueAccessMode.Variable;
            cmbConnection.Visible = mode == ValueAccessMode.Connection;
            lblValue.Text = mode == ValueAccessMode.Variable ? VariableLabel : mode == ValueAccessMode.Connection ? ConnectionLabel : DirectLabel;
        }

        void LayoutEditors()
        {
            int width = Math.Max(60, ClientSize.Width - txtValue.Left - 3);
            cmbVariable.Width = cmbConnection.Width = width;
            txtValue.Width = width;
            txtValue.Height = txtValue.Multiline ? Math.Max(20, ClientSize.Height - txtValue.Top - 3) : 20;
        }

        void OnValueChanged()
        {
            if (!_filling)
                ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
