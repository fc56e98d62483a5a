using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Tests.UI;

namespace TelriTor.Tests.PowerPack.Editors.TasksB
{
    /// <summary>
    /// Opens a task's editor as the designer does: the editor class its [DtsTask] UITypeName names,
    /// a task host with the package's variables, the designer's connection service; then acts on
    /// the dialog once it shows.
    /// </summary>
    class EditorHost : IServiceProvider, IDtsConnectionService
    {
        public readonly Connections Connections = new Connections();
        public readonly TaskHost Host;

        public EditorHost(Task task)
        {
            Host = new TaskHost { Name = task.GetType().Name, InnerObject = task };
        }

        public object GetService(Type serviceType) => serviceType == typeof(IDtsConnectionService) ? this : null;

        public Connections GetConnections() => Connections;

        public DialogResult Show(Action<Form> onDialog)
        {
            var attr = (DtsTaskAttribute)Attribute.GetCustomAttribute(Host.InnerObject.GetType(), typeof(DtsTaskAttribute), false);
            var ui = (IDtsTaskUI)Activator.CreateInstance(Host.InnerObject.GetType().Assembly.GetType(attr.UITypeName.Split(',')[0].Trim(), true));
            ui.Initialize(Host, this);
            using (var form = (Form)ui.GetView())
            {
                DialogResult result = DialogResult.None;
                Run(() => result = form.ShowDialog(), dlg => onDialog(form));
                return result;
            }
        }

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

        public static T Page<T>(Form form) where T : Control => DialogDriver.All<T>(form).Single();

        public static void Ok(Form form) => DialogDriver.Find<Button>(form, "btnOK").PerformClick();
    }
}
