using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Dialogs;
using TelriTor.PowerPack.Common;

namespace TelriTor.Common.UI
{
    /// <summary>
    /// Shared WinForms helpers of the editors: message boxes, small input forms, browse dialogs,
    /// combo filling, images and the loading window.
    /// </summary>
    public static partial class UIHelper
    {
        static ImageList _sharedImageList16X16;
        static LoadingForm _loadingForm;

        #region Messages

        public static void ShowError(string message, Exception ex = null, IWin32Window owner = null)
        {
            if (ex != null) message = message + Environment.NewLine + ex.Message;
            MessageBox.Show(owner, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// owner is the window (or component) the error comes from; a window owns the box. A
        /// given converter first turns the error into the one to show.
        /// </summary>
        public static void ShowException(Exception ex, object owner = null, Func<Exception, Exception> convert = null)
        {
            if (convert != null) ex = convert(ex) ?? ex;
            MessageBox.Show(owner as IWin32Window, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowException(string message)
        {
            ShowError(message);
        }

        public static void ShowInformation(string message, IWin32Window owner = null)
        {
            MessageBox.Show(owner, message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// With yesNo the warning asks Yes/No and gives true for Yes; otherwise it has OK and gives
        /// true.
        /// </summary>
        public static bool ShowWarning(string message, bool yesNo = false, IWin32Window owner = null)
        {
            return MessageBox.Show(owner, message, "Warning", yesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                       MessageBoxIcon.Warning) != DialogResult.No;
        }

        public static bool ShowYesNoWarning(string message)
        {
            return ShowWarning(message, true);
        }

        /// <summary>
        /// True when the user answers Yes.
        /// </summary>
        public static bool ShowYesNo(string message, string title, bool defaultNo, IWin32Window owner = null)
        {
            return MessageBox.Show(owner, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                       defaultNo ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        /// <summary>
        /// Asks Yes/No/Cancel; true only when the user answers Yes.
        /// </summary>
        public static bool ShowYesNoCancel(string message, string title, IWin32Window owner = null)
        {
            return MessageBox.Show(owner, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Offers the download page of a newer version; Yes opens it in the browser.
        /// </summary>
        public static void ShowProductUpdateForm(string updateUrl, string productCode, string productName, string currentVersion)
        {
            string msg = "A new version of " + productName + " is available (you have " + currentVersion + ")." +
                         Environment.NewLine + "Open the download page now?";
            if (ShowYesNo(msg, "Update available", false))
                ProcessHelper.OpenLink(updateUrl);
        }

        #endregion

        #region Input forms

        /// <summary>
        /// A sizable form with OK and Cancel buttons at the bottom; content fills the rest.
        /// </summary>
        internal static Form CreateOkCancelForm(string title, Control content, Size size, bool showCancel = true)
        {
            var frm = new Form
            {
                Text = title ?? "",
                StartPosition = FormStartPosition.CenterParent,
                ShowInTaskbar = false,
                MinimizeBox = false,
                MaximizeBox = false,
                ClientSize = size
            };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 36, Width = size.Width };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(75, 23) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Size = new Size(75, 23), Visible = showCancel };
            btnCancel.Location = new Point(size.Width - 85, 7);
            btnOk.Location = new Point(showCancel ? size.Width - 166 : size.Width - 85, 7);
            bottom.Controls.Add(btnOk);
            bottom.Controls.Add(btnCancel);
            content.Dock = DockStyle.Fill;
            frm.Controls.Add(content);
            frm.Controls.Add(bottom);
            frm.AcceptButton = btnOk;
            frm.CancelButton = showCancel ? btnCancel : btnOk;
            return frm;
        }

        /// <summary>
        /// Asks for a password in a masked box (unless showPlainText). On OK the entered text is
        /// written to password and true is returned; on Cancel password is left as it was.
        /// </summary>
        public static bool ShowPasswordInput(string title, ref string password, string mask, bool showPlainText, string label, IWin32Window owner)
        {
            var pnl = new Panel { Padding = new Padding(8) };
            var txt = new TextBox { Dock = DockStyle.Top, Text = password ?? "", UseSystemPasswordChar = !showPlainText };
            var lbl = new Label { Dock = DockStyle.Top, Text = label ?? "", AutoSize = false, Height = 20 };
            pnl.Controls.Add(txt);
            pnl.Controls.Add(lbl);
            using (Form frm = CreateOkCancelForm(title, pnl, new Size(320, 100)))
            {
                if (frm.ShowDialog(owner) != DialogResult.OK)
                    return false;
                password = txt.Text;
                return true;
            }
        }

        /// <summary>
        /// Asks for one value in a plain text box; on OK data is the entered text and true is
        /// returned.
        /// </summary>
        public static bool ShowInputSingle(string message, string title, object defaultValue, out object data)
        {
            string text = defaultValue?.ToString();
            bool ok = ShowPasswordInput(title, ref text, null, true, message, null);
            data = text;
            return ok;
        }

        /// <summary>
        /// The text under the title (the form the task pages call).
        /// </summary>
        public static DialogResult ShowTextReadOnly(string title, string text, bool wordWrap, IWin32Window owner)
        {
            return ShowTextReadOnly(text, "", title, wordWrap, owner);
        }

        /// <summary>
        /// Edits (or, readOnly, shows) the text in the syntax editor dialog in the language; output
        /// is the text on OK, else the text given.
        /// </summary>
        public static DialogResult ShowSyntaxEdit(string text, string title, string label, bool readOnly, out string output, Language language,
            int width, int height, object f1, string f2, Func<string, object> readVariable, object f3, IWin32Window owner)
        {
            BrowseFormReturnArg ret;
            DialogResult result = new BrowseSyntaxEdit(BrowseDialogType.SyntaxEditor).ShowDialog(title, new BrowseFormInputArg(text) { Tag1 = language, Owner = owner }, out ret);
            output = result == DialogResult.OK ? ret.Value as string : text;
            return result;
        }

        /// <summary>
        /// Describes the ADO.NET table an action writes into its result variable: its columns and
        /// their types.
        /// </summary>
        public static void DescribeGetAsAdoTableOperation(System.Data.DataTable table, IWin32Window owner = null)
        {
            var text = new System.Text.StringBuilder("The result variable (Object) gets an ADO.NET DataTable with these columns:" + Environment.NewLine + Environment.NewLine);
            foreach (System.Data.DataColumn c in table.Columns)
                text.AppendLine(c.ColumnName + " (" + c.DataType.Name + ")");
            ShowTextReadOnly("Get as ADO.NET Table", text.ToString(), false, owner);
        }

        public static DialogResult ShowTextReadOnly(string text, string label, string title, bool wordWrap, IWin32Window owner)
        {
            string shown;
            return ShowTextEdit(text, label, title, wordWrap, out shown, true, owner);
        }

        /// <summary>
        /// Shows the text under the label in a dialog; newText is the text as the dialog closes
        /// (editable unless readOnly, which shows OK only).
        /// </summary>
        public static DialogResult ShowTextEdit(string text, string label, string title, bool wordWrap, out string newText, bool readOnly, IWin32Window owner = null)
        {
            var txt = new TextBox { Multiline = true, ReadOnly = readOnly, ScrollBars = ScrollBars.Both, WordWrap = wordWrap, Text = text ?? "" };
            Control content = txt;
            if (!string.IsNullOrEmpty(label))
            {
                var pnl = new Panel();
                txt.Dock = DockStyle.Fill;
                pnl.Controls.Add(txt);
                pnl.Controls.Add(new Label { Dock = DockStyle.Top, Text = label, Height = 20 });
                content = pnl;
            }
            using (Form frm = CreateOkCancelForm(title, content, new Size(500, 300), !readOnly))
            {
                var result = frm.ShowDialog(owner);
                newText = txt.Text;
                return result;
            }
        }

        /// <summary>
        /// Opens a settings form of formType on value. A form that implements IGenericDialog gets
        /// the value through SetInput and gives the result through GetSelectedValue; any other form
        /// gets and gives it through its property named propertyName. newValue is set only on OK,
        /// otherwise it is the value passed in.
        /// </summary>
        public static DialogResult ShowGenericForm(Type formType, object value, out object newValue, string propertyName, IWin32Window owner)
        {
            newValue = value;
            using (var frm = (Form)Activator.CreateInstance(formType))
            {
                var dlg = frm as IGenericDialog;
                PropertyInfo prop = dlg == null ? formType.GetProperty(propertyName) : null;
                if (dlg != null)
                    dlg.SetInput(value, frm.Text);
                else if (prop != null)
                    prop.SetValue(frm, value, null);

                DialogResult r = frm.ShowDialog(owner);
                if (r == DialogResult.OK)
                {
                    if (dlg != null)
                        newValue = dlg.GetSelectedValue();
                    else if (prop != null)
                        newValue = prop.GetValue(frm, null);
                }
                return r;
            }
        }

        /// <summary>
        /// Shows the item selection tree for args. OK is accepted only when the selection is valid
        /// for the tree settings; the selection is then written to args.TreeViewInfo
        /// (SelectedTextAsCsv).
        /// </summary>
        public static DialogResult ShowItemSelectionTreeForm(BrowseFormInputArgItemSelectionTree args)
        {
            var tree = new ItemSelectionTreeView();
            int found = 0;
            tree.SetLoadInfo(args);
            tree.LoadHirarchy(args.Nodes, args.TreeViewInfo, ref found);
            using (Form frm = CreateOkCancelForm(args.Title ?? "Select Item(s)", tree, new Size(450, 500)))
            {
                frm.FormClosing += (s, e) =>
                {
                    if (frm.DialogResult != DialogResult.OK) return;
                    if (!tree.IsSelectionValid)
                    {
                        ShowInformation("Please select a valid item.", frm);
                        e.Cancel = true;
                        return;
                    }
                    args.TreeViewInfo.SelectedTextAsCsv = tree.CheckedItemsAsCsv;
                };
                return frm.ShowDialog(args.Owner);
            }
        }

        #endregion

        #region Browse dialogs

        /// <summary>
        /// The picked file path, or "" when the dialog is cancelled.
        /// </summary>
        public static string ShowBrowseDialogForFileSelect(string currentPath, string filter)
        {
            return ShowFileDialog(BrowseDialogType.File, "Select File", currentPath, filter);
        }

        public static string ShowBrowseDialogForFileSave(string currentPath, string filter)
        {
            return ShowFileDialog(BrowseDialogType.SaveFile, "Save File As", currentPath, filter);
        }

        public static string ShowBrowseDialogForFolderSelect(string currentPath)
        {
            return ShowFileDialog(BrowseDialogType.Folder, "Select Folder", currentPath, null);
        }

        static string ShowFileDialog(BrowseDialogType type, string title, string currentPath, string filter)
        {
            IBrowserDialog dlg = BrowseDialogFactory.CreateBrowseDialog(type);
            var fileDlg = dlg as BrowseFileName;
            if (fileDlg != null && !string.IsNullOrEmpty(filter))
                fileDlg.Filter = filter;
            BrowseFormReturnArg ret;
            if (dlg.ShowDialog(title, new BrowseFormInputArg(currentPath), out ret) != DialogResult.OK)
                return "";
            return ret?.Value as string ?? "";
        }

        #endregion

        #region Combos

        /// <summary>
        /// Fills the combo with the members of enumType (text from the Description attribute, else
        /// the name, see EnumHelper.ToList); SelectedValue is the enum value. selected is
        /// preselected.
        /// </summary>
        public static void LoadComboFromEnum(ComboBox cmb, Type enumType, object selected)
        {
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb.DataSource = null;
            cmb.DisplayMember = "Value";
            cmb.ValueMember = "Key";
            cmb.DataSource = EnumHelper.ToList(enumType);
            if (selected != null)
                cmb.SelectedValue = selected;
        }

        /// <summary>
        /// As above, with only the values in only (all when null) and none of those in exclude;
        /// when selected is none of them, the item at defaultIndex (-1: none) is selected. sort and
        /// the last number are not acted on.
        /// </summary>
        public static void LoadComboFromEnum(ComboBox cmb, Type enumType, object selected, int defaultIndex, IList<object> only = null,
            IList<object> exclude = null, bool sort = false, int number = 0)
        {
            LoadComboFromEnum(cmb, enumType, null);
            var items = EnumHelper.ToList(enumType).FindAll(kv => (only == null || only.Contains(kv.Key)) && (exclude == null || !exclude.Contains(kv.Key)));
            cmb.DataSource = items;
            int i = items.FindIndex(kv => kv.Key.Equals(selected));
            cmb.SelectedIndex = i >= 0 ? i : defaultIndex;
        }

        public static void LoadComboFromEnum<T>(ComboBox cmb, T selected)
        {
            LoadComboFromEnum(cmb, typeof(T), selected);
        }

        public static void LoadComboFromEnum<T>(ComboBox cmb, T selected, int defaultIndex)
        {
            LoadComboFromEnum(cmb, typeof(T), selected, defaultIndex);
        }

        /// <summary>
        /// Fills the combo with items (shows Text, SelectedValue is Value) and selects the item
        /// whose value equals selectedValue.
        /// </summary>
        public static void LoadComboFromListItem(ComboBox cmb, List<ListItem> items, object selectedValue = null)
        {
            cmb.DataSource = null;
            cmb.DisplayMember = "Text";
            cmb.ValueMember = "Value";
            cmb.DataSource = items;
            if (selectedValue != null)
                cmb.SelectedValue = selectedValue;
        }

        /// <summary>
        /// As above; selects the first item that match accepts (without match, the item whose value
        /// equals selectedValue), else the item at defaultIndex (-1: none).
        /// </summary>
        public static void LoadComboFromListItem(ComboBox cmb, List<ListItem> items, object selectedValue, int defaultIndex, Func<ListItem, bool> match = null)
        {
            LoadComboFromListItem(cmb, items);
            int i = items.FindIndex(x => match != null ? match(x) : Equals(x.Value, selectedValue));
            cmb.SelectedIndex = i >= 0 ? i : defaultIndex;
        }

        #endregion

        #region Images

        /// <summary>
        /// The 16x16 image of a name from ImageNames. The art is not in the sources, so every name
        /// gives a blank placeholder.
        /// </summary>
        public static Image Get16X16Image(string name)
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// image drawn at 16x16.
        /// </summary>
        public static Image Get16X16Image(Image image)
        {
            return new Bitmap(image, 16, 16);
        }

        /// <summary>
        /// One image list shared by all trees and combos; images are added by GetImageIndex.
        /// </summary>
        public static ImageList SharedImageList16X16()
        {
            if (_sharedImageList16X16 == null)
                _sharedImageList16X16 = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            return _sharedImageList16X16;
        }

        /// <summary>
        /// Index of img in the list, adding it the first time.
        /// </summary>
        public static int GetImageIndex(ImageList list, Image img)
        {
            string key = "img" + RuntimeHelpers.GetHashCode(img);
            if (!list.Images.ContainsKey(key))
                list.Images.Add(key, img);
            return list.Images.IndexOfKey(key);
        }

        #endregion

        #region Windows and threads

        public static void DoEvents()
        {
            Application.DoEvents();
        }

        public static IWin32Window GetCurrentActiveWindow()
        {
            return Form.ActiveForm;
        }

        public static Form GetParentForm(Control ctrl)
        {
            return ctrl?.FindForm();
        }

        /// <summary>
        /// Reads a value on the control's UI thread when called from another thread.
        /// </summary>
        public static T GetThreadSafeProp<T>(Control ctrl, Func<T> getter)
        {
            if (ctrl.InvokeRequired)
                return (T)ctrl.Invoke(getter);
            return getter();
        }

        /// <summary>
        /// Shows a small "please wait" window until HideLoading.
        /// </summary>
        public static void ShowLoading(string message = null)
        {
            if (_loadingForm == null || _loadingForm.IsDisposed)
                _loadingForm = new LoadingForm();
            if (!string.IsNullOrEmpty(message))
                _loadingForm.SetLabelText(message);
            _loadingForm.Show();
            Application.DoEvents();
        }

        public static void HideLoading()
        {
            if (_loadingForm == null) return;
            _loadingForm.Close();
            _loadingForm = null;
        }

        const int TVIF_STATE = 0x8;
        const int TVIS_STATEIMAGEMASK = 0xF000;
        const int TVM_SETITEM = 0x1100 + 63;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)] public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>
        /// Removes the checkbox of one node of a tree that shows checkboxes (Windows tree views
        /// only; where the native call is missing, as under Mono, the checkbox stays).
        /// </summary>
        public static void HideCheckBox(TreeView tvw, TreeNode node)
        {
            if (node.Handle == IntPtr.Zero) return;
            var tvi = new TVITEM { hItem = node.Handle, mask = TVIF_STATE, stateMask = TVIS_STATEIMAGEMASK, state = 0 };
            try
            {
                SendMessage(tvw.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        #endregion
    }
}
