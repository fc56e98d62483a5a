using System;
using System.Linq;
using System.Windows.Forms;

namespace TelriTor.Tests.UI
{
    /// <summary>
    /// Runs code that opens a modal dialog and acts once on that dialog (fill it, then close it
    /// with a result) from a timer of the dialog's message loop.
    /// </summary>
    static class DialogDriver
    {
        public static T Run<T>(Func<T> show, Action<Form> onDialog)
        {
            var before = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The "loading" window that shows while a dialog loads is no dialog.
                Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => !before.Contains(f) && f.Visible && !(f is TelriTor.PowerPack.Common.LoadingForm));
                if (dlg == null) return;
                timer.Stop();
                onDialog(dlg);
            };
            timer.Start();
            try
            {
                return show();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        public static void Cancel(Form dlg)
        {
            dlg.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shows the control on a form so its handle, layout and visibility are real.
        /// </summary>
        public static Form Host(Control ctrl)
        {
            var frm = new Form { ShowInTaskbar = false, Size = new System.Drawing.Size(800, 600) };
            ctrl.Dock = DockStyle.Fill;
            frm.Controls.Add(ctrl);
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static System.Collections.Generic.IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T d in All<T>(c)) yield return d;
            }
        }
    }
}
