using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.Tests.PowerPack.Tasks
{
    /// <summary>
    /// Does the host's part for one task: creates it by class name, loads its XML with its own
    /// LoadFromXML, and runs the code its Execute runs behind the licence check.
    /// </summary>
    static class TaskHarness
    {
        public static DtsBaseTask Load(string className, string taskXml)
        {
            var type = typeof(DtsBaseTask).Assembly.GetType(className, true);
            var task = (DtsBaseTask)Activator.CreateInstance(type);
            var doc = new XmlDocument();
            doc.LoadXml(taskXml);
            task.LoadFromXML(doc.DocumentElement, null);
            return task;
        }

        // The task's XML as its SaveToXML writes it: one element, a settings attribute each.
        public static string TaskXml(string element, params string[] nameValues)
        {
            var doc = new XmlDocument();
            var e = doc.CreateElement(element);
            for (int i = 0; i < nameValues.Length; i += 2)
                e.SetAttribute(nameValues[i], nameValues[i + 1]);
            return e.OuterXml;
        }

        public static Variables NewVariables(params object[] userNameValues)
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "Task");
            for (int i = 0; i < userNameValues.Length; i += 2)
                vars.Add((string)userNameValues[i], false, "User", userNameValues[i + 1]);
            return vars;
        }

        // Execute after CheckLicenseDts: PreExecute, the task's own work (a private method, handed
        // the variable dispenser when it takes one), Release.
        public static void RunBehindCheck(DtsBaseTask task, string method, Connections conns, Variables vars, Events events)
        {
            var disp = new VariableDispenser(vars);
            var work = task.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            task.PreExecute(conns ?? new Connections(), disp, events, null);
            try
            {
                work.Invoke(task, work.GetParameters().Length == 0 ? null : new object[] { disp });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            finally
            {
                task.Release();
            }
        }

        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "tt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    class Events : IDTSComponentEvents
    {
        public readonly List<string> Infos = new List<string>();
        public readonly List<string> Warnings = new List<string>();
        public readonly List<string> Errors = new List<string>();

        public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Errors.Add(description);
            return false;
        }

        public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Warnings.Add(description);
        }

        public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
        {
            Infos.Add(description);
        }

        public void FireBreakpointHit(BreakpointTarget breakpointTarget)
        {
        }
    }
}
