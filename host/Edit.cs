// Host example, edit <Class> <file> [name]: opens the editor of a task, a data-flow component or a
// connection manager as the SSIS designer does. The class's [DtsTask], [DtsPipelineComponent] or
// [DtsConnection] names its editor (UITypeName: the editor class, and the assembly SSIS loads it
// from; here the editors are built into the plug-ins' assembly).
// - A task: the host creates it, loads its settings from the settings file (as `task` does) into a
//   task host with the file's variables, creates the editor, calls Initialize(taskHost, designer
//   services) and shows GetView() as a dialog. On OK it prints the task's XML as SaveToXML writes it.
// - A component (file: a flow file, as `flow` reads it; the component named, or the only one of the
//   class): the host builds the flow's metadata as `flow` does up to ReinitializeMetaData, calls the
//   editor's Initialize(metadata, designer services) and Edit(window, variables, connections). On OK
//   it prints the component's custom properties.
// - A connection manager (file: a settings file; the connection named, or the only one of the class):
//   the editor's Initialize(connection manager, designer services) and Edit. On OK it prints the
//   connection string.
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;

namespace TelriTor.Host
{
    static class Edit
    {
        public static int Run(string className, string path, string name)
        {
            var type = Program.FindType(className) ?? throw new TypeLoadException("No part holds " + className);
            var taskAttr = (DtsTaskAttribute)Attribute.GetCustomAttribute(type, typeof(DtsTaskAttribute), false);
            var componentAttr = (DtsPipelineComponentAttribute)Attribute.GetCustomAttribute(type, typeof(DtsPipelineComponentAttribute), false);
            var connectionAttr = (DtsConnectionAttribute)Attribute.GetCustomAttribute(type, typeof(DtsConnectionAttribute), false);
            var uiTypeName = taskAttr?.UITypeName ?? componentAttr?.UITypeName ?? connectionAttr?.UITypeName;
            if (string.IsNullOrEmpty(uiTypeName))
            {
                Console.WriteLine("edit: " + className + " names no editor");
                return 2;
            }
            var uiType = Program.FindType(uiTypeName);
            if (uiType == null)
            {
                Console.WriteLine("edit: no part holds " + className + "'s editor " + uiTypeName.Split(',')[0].Trim());
                return 2;
            }
            Console.WriteLine("Editor: " + uiType.FullName);
            var doc = new XmlDocument();
            if (path != null)
                doc.Load(path);
            else
                doc.LoadXml("<Host/>");
            var designer = new Designer { Connections = Program.ReadConnections(doc.DocumentElement) };
            if (componentAttr != null)
                return EditComponent(type, doc.DocumentElement, name, (IDtsComponentUI)Activator.CreateInstance(uiType), designer);
            if (connectionAttr != null)
                return EditConnection(type, name, (IDtsConnectionManagerUI)Activator.CreateInstance(uiType), designer);

            var task = (Task)Activator.CreateInstance(type);
            var host = new TaskHost { Name = taskAttr.DisplayName ?? type.Name, CreationName = type.AssemblyQualifiedName, InnerObject = task };
            var taskNode = doc.DocumentElement.SelectSingleNode("Task/*") as XmlElement;
            if (taskNode != null)
                ((IDTSComponentPersist)task).LoadFromXML(taskNode, null);
            Program.ReadVariables(doc.DocumentElement, host.Variables);

            var ui = (IDtsTaskUI)Activator.CreateInstance(uiType);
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

        static int EditComponent(Type type, XmlElement root, string name, IDtsComponentUI ui, Designer designer)
        {
            var variables = new Variables();
            Program.ReadVariables(root, variables);
            var components = Flow.Design(root, designer.Connections);
            foreach (var c in components)
                try
                {
                    Flow.Reinitialize(c);
                }
                catch (Exception ex)
                {
                    // The designer still opens the editor of a component whose metadata it could
                    // not build (a source that reads its columns from its service stops at the
                    // connection manager's licence check).
                    Console.WriteLine(c.ComponentMetaData.Name + ": ReinitializeMetaData stopped: " + ex.GetType().Name + ": " + ex.Message);
                }
            var found = components.Where(c => c.GetType() == type && (name == null || c.ComponentMetaData.Name == name)).ToList();
            if (found.Count != 1)
            {
                Console.WriteLine("edit: the flow file holds " + found.Count + " component(s) of " + type.FullName + (name == null ? "" : " named " + name));
                return 2;
            }

            var meta = found[0].ComponentMetaData;
            ui.Initialize(meta, designer);
            bool ok = ui.Edit(null, variables, designer.Connections);
            Console.WriteLine("Edit: " + (ok ? "OK" : "Cancel"));
            if (!ok)
                return 1;
            foreach (IDTSCustomProperty100 p in meta.CustomPropertyCollection)
                Console.WriteLine("  " + p.Name + " = " + p.Value);
            return 0;
        }

        static int EditConnection(Type type, string name, IDtsConnectionManagerUI ui, Designer designer)
        {
            var found = designer.Connections.Cast<ConnectionManager>().Where(c => c.InnerObject?.GetType() == type && (name == null || c.Name == name)).ToList();
            if (found.Count != 1)
            {
                Console.WriteLine("edit: the settings file holds " + found.Count + " connection(s) of " + type.FullName + (name == null ? "" : " named " + name));
                return 2;
            }

            ui.Initialize(found[0], designer);
            bool ok = ui.Edit(null, designer.Connections, new ConnectionManagerUIArgs());
            Console.WriteLine("Edit: " + (ok ? "OK" : "Cancel"));
            if (!ok)
                return 1;
            Console.WriteLine(found[0].ConnectionString);
            return 0;
        }

        /// <summary>
        /// The designer's services an editor asks its site for: the package's connections.
        /// </summary>
        class Designer : IServiceProvider, IDtsConnectionService
        {
            public Connections Connections;

            public object GetService(Type serviceType) => serviceType == typeof(IDtsConnectionService) ? this : null;

            public Connections GetConnections() => Connections;
        }
    }
}
