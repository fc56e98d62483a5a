using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TelriTor.Common.UI.Controls
{
    /// <summary>
    /// Written from its callers (the Validation Task page's expected value): a value box that
    /// edits a value of one type. SetValue takes the value's type as TypeCode: a Boolean shows
    /// True/False, a DateTime a date and time picker, any other type a text box. GetValue gives the
    /// value back as that type; text that is no number of the numeric type throws.
    /// </summary>
    public class ValueControl : UserControl
    {
        readonly ComboBox cmbBool = new ComboBox { Name = "cmbBool", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        readonly DateTimePicker dtpDate = new DateTimePicker { Name = "dtpDate", Dock = DockStyle.Fill, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" };
        readonly TextBox txtValue = new TextBox { Name = "txtValue", Dock = DockStyle.Fill };
        TypeCode _typeCode = TypeCode.String;

        public ValueControl()
        {
            cmbBool.Items.AddRange(new object[] { bool.TrueString, bool.FalseString });
            cmbBool.SelectedIndex = 0;
            Controls.AddRange(new Control[] { cmbBool, dtpDate, txtValue });
            Size = new Size(147, 25);
            TypeCode = TypeCode.String;
        }

        /// <summary>
        /// The type of the value edited; it picks the box shown.
        /// </summary>
        [DefaultValue(TypeCode.String)]
        public TypeCode TypeCode
        {
            get { return _typeCode; }
            set
            {
                _typeCode = value;
                cmbBool.Visible = value == TypeCode.Boolean;
                dtpDate.Visible = value == TypeCode.DateTime;
                txtValue.Visible = !cmbBool.Visible && !dtpDate.Visible;
            }
        }

        /// <summary>
        /// Shows the value, and takes its type (a null value is an empty text).
        /// </summary>
        public void SetValue(object value)
        {
            TypeCode = value == null ? TypeCode.String : Type.GetTypeCode(value.GetType());
            if (value is bool)
                cmbBool.SelectedIndex = (bool)value ? 0 : 1;
            else if (value is DateTime)
                dtpDate.Value = (DateTime)value;
            else
                txtValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value shown, as the type of TypeCode.
        /// </summary>
        public object GetValue()
        {
            switch (_typeCode)
            {
                case TypeCode.Boolean:
                    return cmbBool.SelectedIndex == 0;
                case TypeCode.DateTime:
                    return dtpDate.Value;
                case TypeCode.String:
                    return txtValue.Text;
                default:
                    return Convert.ChangeType(txtValue.Text, _typeCode, CultureInfo.CurrentCulture);
            }
        }
    }
}
