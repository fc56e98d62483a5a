using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack.Common;

namespace TelriTor.Common.UI
{
    /// <summary>
    /// The helpers of the editor windows (PowerPack task, component and connection dialogs):
    /// screen scaling, the loading window with an owner, errors as an extension,
    /// licence and feedback links, and the connection test.
    /// </summary>
    public static partial class UIHelper
    {
        static bool _scalingWarningShown;

        /// <summary>
        /// The screen's scale (DPI / 96); 1 where the screen gives none.
        /// </summary>
        static float ScreenScale()
        {
            try
            {
                using (var g = Graphics.FromHwnd(IntPtr.Zero))
                    return g.DpiX > 0 ? g.DpiX / 96f : 1f;
            }
            catch (Exception)
            {
                return 1f;
            }
        }

        /// <summary>
        /// The designer files give sizes in pixels of a 100% screen. While a window's controls are
        /// built, automatic scaling is off, so ScaleByDpi can scale the finished window once.
        /// </summary>
        public static void EnableDisableScalingBeforeInit(ContainerControl ctl, ProductCode product, IWin32Window parent = null)
        {
            ctl.AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Lays out the built controls once the window is complete (enable).
        /// </summary>
        public static void EnableDisableScalingAfterInit(ContainerControl ctl, bool enable, ProductCode product)
        {
            if (enable)
                ctl.PerformLayout();
        }

        /// <summary>
        /// Scales a finished window by the screen's scale (DPI / 96); a 100% screen leaves it as
        /// it is.
        /// </summary>
        public static void ScaleByDpi(Control ctl, ProductCode product, bool force)
        {
            float f = ScreenScale();
            if (Math.Abs(f - 1f) > 0.01f)
                ctl.Scale(new SizeF(f, f));
        }

        /// <summary>
        /// Hands apply the size scaled by the screen's scale (DPI / 96); a 100% screen calls
        /// nothing.
        /// </summary>
        public static void ScaleByDpiIfNeeded(Control ctl, int size, Action<int> apply)
        {
            float f = ScreenScale();
            if (Math.Abs(f - 1f) > 0.01f)
                apply((int)Math.Round(size * f));
        }

        /// <summary>
        /// Tells the user once per process that the screen is scaled and the editors are laid out
        /// for 100%.
        /// </summary>
        public static void ShowScalingWarningIfNeeded(ProductCode product, IWin32Window owner)
        {
            if (_scalingWarningShown || Math.Abs(ScreenScale() - 1f) <= 0.01f)
                return;
            _scalingWarningShown = true;
            ShowInformation("The screen is scaled to " + (int)(ScreenScale() * 100) + "%. The editors are laid out for 100% and are scaled to fit.", owner);
        }

        /// <summary>
        /// Shows the "please wait" window (owned by owner) while the caller works on this thread;
        /// the window paints at once. A given assembly is loaded first, so a missing one fails
        /// here.
        /// </summary>
        public static void ShowLoading(string assemblyToVerify, string labelText, Image image, IWin32Window owner)
        {
            if (!string.IsNullOrEmpty(assemblyToVerify))
                Assembly.Load(assemblyToVerify);
            if (_loadingForm == null || _loadingForm.IsDisposed)
                _loadingForm = new LoadingForm();
            if (!string.IsNullOrEmpty(labelText))
                _loadingForm.SetLabelText(labelText);
            _loadingForm.BackgroundImage = image;
            if (!_loadingForm.Visible)
                _loadingForm.Show(owner);
            _loadingForm.Refresh();
        }

        /// <summary>
        /// Shows the error to the user over the given window or control.
        /// </summary>
        public static void ShowError(this Exception ex, object owner)
        {
            ShowException(ex, owner);
        }

        public static void ActivateWindow(IWin32Window window)
        {
            if (window == null)
                return;
            (Control.FromHandle(window.Handle) as Form)?.Activate();
        }

        /// <summary>
        /// Shows the licence the product runs under, or why none is found.
        /// </summary>
        public static void ShowLicenseForm(ProductCode product, IWin32Window owner = null)
        {
            string text;
            try
            {
                LcInfo info = UtilPublic.LCCHK();
                text = info == null ? "No license found in your system" : info.ToString();
            }
            catch (LicenseException ex)
            {
                text = ex.Message;
            }
            ShowTextReadOnly(text, "License", "License Info", true, owner);
        }

        /// <summary>
        /// Opens the product's feedback page for the given subject.
        /// </summary>
        public static bool ShowFeedback(string subject, IWin32Window parent = null)
        {
            ProcessHelper.OpenZappyLink("feedback", ProductCode.SSISPowerPack.ToString(), "subject=" + subject);
            return true;
        }

        /// <summary>
        /// Shows the text (read only) and asks Yes (OK) or No; true for Yes.
        /// </summary>
        public static bool ShowTextEditAsYesNoReadOnly(string text, IWin32Window owner)
        {
            var txt = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = text ?? "" };
            using (Form frm = CreateOkCancelForm("Confirm", txt, new Size(500, 300)))
            {
                frm.AcceptButton.DialogResult = DialogResult.Yes;
                ((Button)frm.AcceptButton).Text = "Yes";
                ((Button)frm.CancelButton).Text = "No";
                return frm.ShowDialog(owner) == DialogResult.Yes;
            }
        }

        /// <summary>
        /// Offers the usual date/time formats in an editable combo.
        /// </summary>
        public static void LoadDateFormats(ComboBox cmb)
        {
            cmb.Items.Clear();
            cmb.Items.AddRange(new object[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-dd", "MM/dd/yyyy", "dd/MM/yyyy" });
        }

        /// <summary>
        /// The system's default culture (""), the invariant culture (CsvGenArgs' "none") and the
        /// specific cultures by name; selects the one named.
        /// </summary>
        public static void LoadCultures(ComboBox cmb, string selected)
        {
            var items = new System.Collections.Generic.List<ListItem> { new ListItem("<System default>", ""), new ListItem("Invariant culture", TelriTor.Common.Data.CsvGenArgs.CultureInvariantIdentifier) };
            foreach (var c in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures).OrderBy(c => c.Name))
                items.Add(new ListItem(c.Name + " - " + c.DisplayName, c.Name));
            LoadComboFromListItem(cmb, items, selected ?? "", 0);
        }

        /// <summary>
        /// CSV and XML output want a dot for decimals: when the chosen culture writes a comma, the
        /// user is asked (once) whether to use the invariant culture instead (useInvariant).
        /// </summary>
        public static void ShowCultureInfoWarning(bool isCsv, bool isXml, ref bool warned, Func<string> getCulture, Action useInvariant)
        {
            string name = getCulture();
            if (warned || !(isCsv || isXml) || string.IsNullOrEmpty(name))
                return;
            if (TelriTor.Common.Data.CsvGenArgs.ParseCulture(name).NumberFormat.NumberDecimalSeparator != ",")
                return;
            warned = true;
            if (MessageBox.Show("The culture " + name + " writes a comma for decimals, which " + (isCsv ? "CSV uses between columns" : "XML does not read as a number")
                    + ". Use the invariant culture instead?", "Culture", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                useInvariant();
        }

        /// <summary>
        /// Tests a connection with the arguments it gives for its test.
        /// </summary>
        public static TestConnectionResult TestConnection(TestConnectionArgs args, ConnectionPropBag bag)
        {
            return ((ISupportConnect)bag).TestConnection(args);
        }

        /// <summary>
        /// Shows the rows getData gives (at most maxRows) in a grid.
        /// </summary>
        public static DialogResult ShowDataPreviewEdit(Func<int, System.Data.DataTable> getData, int maxRows, string title, string label, int width, int height, IWin32Window owner)
        {
            var grid = new DataGridView { DataSource = getData(maxRows), ReadOnly = true };
            using (Form frm = CreateOkCancelForm(title ?? "Preview", grid, new Size(width > 0 ? width : 600, height > 0 ? height : 400), false))
                return frm.ShowDialog(owner);
        }

        /// <summary>
        /// Shows the text (a script, a result) under the label for editing; newText is the text as
        /// the dialog closes. Highlighting and placeholders are the syntax editor's and not shown.
        /// </summary>
        public static DialogResult ShowSyntaxEdit(string text, string title, string label, bool readOnly, out string newText, Language language, int width, int height,
            object placeholders, string placeholderFilter, Func<string, object> readVariable, object examples, IWin32Window owner)
        {
            return ShowTextEdit(text, label, title, true, out newText, readOnly, owner);
        }
    }
}
