// Host example: does what SSIS does for one task of a package, and prints what SSIS would show.
//   task <TaskClass> <settings.xml>   create the task by class name, load its settings with its own
//                                     LoadFromXML, hand it the file's connections and variables,
//                                     then InitializeTask, Validate and Execute.
//   flow <flow.xml>                   run a data flow of sources and destinations (see Flow.cs).
//   edit <Class> <file> [name]        open the editor of a task, a data-flow component (flow file) or
//                                     a connection manager as the designer does (see Edit.cs).
// Settings file: <Host><Connections><Connection Name= ID= CreationName= ConnectionString= /></Connections>
// (CreationName: FILE, or the ConnectionType of a connection manager class, e.g. ZS-HTTP)
// <Variables><Variable Name="User::X" Type="Int32" Value="0" /></Variables><Task>(the task's own XML)</Task></Host>
using System;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;

namespace TelriTor.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "flow")
                return Flow.Run(args[1]);
            if (args.Length >= 2 && args.Length <= 4 && args[0] == "edit")
                return Edit.Run(args[1], args.Length >= 3 ? args[2] : null, args.Length == 4 ? args[3] : null);
            if (args.Length >= 1 && (args[0] == "flow" || args[0] == "edit"))
            {
                Console.WriteLine(args[0] + ": not yet");
                return 2;
            }
            if (args.Length != 3 || args[0] != "task")
            {
                Console.WriteLine("usage: task <TaskClass> <settings.xml> | flow <flow.xml> | edit <Class> <file> [name]");
                return 2;
            }
            return RunTask(args[1], args[2]);
        }

        static int RunTask(string className, string settingsPath)
        {
            var doc = new XmlDocument();
            doc.Load(settingsPath);
            var root = doc.DocumentElement;
            var events = new HostEvents();

            var type = typeof(PowerPack.Common.DtsBaseTask).Assembly.GetType(className, true);
            var task = (Task)Activator.CreateInstance(type);
            var taskNode = root.SelectSingleNode("Task/*") as XmlElement;
            if (taskNode != null)
                ((IDTSComponentPersist)task).LoadFromXML(taskNode, events);

            var connections = ReadConnections(root);
            var variables = new Variables();
            variables.Add("TaskName", true, "System", type.Name);
            ReadVariables(root, variables);
            var dispenser = new VariableDispenser(variables);

            Console.WriteLine("Task: " + type.FullName);
            task.InitializeTask(connections, dispenser, events, events, new EventInfos(), new LogEntryInfos(), new ObjectReferenceTracker());
            var result = task.Validate(connections, dispenser, events, events);
            Console.WriteLine("Validate: " + result);
            if (result == DTSExecResult.Success)
            {
                try
                {
                    result = task.Execute(connections, dispenser, events, events, null);
                    Console.WriteLine("Execute: " + result);
                }
                catch (Exception ex)
                {
                    result = DTSExecResult.Failure;
                    Console.WriteLine("Execute stopped: " + ex.GetType().Name + ": " + ex.Message);
                }
            }

            Console.WriteLine("Variables:");
            foreach (Variable v in variables)
                if (!v.SystemVariable)
                    Console.WriteLine("  " + v.QualifiedName + " (" + v.DataType + ") = " + v.Value);
            return result == DTSExecResult.Success ? 0 : 1;
        }

        /// <summary>
        /// The settings file's connections: a connection manager class's object for its creation name.
        /// </summary>
        internal static Connections ReadConnections(XmlElement root)
        {
            var connections = new Connections();
            foreach (XmlElement c in root.SelectNodes("Connections/Connection"))
            {
                var cm = new ConnectionManager(c.GetAttribute("CreationName")) { Name = c.GetAttribute("Name"), InnerObject = CreateConnectionManager(c.GetAttribute("CreationName")) };
                cm.ConnectionString = c.GetAttribute("ConnectionString");
                if (c.HasAttribute("ID")) cm.ID = c.GetAttribute("ID");
                connections.Add(cm);
            }
            return connections;
        }

        /// <summary>
        /// Adds the settings file's variables (Name "Namespace::Name", Type a TypeCode, Value).
        /// </summary>
        internal static void ReadVariables(XmlElement root, Variables variables)
        {
            foreach (XmlElement v in root.SelectNodes("Variables/Variable"))
            {
                var name = v.GetAttribute("Name");
                int sep = name.IndexOf("::", StringComparison.Ordinal);
                var typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), v.HasAttribute("Type") ? v.GetAttribute("Type") : "String");
                object value = typeCode == TypeCode.Object ? null : Convert.ChangeType(v.GetAttribute("Value"), typeCode, System.Globalization.CultureInfo.InvariantCulture);
                variables.Add(sep < 0 ? name : name.Substring(sep + 2), false, sep < 0 ? "User" : name.Substring(0, sep), value);
            }
        }

        /// <summary>
        /// A class by its assembly-qualified name, as SSIS loads it; the tasks, components, connection
        /// managers and editors of this build stand in one assembly, where the bare name is looked up.
        /// Null when no part holds it.
        /// </summary>
        internal static Type FindType(string name)
        {
            return Type.GetType(name, false) ?? typeof(PowerPack.Common.DtsBaseTask).Assembly.GetType(name.Split(',')[0].Trim(), false);
        }

        /// <summary>
        /// The connection manager class a creation name stands for, found as SSIS finds it by the
        /// ConnectionType of its [DtsConnection]; none for the host's own kinds (FILE).
        /// </summary>
        internal static object CreateConnectionManager(string creationName)
        {
            foreach (var t in typeof(PowerPack.Common.DtsBaseTask).Assembly.GetTypes())
            {
                var a = (DtsConnectionAttribute)Attribute.GetCustomAttribute(t, typeof(DtsConnectionAttribute), false);
                if (a != null && a.ConnectionType == creationName)
                    return Activator.CreateInstance(t);
            }
            return null;
        }

        /// <summary>
        /// The host's events and log: prints them as SSIS shows them in its progress output.
        /// </summary>
        class HostEvents : IDTSComponentEvents, IDTSInfoEvents, IDTSLogging
        {
            public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
            {
                Console.WriteLine("[Error] " + subComponent + ": " + description);
                return false;
            }

            public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
            {
                Console.WriteLine("[Warning] " + subComponent + ": " + description);
            }

            public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
            {
                Console.WriteLine("[Information] " + subComponent + ": " + description);
            }

            public void FireBreakpointHit(BreakpointTarget breakpointTarget)
            {
            }

            public void Log(string eventName, string computerName, string operatorName, string sourceName, string sourceGuid, string executionGuid, string messageText, DateTime startTime, DateTime endTime, int dataCode, ref byte[] dataBytes)
            {
                Console.WriteLine("[Log " + eventName + "] " + messageText);
            }
        }
    }
}
