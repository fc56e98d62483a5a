using System;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.Common.Data;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// Asks how columns are scanned (MetaDataScanOptions): the scan mode, how many rows are read,
    /// the length of string columns of custom length, ASCII strings, and whether locked column
    /// settings are kept. OK writes the choices back to the options.
    /// </summary>
    public class ScanOptionsForm : Form
    {
        readonly ComboBox cmbScanMode = new ComboBox { Name = "cmbScanMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, 12), Width = 260 };
        /// <summary>
        /// Minimum is 1, so LoadUI clamps to at least 1. Setting Value below Minimum throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        readonly NumericUpDown numMaxRows = new NumericUpDown { Name = "numMaxRows", Minimum = 1, Maximum = int.MaxValue, Location = new Point(150, 42), Width = 100 };
        readonly NumericUpDown numCustomLength = new NumericUpDown { Name = "numCustomLength", Minimum = 1, Maximum = int.MaxValue, Location = new Point(150, 72), Width = 100 };
        readonly CheckBox chkAscii = new CheckBox { Name = "chkAscii", Text = "Treat strings as ASCII (DT_STR)", Location = new Point(12, 102), AutoSize = true };
        readonly CheckBox chkOverwriteLock = new CheckBox { Name = "chkOverwriteLock", Text = "Overwrite locked column settings", Location = new Point(12, 128), AutoSize = true };
        MetaDataScanOptions _options;

        public ScanOptionsForm()
        {
            Text = "Scan Options";
            ClientSize = new Size(424, 196);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(new Label { Text = "Scan mode", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Rows to scan", Location = new Point(12, 45), AutoSize = true });
            Controls.Add(new Label { Text = "Custom string length", Location = new Point(12, 75), AutoSize = true });
            Controls.AddRange(new Control[] { cmbScanMode, numMaxRows, numCustomLength, chkAscii, chkOverwriteLock });
            var btnOk = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(254, 160), Size = new Size(75, 23) };
            var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 160), Size = new Size(75, 23) };
            // The click runs before the dialog closes with OK. Cancel never calls SaveUI, so the
            // options stay as they were.
            btnOk.Click += (s, e) => SaveUI();
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // Enum.GetValues gives one entry per name, so names sharing a value would repeat. The
            // boxed values compare by value, so each value is listed once.
            foreach (MetaDataScanMode m in Enum.GetValues(typeof(MetaDataScanMode)))
                if (!cmbScanMode.Items.Contains(m))
                    cmbScanMode.Items.Add(m);
        }

        public void LoadUI(MetaDataScanOptions options)
        {
            _options = options;
            // A mode not in the list leaves nothing selected, and SaveUI then keeps the old mode.
            cmbScanMode.SelectedItem = options.ScanMode;
            // A value of 0 or less shows as 1. No upper clamp is needed because Maximum is
            // int.MaxValue.
            numMaxRows.Value = Math.Max(1, options.MaxGuessRows);
            numCustomLength.Value = Math.Max(1, options.CustomLength);
            chkAscii.Checked = options.TreatStringAsAscii;
            chkOverwriteLock.Checked = options.OverwriteExistingLock;
        }

        void SaveUI()
        {
            // Without LoadUI there are no options to write, so OK changes nothing.
            if (_options == null)
                return;
            if (cmbScanMode.SelectedItem != null)
                _options.ScanMode = (MetaDataScanMode)cmbScanMode.SelectedItem;
            // Values are whole numbers from 1 to int.MaxValue, so the cast to int keeps them.
            _options.MaxGuessRows = (int)numMaxRows.Value;
            _options.CustomLength = (int)numCustomLength.Value;
            _options.TreatStringAsAscii = chkAscii.Checked;
            _options.OverwriteExistingLock = chkOverwriteLock.Checked;
        }
    }
}
