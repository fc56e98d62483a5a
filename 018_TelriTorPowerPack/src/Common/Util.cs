using System;
using System.Drawing;
using System.Windows.Forms;
using TaskEditing;
using TelriTor.Common.Ssis;
using TelriTor.Common.UI;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Helpers of the editor windows: their icon, the loading window, and errors.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// The icon named by an editor: a file, else a resource of this assembly; a blank 16x16
        /// icon when neither is found (the project's icons are not in the sources).
        /// </summary>
        public static Icon GetIconFromLibFile(string iconFile)
        {
            return TaskHostFactory.GetIcon(iconFile);
        }

        /// <summary>
        /// The first control under root (root included, depth first) whose Text is text.
        /// </summary>
        public static Control FindControlByText(Control root, string text)
        {
            if (root == null)
                return null;
            if (root.Text == text)
                return root;
            foreach (Control c in root.Controls)
            {
                Control found = FindControlByText(c, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static void ShowLoading(string sAssemblyToVerify, string labelText = "", IWin32Window owner = null)
        {
            UIHelper.ShowLoading(sAssemblyToVerify, labelText, null, owner);
        }

        public static void HideLoading()
        {
            UIHelper.HideLoading();
        }

        public static Exception GetSsisExceptionIfNeeded(this Exception ex, UIBase ui)
        {
            return SsisCommonUtil.UpdateWithSsisException(ex, ui);
        }

        public static void ShowError(Exception ex, IWin32Window owner)
        {
            UIHelper.ShowException(ex, owner);
        }
    }
}
