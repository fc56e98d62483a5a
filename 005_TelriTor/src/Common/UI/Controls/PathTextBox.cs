using System;
using System.ComponentModel;
using System.Drawing;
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
        /// The browse button opens a file dialog starting at the current text (see BrowseFileName);
        /// several picked files come back joined by ";".
        /// </summary>
        public void SetBrowseActionForFilePick(bool allowMultiSelect = false, string filter = "")
        {
            _browseAction = () =>
            {
                var dlg = (BrowseFileName)BrowseDialogFactory.CreateBrowseDialog(BrowseDialogType.File);
                dlg.AllowMultiSelect = allowMultiSelect;
                dlg.Filter = filter;
                BrowseFormReturnArg ret;
                if (dlg.ShowDialog("Select File", new BrowseFormInputArg(Text) { Owner = FindForm() }, out ret) == DialogResult.OK)
                    Text = ret.Value as string ?? "";
            };
            _btnBrowse.Enabled = true;
        }
    }
}
