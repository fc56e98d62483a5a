/*
 * Drop-down property-grid editor that edits a value with an up/down DateTimePicker in a custom
 * pattern, by default "yyyy-MM-dd HH:mm:ss". It returns the chosen date as text in that pattern.
 * The editor reuses one picker instance, so the picker keeps its last date between edits.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
    public class DateTimeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService wfEditorService = null;
        string _originalValue;
        public DateTimeEditor() : this("yyyy-MM-dd HH:mm:ss")
        {

        }
        /// <summary>
        /// Created once per editor, which is why a date from an earlier edit can carry over when
        /// the incoming value cannot be read.
        /// </summary>
        DateTimePicker dtEditor = new DateTimePicker();
        public DateTimeEditor(string format)
        {
            this.dtEditor.Format = DateTimePickerFormat.Custom;
            this.dtEditor.CustomFormat = format;
            // set this to true if you want users to supply custom date time
            dtEditor.ShowUpDown = true;
        }


        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            DateTime editedValue = default(DateTime);
            if (provider != null)
            {
                wfEditorService = provider.GetService(
                    typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }
            if (wfEditorService != null)
            {
                if (value == null) _originalValue = DateTime.Now.ToStringInvariant(dtEditor.CustomFormat);
                DateTime incoming;
                // Tries the value in this order: a DateTime as is, then an exact parse with the
                // custom pattern in the current culture, then a general parse. If all fail, as
                // with "abc", the picker keeps its current date.
                if (value is DateTime)
                    incoming = (DateTime)value;
                else if (value == null || (!DateTime.TryParseExact(value.ToString(), dtEditor.CustomFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out incoming)
                    && !DateTime.TryParse(value.ToString(), out incoming)))
                    incoming = dtEditor.Value;
                // DateTimePicker.Value throws outside MinDate..MaxDate, so out-of-range dates are
                // skipped instead of assigned.
                if (incoming >= dtEditor.MinDate && incoming <= dtEditor.MaxDate)
                    dtEditor.Value = incoming;
                // Blocks until the drop-down closes, after which the picker's value is read.
                this.wfEditorService.DropDownControl(dtEditor);
                // The picker starts from the incoming value when it can be read as a date;
                // otherwise it keeps the last date chosen between edits.
                editedValue = dtEditor.Value;
                // Always returns text in the custom pattern, even when the incoming value was a
                // DateTime.
                value = editedValue.ToString(dtEditor.CustomFormat);
            }
            // Without an editor service, the original value is returned unchanged.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }

}
