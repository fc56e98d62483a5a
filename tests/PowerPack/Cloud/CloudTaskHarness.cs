using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.Tests.PowerPack.Cloud
{
    /// <summary>
    /// What the host does for a storage task: connections made from connection manager classes,
    /// variables, and the code Execute runs once the licence check has passed.
    /// </summary>
    static class CloudTaskHarness
    {
        public static ConnectionManager Connection(string name, DtsBaseConnection manager, string connectionString)
        {
            var cm = new ConnectionManager(manager.GetType().Name) { Name = name, InnerObject = manager };
            cm.ConnectionString = connectionString;
            return cm;
        }

        public static Connections Connections(params ConnectionManager[] managers)
        {
            var conns = new Connections();
            foreach (var cm in managers)
                conns.Add(cm);
            return conns;
        }

        public static Variables Variables()
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "Storage Task");
            vars.Add("Result", false, "User", null);
            return vars;
        }

        /// <summary>
        /// PreExecute, then the task's private method that Execute calls after CheckLicenseDts.
        /// </summary>
        public static object RunBehindCheck(DtsBaseTask task, string method, Connections conns, Variables vars, Events events)
        {
            task.PreExecute(conns, new VariableDispenser(vars), events, null);
            try
            {
                var m = task.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
                var args = m.GetParameters().Length == 0 ? null : new object[] { conns, new VariableDispenser(vars), events, null };
                return m.Invoke(task, args);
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

        public static string LocalFolder(params string[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), "h22" + Guid.NewGuid().ToString("N").Substring(0, 10));
            Directory.CreateDirectory(dir);
            foreach (var f in files)
                File.WriteAllText(Path.Combine(dir, f), "content of " + f);
            return dir;
        }

        public static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
    }

    class Events : IDTSComponentEvents
    {
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Infos = new List<string>();

        public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Errors.Add(description);
            return false;
        }

        public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
        {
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

namespace TelriTor.Tests.PowerPack.Cloud
{
    class InfoEvents : IDTSInfoEvents
    {
        public string Error;

        public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Error = description;
            return false;
        }

        public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
        {
        }

        public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
        {
        }
    }
}
