/*
 * Supplies two property-grid helpers: a drop-down editor for multi-line text and a converter that
 * shows values masked. The editor shows either a SyntaxEditor, set up with an optional language
 * and placeholder list, or a plain multi-line TextBox, and returns the control's text once the
 * drop-down closes. The converter replaces any value shown as a string with a row of bullet
 * characters whose length hides short values.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ICSharpCode.TextEditor.Document;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{


    public class MultiLineTextEditor : UITypeEditor
    {

        private IWindowsFormsEditorService editorService = null;
        private bool useSyntaxEdit;
        private Language language;
        private System.Collections.Generic.Dictionary<string, string> placeholders;

        public MultiLineTextEditor()
        {
        }

        /// <summary>
        /// Syntax editing is off by default; Language.None leaves the SyntaxEditor's own language
        /// in place, and null placeholders skip placeholder display.
        /// </summary>
        public MultiLineTextEditor(bool useSyntaxEdit, System.Collections.Generic.Dictionary<string, string> placeholders = null, Language language = Language.None)
        {
            this.language = language;
            this.useSyntaxEdit = useSyntaxEdit;
            this.placeholders = placeholders;
        }


        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            SyntaxEditor synEdit = null;
            TextBox txt=null;

            // DropDownControl blocks until the drop-down closes, so the text read right after it
            // is the edited result; a non-string value starts as empty text.
            editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));


            if (useSyntaxEdit==true)
            {
                synEdit = new SyntaxEditor();
                if (this.language != Language.None)
                {
                    synEdit.Language = language;
                }

                if (placeholders != null)
                {
                    synEdit.ShowPlaceholders = true;
                    synEdit.LoadPlaceholders(placeholders, "<=", null, ">=");
                }
                synEdit.Width = 350;
                synEdit.Height = 250;
                synEdit.BorderStyle = BorderStyle.None;
                synEdit.SyntaxBoxText = value as string;
                editorService.DropDownControl(synEdit);

                return synEdit.SyntaxBoxText;


            }
            else 
            {
                txt = new TextBox();
                txt.Multiline = true;
                txt.ScrollBars = ScrollBars.Vertical;
                txt.Width = 250;
                txt.Height = 150;
                txt.BorderStyle = BorderStyle.None;
                // Enter and Tab go into the text instead of closing the drop-down or moving focus.
                txt.AcceptsReturn = true;
                txt.AcceptsTab = true;
                txt.Text = value as string;
                // Uses the IWindowsFormsEditorService to display a 
                // drop-down UI in the Properties window.

                editorService.DropDownControl(txt);
                return txt.Text;
            }
        }

    }


    /// <summary>
    /// Used to show a value as bullets in the grid rather than its real characters.
    /// </summary>
    public class PasswordConverter : TypeConverter
    {
        public PasswordConverter()
        {
        }

        // Called when PasswordConverter object is to 
        // convert the Object of specified type 
        // to a text based representation 
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            Type destinationType)
        {

            // Six is the floor and values longer than 3 characters use their own length: null or
            // "abc" show 6 bullets, "abcd" shows 4 and a 10-character value shows 10.
            int minCharToMask=6;

            if (value != null)
            {
                if (value.ToString().Length > 3)
                {
                    minCharToMask = value.ToString().Length;
                }
                

            }
            // Checking destination type here, it should be string                
            if (destinationType == typeof(string))
            {
                // Creating a string and returning it 
                // with dot symbol
                return "".PadLeft(minCharToMask, '•');

            }

            // Other destination types are handled by the base converter
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
