/*
 * Opens a modal password prompt from the property grid, prefilled with the current string, and
 * returns the entered text when the prompt reports success, otherwise the original value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public class PasswordEditor : UITypeEditor
    {
        
        public PasswordEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {

            // A non-string value reaches the prompt as null.
            string psw=value as string;

            if (UIHelper.ShowPasswordInput("Enter Password", ref psw, "{mask}", false, "Password", null))
            {
                return psw;
            }

            return value;
        }
    }
}
