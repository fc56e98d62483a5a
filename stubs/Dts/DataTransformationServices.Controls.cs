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
}
