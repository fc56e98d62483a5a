using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.UI.Dialogs;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// A path or value box with a browse button. The button runs the browse action set by one of
    /// the SetBrowseAction methods; the box keeps its text unless the dialog ends with OK.
    /// </summary>
    public class PathTextBox : UserControl
    {
        private readonly WaterMarkTextBox _txt;
        private readonly Button _btnBrowse;
        private Action _browseAction;

        public PathTextBox()
        {
            _txt = new WaterMarkTextBox { Dock = DockStyle.Fill };
            _btnBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30, Enabled = false };
            _txt.TextChanged += (s, e) => TextBoxValueChanged?.Invoke(this, e);
            _btnBrowse.Click += (s, e) => _browseAction?.Invoke();
            Controls.Add(_txt);
            Controls.Add(_btnBrowse);
            Size = new Size(250, 22);
        }

        /// <summary>
        /// Raised when the text changes, by typing or by a browse dialog.
        /// </summary>
        public event EventHandler TextBoxValueChanged;

        [Browsable(false)]
        public WaterMarkTextBox ValueTextBox => _txt;

        [Browsable(false)]
        public Button BrowseButton => _btnBrowse;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _txt.Text; }
            set { _txt.Text = value; }
        }

        [DefaultValue("")]
        public string WaterMarkText
        {
            get { return _txt.WaterMarkText; }
            set { _txt.WaterMarkText = value; }
        }

        /// <summary>
        /// Whether the value may hold variable placeholders.
        /// </summary>
        [DefaultValue(false)]
        public bool SupportPlaceHolders { get; set; }

        /// <summary>
        /// The browse button runs the given action (none: the button is disabled).
        /// </summary>
        public void SetBrowseAction(Action action)
        {
            _browseAction = action;
            _btnBrowse.Enabled = action != null;
        }

        /// <summary>
        /// The box has no browse button (a plain value box).
        /// </summary>
        public void HideBrowseAction()
        {
            SetBrowseAction(null);
            _btnBrowse.Visible = false;
        }

        /// <summary>
        /// The browse button opens a file dialog starting at the current text (see BrowseFileName);
        /// several picked files come back joined by ";".
        /// </summary>
        public void SetBrowseActionForFilePick(bool allowMultiSelect = false, string filter = "")
        {
            SetBrowseDialog(BrowseDialogType.File, "Select File", d => { ((BrowseFileName)d).AllowMultiSelect = allowMultiSelect; ((BrowseFileName)d).Filter = filter; });
        }

        /// <summary>
        /// The browse button opens a save-as file dialog starting at the current text.
        /// </summary>
        public void SetBrowseActionForFileSaveAs(string filter)
        {
            SetBrowseDialog(BrowseDialogType.SaveFile, "Save As", d => ((BrowseFileName)d).Filter = filter);
        }

        public void SetBrowseActionForFolderPick()
        {
            SetBrowseDialog(BrowseDialogType.Folder, "Select Folder");
        }

        /// <summary>
        /// The browse button opens the text in the syntax editor dialog (for a long query or
        /// expression).
        /// </summary>
        public void SetBrowseActionForSyntaxEdit()
        {
            SetBrowseDialog(BrowseDialogType.SyntaxEditor, "Edit");
        }

        /// <summary>
        /// The browse button opens the item selection tree on the nodes and settings getInput
        /// gives; OK puts the checked items, as the settings join them, in the box.
        /// </summary>
        public void SetBrowseActionForTreeViewSelect(Func<BrowseFormInputArgItemSelectionTree> getInput)
        {
            SetBrowseDialog(BrowseDialogType.ItemSelectionTreeForm, "Select", null, getInput);
        }

        /// <summary>
        /// The browse button opens the settings form getInput names on its value; OK puts the
        /// form's value in the box.
        /// </summary>
        public void SetBrowseActionForGeneric(Func<BrowseFormInputArgGeneric> getInput)
        {
            SetBrowseDialog(BrowseDialogType.GenericForm, "Edit", null, getInput);
        }

        /// <summary>
        /// The browse button opens the dialog of the type (from BrowseDialogFactory; a file or
        /// folder, or a file to create, is picked with the file dialog) on the current text; OK puts
        /// the dialog's value in the box. getInput gives the dialog's input (for example a remote
        /// path with its connection); createDialog gives the dialog in place of BrowseDialogFactory's
        /// (for example a remote browser).
        /// </summary>
        public void SetBrowseDialog(BrowseDialogType type, string title = "Select", Action<IBrowserDialog> setup = null, Func<BrowseFormInputArg> getInput = null, Func<IBrowserDialog> createDialog = null)
        {
            if (type == BrowseDialogType.FileOrFolder || type == BrowseDialogType.FileCreate)
                type = type == BrowseDialogType.FileCreate ? BrowseDialogType.SaveFile : BrowseDialogType.File;
            SetBrowseAction(() =>
            {
                var dlg = createDialog?.Invoke() ?? BrowseDialogFactory.CreateBrowseDialog(type);
                setup?.Invoke(dlg);
                BrowseFormInputArg input = getInput?.Invoke() ?? new BrowseFormInputArg(Text);
                input.Owner = FindForm();
                BrowseFormReturnArg ret;
                if (dlg.ShowDialog(title, input, out ret) == DialogResult.OK)
                    Text = ret.Value as string ?? "";
            });
        }

        /// <summary>
        /// The browse button opens the dialog of the type, the storage browsers too (see
        /// PowerPackBrowseDialogFactory), with the input getInput gives (none: the current text).
        /// </summary>
        public void InitBrowseButton(BrowseDialogType type, Func<BrowseFormInputArg> getInput)
        {
            SetBrowseDialog(type, "Select", null, getInput, () => TelriTor.PowerPack.Common.Dialogs.PowerPackBrowseDialogFactory.CreateBrowseDialog(type));
        }

        /// <summary>
        /// The variable placeholders (for example &lt;#=User::X#&gt;) offered in the box's context
        /// menu, which inserts them at the caret. readVariable reads a variable's value (the box
        /// shows none). More placeholders (for example of columns) follow the variables.
        /// </summary>
        public void SetPlaceholders(Dictionary<string, string> placeholders, Func<string, object> readVariable = null, Dictionary<string, string> morePlaceholders = null)
        {
            var menu = new ContextMenuStrip();
            var item = new ToolStripMenuItem();
            menu.Items.Add(item);
            if (morePlaceholders != null)
                placeholders = placeholders.Concat(morePlaceholders).ToDictionary(p => p.Key, p => p.Value);
            new PlaceholderLoader().LoadPlaceholders(placeholders, item, _txt);
            _txt.ContextMenuStrip = menu;
            SupportPlaceHolders = true;
        }

        /// <summary>
        /// The function that gives the value the box's text stands for (for example its
        /// variables replaced), for the editor that parses it; null for the text itself.
        /// </summary>
        public void SetGetValueAction(Func<object, string> getValue)
        {
            GetValueAction = getValue;
        }

        [Browsable(false)]
        public Func<object, string> GetValueAction { get; private set; }
    }
}
