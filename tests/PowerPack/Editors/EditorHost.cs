using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Tests.UI;

namespace TelriTor.Tests.PowerPack.Editors
{
    /// <summary>
    /// Opens a task's, a component's or a connection manager's editor as the designer does: the
    /// editor class its [DtsTask], [DtsPipelineComponent] or [DtsConnection] UITypeName names, a task host with the package's variables, the
    /// designer's connection service; then acts on the dialog once it shows.
    /// </summary>
    class EditorHost : IServiceProvider, IDtsConnectionService
    {
        public readonly Connections Connections = new Connections();
        public readonly TaskHost Host;

        public EditorHost(Task task = null)
        {
            Host = new TaskHost { Name = task?.GetType().Name, InnerObject = task };
        }

        public object GetService(Type serviceType) => serviceType == typeof(IDtsConnectionService) ? this : null;

        public Connections GetConnections() => Connections;

        public DialogResult Show(Action<Form> onDialog)
        {
            var attr = (DtsTaskAttribute)Attribute.GetCustomAttribute(Host.InnerObject.GetType(), typeof(DtsTaskAttribute), false);
            var ui = (IDtsTaskUI)Editor(Host.InnerObject, attr.UITypeName);
            ui.Initialize(Host, this);
            using (var form = (Form)ui.GetView())
            {
                DialogResult result = DialogResult.None;
                Run(() => result = form.ShowDialog(), dlg => onDialog(form));
                return result;
            }
        }

        /// <summary>
        /// A connection manager of the class with the connection string, as the package loads it;
        /// Edit in its editor; true on OK.
        /// </summary>
        public bool EditConnection(ConnectionManager cm, Action<Form> onDialog)
        {
            var attr = (DtsConnectionAttribute)Attribute.GetCustomAttribute(cm.InnerObject.GetType(), typeof(DtsConnectionAttribute), false);
            var ui = (IDtsConnectionManagerUI)Editor(cm.InnerObject, attr.UITypeName);
            Connections.Add(cm);
            ui.Initialize(cm, this);
            bool ok = false;
            Run(() => ok = ui.Edit(null, Connections, new ConnectionManagerUIArgs()), onDialog);
            return ok;
        }

        /// <summary>
        /// A data-flow component's editor as the designer opens it: Initialize with the
        /// component's metadata, Edit with the package's variables and connections; true on OK.
        /// </summary>
        public bool EditComponent(PipelineComponent component, Variables variables, Action<Form> onDialog)
        {
            var attr = (DtsPipelineComponentAttribute)Attribute.GetCustomAttribute(component.GetType(), typeof(DtsPipelineComponentAttribute), false);
            var ui = (IDtsComponentUI)Editor(component, attr.UITypeName);
            ui.Initialize(component.ComponentMetaData, this);
            bool ok = false;
            Run(() => ok = ui.Edit(null, variables, Connections), onDialog);
            return ok;
        }

        static object Editor(object edited, string uiTypeName) => Activator.CreateInstance(edited.GetType().Assembly.GetType(uiTypeName.Split(',')[0].Trim(), true));

        /// <summary>
        /// DialogDriver.Run; a failure while acting on the dialog closes it and is thrown once the
        /// dialog is gone.
        /// </summary>
        public static void Run(Action show, Action<Form> onDialog)
        {
            Exception failure = null;
            DialogDriver.Run(() => { show(); return 0; }, dlg =>
            {
                try
                {
                    onDialog(dlg);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    DialogDriver.Cancel(dlg);
                }
            });
            if (failure != null)
                throw new Exception("Acting on the dialog failed", failure);
        }

        /// <summary>
        /// Sets the named control's value (a check box's Checked, a number box's Value, else its
        /// Text); gives the value it showed.
        /// </summary>
        public static object Set(Form form, string name, object value)
        {
            Control c = form.Controls.Find(name, true).Single();
            object shown;
            if (c is CheckBox box)
            {
                shown = box.Checked;
                box.Checked = (bool)value;
            }
            else if (c is NumericUpDown number)
            {
                shown = number.Value;
                number.Value = Convert.ToDecimal(value);
            }
            else
            {
                shown = c.Text;
                c.Text = (string)value;
            }
            return shown;
        }

        public static T Page<T>(Form form) where T : Control => DialogDriver.All<T>(form).Single();

        public static void Ok(Form form, bool ok = true) => DialogDriver.Find<Button>(form, ok ? "btnOK" : "btnCancel").PerformClick();
    }
}
