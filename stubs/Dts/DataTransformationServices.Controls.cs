// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.DataTransformationServices.Controls, the designer's
// base task dialog and property grid, on plain WinForms; only the members the project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DataTransformationServices.Controls
{
    /// <summary>
    /// Base of a task editor window: OK and Cancel buttons at the bottom that call OnOK and
    /// OnCancel, which close the window with that result.
    /// </summary>
    public class DTSBaseTaskUI : Form
    {
        public DTSBaseTaskUI(string title, Icon icon, string description, object serviceProvider, object dtsServiceProvider, bool delayShow)
        {
            Text = title ?? "";
            if (icon != null) Icon = icon;
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel" };
            var btnOk = new Button { Text = "OK" };
            btnOk.Click += (s, e) => OnOK(s, e);
            btnCancel.Click += (s, e) => OnCancel(s, e);
            bottom.Controls.Add(btnCancel);
            bottom.Controls.Add(btnOk);
            Controls.Add(bottom);
            StartPosition = FormStartPosition.CenterParent;
        }

        protected virtual void OnOK(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected virtual void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }

    /// <summary>
    /// Describes an object to a property grid: its properties, as the object itself (or its own
    /// ICustomTypeDescriptor) gives them.
    /// </summary>
    public class DTSLocalizableTypeDescriptor : ICustomTypeDescriptor
    {
        public DTSLocalizableTypeDescriptor(object selectedObject, Attribute[] parentAttributes)
        {
            SelectedObject = selectedObject;
        }

        public DTSLocalizableTypeDescriptor(object selectedObject, Attribute[] parentAttributes, string serverName, string serviceName)
            : this(selectedObject, parentAttributes)
        {
        }

        public object SelectedObject { get; }

        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(SelectedObject);
        public string GetClassName() => TypeDescriptor.GetClassName(SelectedObject);
        public string GetComponentName() => TypeDescriptor.GetComponentName(SelectedObject);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(SelectedObject);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(SelectedObject);
        public PropertyDescriptor GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(SelectedObject);
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(SelectedObject, editorBaseType);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(SelectedObject);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(SelectedObject, attributes);
        public PropertyDescriptorCollection GetProperties() => TypeDescriptor.GetProperties(SelectedObject);
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) => TypeDescriptor.GetProperties(SelectedObject, attributes);
        public object GetPropertyOwner(PropertyDescriptor pd) => SelectedObject;
    }

    /// <summary>
    /// The designer's expression editor: a window with the expression text (Expression) and OK
    /// and Cancel; the variables it was given are listed, and a double click inserts one as
    /// @[Namespace::Name].
    /// </summary>
    public class ExpressionBuilder : Form
    {
        readonly TextBox _expression = new TextBox { Name = "txtExpression", Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };

        ExpressionBuilder(Microsoft.SqlServer.Dts.Runtime.Variables variables, string expression)
        {
            Text = "Expression Builder";
            ClientSize = new Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;
            var vars = new ListBox { Name = "lstVariables", Dock = DockStyle.Left, Width = 180 };
            if (variables != null)
                foreach (Microsoft.SqlServer.Dts.Runtime.Variable v in variables)
                    vars.Items.Add(v.QualifiedName);
            vars.DoubleClick += (s, e) => { if (vars.SelectedItem != null) _expression.SelectedText = "@[" + vars.SelectedItem + "]"; };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            bottom.Controls.Add(btnCancel);
            bottom.Controls.Add(btnOk);
            Controls.Add(_expression);
            Controls.Add(vars);
            Controls.Add(bottom);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            _expression.Text = expression ?? "";
        }

        public static ExpressionBuilder Instantiate(Microsoft.SqlServer.Dts.Runtime.Variables variables, Microsoft.SqlServer.Dts.Runtime.VariableDispenser variableDispenser, Type propertyType, string expression)
        {
            return new ExpressionBuilder(variables, expression);
        }

        public string Expression => _expression.Text;
    }

    /// <summary>
    /// The status line of a designer dialog: an icon and a message (ErrorText). The icon is a
    /// picture box whose Text is "Picture", so a dialog can find it and change the image.
    /// </summary>
    public class DtsDialogErrorControl : UserControl
    {
        readonly PictureBox _picture = new PictureBox { Text = "Picture", Location = new Point(0, 2), Size = new Size(16, 16), SizeMode = PictureBoxSizeMode.CenterImage };
        readonly Label _message = new Label { Location = new Point(20, 2), AutoSize = true };

        public DtsDialogErrorControl()
        {
            Height = 20;
            Controls.Add(_picture);
            Controls.Add(_message);
            ErrorText = string.Empty;
        }

        /// <summary>
        /// The message shown; the icon shows only while there is one.
        /// </summary>
        public string ErrorText
        {
            get { return _message.Text; }
            set
            {
                _message.Text = value ?? string.Empty;
                _picture.Visible = _message.Text.Length > 0;
            }
        }

        /// <summary>
        /// Places the line just under the given control when both share a parent, else at the
        /// top of its own container.
        /// </summary>
        public void AdjustUnderLabel(Control label)
        {
            Top = label != null && label.Parent == Parent ? label.Bottom + 2 : 2;
        }
    }

    /// <summary>
    /// Property grid whose selection may be wrapped in DTSLocalizableTypeDescriptor objects;
    /// LocalizableSelectedObject gives the object (or objects) behind them.
    /// </summary>
    public class LocalizablePropertyGrid : PropertyGrid
    {
        public object LocalizableSelectedObject
        {
            get
            {
                object[] sel = SelectedObjects;
                if (sel != null && sel.Length > 1)
                    return sel.Select(Unwrap).ToArray();
                return Unwrap(SelectedObject);
            }
        }

        static object Unwrap(object o)
        {
            var d = o as DTSLocalizableTypeDescriptor;
            return d != null ? d.SelectedObject : o;
        }
    }

    /// <summary>
    /// The designer's list of code pages (number to name), from the code pages the system knows.
    /// </summary>
    public class CodePagesDictionary : System.Collections.Generic.Dictionary<int, string>
    {
        public CodePagesDictionary()
        {
            foreach (System.Text.EncodingInfo e in System.Text.Encoding.GetEncodings())
                this[e.CodePage] = e.CodePage + " (" + e.DisplayName + ")";
        }
    }
}
