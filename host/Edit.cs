// Host example, edit <TaskClass> [settings.xml]: opens a task's editor as the SSIS designer does.
// The task's [DtsTask] names its editor (UITypeName: the editor class, and the assembly SSIS loads
// it from; here the editors are built into the tasks' assembly). The host creates the task, loads
// its settings from the settings file (as `task` does) into a task host with the file's variables,
// creates the editor, calls Initialize(taskHost, designer services) and shows GetView() as a
// dialog. On OK it prints the task's settings as its SaveToXML writes them.
using System;
using System.Windows.Forms;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;

namespace TelriTor.Host
{
    static class Edit
    {
        public static int Run(string className, string settingsPath)
        {
            var type = typeof(PowerPack.Common.DtsBaseTask).Assembly.GetType(className, true);
            var attr = (DtsTaskAttribute)Attribute.GetCustomAttribute(type, typeof(DtsTaskAttribute), false);
            if (attr == null || string.IsNullOrEmpty(attr.UITypeName))
            {
                Console.WriteLine("edit: " + className + " names no editor");
                return 2;
            }

            var task = (Task)Activator.CreateInstance(type);
            var host = new TaskHost { Name = attr.DisplayName ?? type.Name, CreationName = type.AssemblyQualifiedName, InnerObject = task };
            var designer = new Designer();
            if (settingsPath != null)
            {
                var doc = new XmlDocument();
                doc.Load(settingsPath);
                var taskNode = doc.DocumentElement.SelectSingleNode("Task/*") as XmlElement;
                if (taskNode != null)
                    ((IDTSComponentPersist)task).LoadFromXML(taskNode, null);
                foreach (XmlElement c in doc.DocumentElement.SelectNodes("Connections/Connection"))
                {
                    var cm = new ConnectionManager(c.GetAttribute("CreationName")) { Name = c.GetAttribute("Name"), ConnectionString = c.GetAttribute("ConnectionString") };
                    if (c.HasAttribute("ID")) cm.ID = c.GetAttribute("ID");
                    designer.Connections.Add(cm);
                }
                foreach (XmlElement v in doc.DocumentElement.SelectNodes("Variables/Variable"))
                {
                    var name = v.GetAttribute("Name");
                    int sep = name.IndexOf("::", StringComparison.Ordinal);
                    var typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), v.HasAttribute("Type") ? v.GetAttribute("Type") : "String");
                    object value = typeCode == TypeCode.Object ? null : Convert.ChangeType(v.GetAttribute("Value"), typeCode, System.Globalization.CultureInfo.InvariantCulture);
                    host.Variables.Add(sep < 0 ? name : name.Substring(sep + 2), false, sep < 0 ? "User" : name.Substring(0, sep), value);
                }
            }

            var uiType = type.Assembly.GetType(attr.UITypeName.Split(',')[0].Trim(), true);
            var ui = (IDtsTaskUI)Activator.CreateInstance(uiType);
            Console.WriteLine("Editor: " + uiType.FullName);
            ui.Initialize(host, designer);
            var view = (Form)ui.GetView();
            DialogResult result = view.ShowDialog();
            Console.WriteLine("Edit: " + result);
            if (result != DialogResult.OK)
                return 1;

            var saved = new XmlDocument();
            ((IDTSComponentPersist)task).SaveToXML(saved, null);
            Console.WriteLine(saved.OuterXml);
            return 0;
        }

        /// <summary>
        /// The designer's services an editor asks its site for: the package's connections.
        /// </summary>
        class Designer : IServiceProvider, IDtsConnectionService
        {
            public readonly Connections Connections = new Connections();

            public object GetService(Type serviceType) => serviceType == typeof(IDtsConnectionService) ? this : null;

            public Connections GetConnections() => Connections;
        }
    }
}
